using UnityEngine;

/// <summary>
/// A level on the map; infos (levelID and coinsReward) is set in the inspector.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public LevelInfos infos = new LevelInfos();
}
