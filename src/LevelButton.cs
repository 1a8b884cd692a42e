using UnityEngine;

/// <summary>
/// A level on the map; infos (levelID and coinsReward) is set in the inspector. Clicking it
/// publishes the level as EquipGuide.OpenReceivePanel does.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public LevelInfos infos = new LevelInfos();

    public void ButtonClick()
    {
        infos.PreInit(infos.levelID);
        infos.Init(infos.levelID);
        Manager.levelInfo = infos;
        Manager.levelId = infos.levelID;
        MenuManager.OnLevelInfo(infos);
    }
}
