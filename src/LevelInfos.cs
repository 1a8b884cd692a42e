using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One map level as read from the pass table, with its rewards; Manager.levelInfo holds the level
/// being played. coinsReward (chest gold, x min and y max) is not in the pass table: it is set
/// on the level button in the inspector.
/// </summary>
[System.Serializable]
public class LevelInfos
{
    public enum LevelType
    {
        normal,
        Boss,
        Tower,
        Infinity
    }

    public int levelID;
    public LevelType levelType;
    public Vector2 coinsReward;
    public List<EquipData> reward;
    public int stoneNum;

    private PassData _passData;

    /// <summary>
    /// Reads the level's row and type; enough for the map.
    /// </summary>
    public void PreInit(int levelId)
    {
        levelID = levelId;
        _passData = DataRead.getInstance().getPassDataManager().getPassDataByLevelID(levelId);
        levelType = (LevelType)_passData.levelType;
    }

    /// <summary>
    /// Fills the rewards (the equipment ids of the row) for playing the level; PreInit comes first.
    /// </summary>
    public void Init(int levelId)
    {
        stoneNum = _passData.stoneNum;
        reward = new List<EquipData>();
        foreach (string equipId in _passData.reward)
        {
            reward.Add(DataRead.getInstance().getEquipDataManager().getEquipDataById(System.Convert.ToInt32(equipId)));
        }
    }

    public PassData getPassData()
    {
        return _passData;
    }

    /// <summary>
    /// Cleared at the difficulty chosen now.
    /// </summary>
    public bool IsClear()
    {
        return passIsClear(levelID);
    }

    public static bool passIsClear(int levelId)
    {
        return DataRead.getInstance().getPassDataManager().isClear(levelId, Manager.difficultyLevel);
    }
}
