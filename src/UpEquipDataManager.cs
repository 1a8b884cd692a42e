using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The upEquip table (one row per equipment level) and the state of the upgrade screen: the item
/// picked for upgrading and the four feed slots, each holding an equipment Id or "Slot" when empty.
/// </summary>
public class UpEquipDataManager
{
    /// <summary>
    /// Feed slot 0..3 has the shared slot index upSlotsStartIndex + slot (200..203), after the
    /// backpack cells (0..99) and the worn slots (100..105).
    /// </summary>
    public const int upSlotsStartIndex = 200;
    public const int upSlotsCount = 4;

    private Dictionary<int, Hashtable> _levelMap;
    private int _maxLevel;

    private string _needUpEquipId;
    private int _needUpEquipFromIndex;
    private string[] _upSolts;

    /// <summary>
    /// A row is {level, addPro, exp1..exp5}: addPro is the growth in percent applied on reaching
    /// that level, exp&lt;quality&gt; the experience an item of that quality needs to go from that
    /// level to the next. The highest level in the table is the max level.
    /// </summary>
    public UpEquipDataManager(Hashtable data)
    {
        _levelMap = new Dictionary<int, Hashtable>();
        foreach (DictionaryEntry de in data)
        {
            Hashtable ht = ObjectConvertor<object>.Object2Hashtable(de.Value);
            int level = System.Convert.ToInt32(ht["level"]);
            _levelMap[level] = ht;
            if (level > _maxLevel)
            {
                _maxLevel = level;
            }
        }

        _needUpEquipId = MySettings.emptyGridName;
        _upSolts = new string[upSlotsCount];
        for (int i = 0; i < upSlotsCount; i++)
        {
            _upSolts[i] = MySettings.emptyGridName;
        }
    }

    #region level maths

    /// <summary>
    /// Levels start at 1 with upExp 0; each level is reached once upExp covers the total needed
    /// for it, up to the max level.
    /// </summary>
    public int getLevel(int quality, int upExp)
    {
        int level = 1;
        while (level < _maxLevel && upExp >= getTotalUpExp(quality, level))
        {
            level++;
        }
        return level;
    }

    public int getMaxLevel()
    {
        return _maxLevel;
    }

    /// <summary>
    /// Experience to go from level to level + 1; 0 for a level that is not in the table.
    /// </summary>
    public int getLevelUpExp(int quality, int level)
    {
        if (_levelMap.ContainsKey(level))
        {
            return System.Convert.ToInt32(_levelMap[level]["exp" + quality]);
        }
        return 0;
    }

    /// <summary>
    /// Experience from level 1 to level + 1: getTotalUpExp(q, 2) is the cost of levels 1 and 2.
    /// </summary>
    public int getTotalUpExp(int quality, int level)
    {
        int total = 0;
        for (int i = 1; i <= level; i++)
        {
            total += getLevelUpExp(quality, i);
        }
        return total;
    }

    public int getAddPro(int level)
    {
        if (_levelMap.ContainsKey(level))
        {
            return System.Convert.ToInt32(_levelMap[level]["addPro"]);
        }
        return 0;
    }

    #endregion

    #region upgrade screen

    public string needUpEquipId
    {
        get { return _needUpEquipId; }
    }

    /// <summary>
    /// fromIndex is the worn or backpack index the item came from, where allPutInOldIndex returns
    /// it. An item already picked goes back to its own place first.
    /// </summary>
    public void setNeedUpEquipId(string id, int fromIndex)
    {
        putNeedUpEquipBack();
        _needUpEquipId = id;
        _needUpEquipFromIndex = fromIndex;
    }

    public bool isEmpty(int soltIndex)
    {
        return _upSolts[soltIndex] == MySettings.emptyGridName;
    }

    public bool isFull()
    {
        for (int i = 0; i < upSlotsCount; i++)
        {
            if (isEmpty(i))
            {
                return false;
            }
        }
        return true;
    }

    public string getUpSoltsValue(int soltIndex)
    {
        return _upSolts[soltIndex];
    }

    public void setUpSoltsValue(int soltIndex, string id)
    {
        _upSolts[soltIndex] = id;
    }

    public void clearSoltValue(int soltIndex)
    {
        _upSolts[soltIndex] = MySettings.emptyGridName;
    }

    /// <summary>
    /// The experience on offer: the convertExp of every item in the feed slots.
    /// </summary>
    public int getAddExp()
    {
        int addExp = 0;
        for (int i = 0; i < upSlotsCount; i++)
        {
            if (!isEmpty(i))
            {
                addExp += DataRead.getInstance().getEquipDataManager().getMyEquip(_upSolts[i]).convertExp;
            }
        }
        return addExp;
    }

    public bool isUpSoltsIndex(int index)
    {
        return index >= upSlotsStartIndex && index < upSlotsStartIndex + upSlotsCount;
    }

    public int getSoltIndex(int index)
    {
        return index - upSlotsStartIndex;
    }

    public int getIndexBySoltIndex(int soltIndex)
    {
        return upSlotsStartIndex + soltIndex;
    }

    public string getUpSoltsValueByIndex(int index)
    {
        return getUpSoltsValue(getSoltIndex(index));
    }

    /// <summary>
    /// Feed items go back to the backpack, the picked item to the worn slot of the current
    /// character it came from, or else to the backpack; the screen is left empty.
    /// </summary>
    public void allPutInOldIndex()
    {
        for (int i = 0; i < upSlotsCount; i++)
        {
            if (!isEmpty(i))
            {
                DataRead.getInstance().getBackpackManager().putIn(_upSolts[i], -1, 1, ItemType.Equip);
                clearSoltValue(i);
            }
        }
        putNeedUpEquipBack();
    }

    private void putNeedUpEquipBack()
    {
        if (_needUpEquipId == MySettings.emptyGridName)
        {
            return;
        }
        bool isPutOn = BackpackManager.isPlayerWearEquipIndex(_needUpEquipFromIndex)
            && InvertroyManager.characterPutInEquip(_needUpEquipId, BackpackManager.getPlayerWearEquipTypeByIndex(_needUpEquipFromIndex));
        if (!isPutOn)
        {
            DataRead.getInstance().getBackpackManager().putIn(_needUpEquipId, -1, 1, ItemType.Equip);
        }
        _needUpEquipId = MySettings.emptyGridName;
    }

    #endregion
}
