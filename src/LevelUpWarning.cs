using UnityEngine;

/// <summary>
/// Marker on the levelUpWarning prefab placed over a hero with unspent stat points.
/// </summary>
public class LevelUpWarning : MonoBehaviour
{
}
