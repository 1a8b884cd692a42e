using UnityEngine;

/// <summary>
/// Display name of the hero or enemy it sits on.
/// </summary>
public class CharacterLocalization : MonoBehaviour
{
    public string playerName;
}
