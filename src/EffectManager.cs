using UnityEngine;

/// <summary>
/// Marker on the scene object "EffectManager"; pets fetch it to reach the battle effects.
/// </summary>
public class EffectManager : MonoBehaviour
{
}
