/*
 * Loads stage config rows into PassData by reflection and indexes them by id, by level, and by
 * each item a stage rewards. Every plain field is set from the row key of the same name, while
 * floorSet becomes per-floor enemy arrays. For three difficulty levels it also tracks the highest
 * level marked cleared in the player data store, starting from 1. The constructor scans every
 * stage for that maximum, and setClear raises it as new clears are saved.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One floor's six enemy slots, read in order from the keys enemy1 to enemy6.
/// </summary>
public class FloorData
{
    public int[] enemys;
    public int floorIndex;
}

public class PassData
{
    public int id;
    public int levelID;
    public int levelType;
    public string levelName;
    public string[] enemys;
    public int lastLevel;
    public int music;
    public int backGround;
    public string[] reward;
    public int delEnergy;
    public int stoneNum;

    public System.Collections.Generic.List<FloorData> floorEnemys;

    public string[] dropPro1;
    public string[] dropPro2;
    public string[] dropPro3;

    /// <summary>
    /// Replaces floorEnemys with one entry per element. Each element must convert to a Hashtable
    /// with the keys enemy1 to enemy6 and floorIndex; a missing key gives 0, since Convert.ToInt32
    /// of null is 0.
    /// </summary>
    public void setFloorSet(object[] floorObjs)
    {
        int l = floorObjs.Length;
        floorEnemys = new System.Collections.Generic.List<FloorData>();
        for (int i = 0; i < l; i++)
        {
            object obj = floorObjs[i];
            FloorData floorData = new FloorData();
            System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);
            floorData.enemys = new int[6];
            floorData.enemys[0] = System.Convert.ToInt32(ht["enemy1"]);
            floorData.enemys[1] = System.Convert.ToInt32(ht["enemy2"]);
            floorData.enemys[2] = System.Convert.ToInt32(ht["enemy3"]);
            floorData.enemys[3] = System.Convert.ToInt32(ht["enemy4"]);
            floorData.enemys[4] = System.Convert.ToInt32(ht["enemy5"]);
            floorData.enemys[5] = System.Convert.ToInt32(ht["enemy6"]);
            floorData.floorIndex = System.Convert.ToInt32(ht["floorIndex"]);
            floorEnemys.Add(floorData);
        }
    }
}

public class PassDataManager
{
    private System.Collections.Generic.Dictionary<int, PassData> _idMap;
    private System.Collections.Generic.Dictionary<int, PassData> _levelMap;
    /// <summary>
    /// Highest cleared level for each difficulty 0–2, starting at 1 even when nothing is cleared.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> _difficultyPassMaxLevelDic;
    private System.Collections.Generic.Dictionary<int, PassData> _dropDic;
    public PassDataManager(System.Collections.Hashtable data)
    {
        _idMap = new System.Collections.Generic.Dictionary<int, PassData>();
        _levelMap = new System.Collections.Generic.Dictionary<int, PassData>();
        _difficultyPassMaxLevelDic = new System.Collections.Generic.Dictionary<int, int>();
        _dropDic = new System.Collections.Generic.Dictionary<int, PassData>();

        for (int i = 0; i < 3; i++)
        {
            _difficultyPassMaxLevelDic[i] = 1;
        }
        foreach (System.Collections.DictionaryEntry de in data)
        {
            object obj = de.Value;
            System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);
            PassData passData = new PassData();
            System.Type type = passData.GetType();
            foreach (System.Collections.DictionaryEntry entry in ht)
            {
                string key = entry.Key.ToString();
                if (key != "floorSet")
                {
                    // Every key other than floorSet must name a public field of PassData whose
                    // type matches the value's runtime type; otherwise GetField returns null or
                    // SetValue throws.
                    type.GetField(key).SetValue(passData, entry.Value);
                }
                else
                {
                    passData.setFloorSet(ObjectConvertor<object>.Object2ListObject(entry.Value));
                }
            }

            // A later row with the same id or levelID overwrites the earlier one.
            _idMap[passData.id] = passData;
            _levelMap[passData.levelID] = passData;

            //掉落
            foreach (var reward in passData.reward)
            {
                // Keeps, for each reward id, the stage with the lowest levelID regardless of load
                // order; for example, rewards in levels 5 and 3 map the id to level 3.
                int id = System.Convert.ToInt32(reward);
                if (_dropDic.ContainsKey(id))
                {
                    int nowLevel = _dropDic[id].levelID;
                    if (nowLevel > passData.levelID)
                    {
                        _dropDic[id] = passData;
                    }
                }
                else
                {
                    _dropDic[id] = passData;
                }
            }

            // Reads the saved clear flags of every stage during load, so the maxima reflect saved
            // progress before any setClear call.
            for (int i = 0; i < 3; i++)
            {
                if (isClear(passData.levelID, i))
                {
                    if (_difficultyPassMaxLevelDic[i] < passData.levelID)
                    {
                        _difficultyPassMaxLevelDic[i] = passData.levelID;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the lowest-level stage that rewards this id, or null.
    /// </summary>
    public PassData getEquipIdDropPass(int equipId)
    {
        if (_dropDic.ContainsKey(equipId))
        {
            return _dropDic[equipId];
        }
        return null;
    }

    public PassData getPassDataByLevelID(int levelId)
    {
        if (_levelMap.ContainsKey(levelId))
        {
            return _levelMap[levelId];
        }
        return null;
    }

    /// <summary>
    /// The flag key is "level" + id + "Finished" + difficulty; for example, level 12 on difficulty
    /// 1 reads "level12Finished1". A stage counts as cleared only when the stored value is 1.
    /// </summary>
    public bool isClear(int levelId, int difficultyLevel)
    {
        if (TactilePlayerData.GetInt("level" + levelId.ToString() + "Finished" + difficultyLevel.ToString()) == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only ever raises the maximum, and difficultyLevel must be 0–2 or the dictionary lookup
    /// throws.
    /// </summary>
    public void setClear(int levelId, int difficultyLevel)
    {
        TactilePlayerData.SetInt("level" + levelId.ToString() + "Finished" + difficultyLevel.ToString(), 1);
        if (_difficultyPassMaxLevelDic[difficultyLevel] < levelId)
        {
            _difficultyPassMaxLevelDic[difficultyLevel] = levelId;
        }
    }

    /// <summary>
    /// The difficulty must be 0–2. The result is 1 when no stage of that difficulty is cleared.
    /// </summary>
    public int getDifficultyPassMaxLevel(int difficultyLevel)
    {
        return _difficultyPassMaxLevelDic[difficultyLevel];
    }
}
