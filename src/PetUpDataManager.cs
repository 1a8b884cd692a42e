using System.Collections;
using System.Collections.Generic;

public class PetUpDataManager
{
    private Dictionary<int, PetUpData> _levelMap;
    private int _maxLevel;

    /// <summary>
    /// The highest level in the table is the pet max level; it needs a row too, because the pet
    /// slot shows its cost even at max level.
    /// </summary>
    public PetUpDataManager(Hashtable data)
    {
        _levelMap = new Dictionary<int, PetUpData>();
        foreach (DictionaryEntry de in data)
        {
            Hashtable ht = ObjectConvertor<object>.Object2Hashtable(de.Value);
            PetUpData petUpData = new PetUpData();
            System.Type type = petUpData.GetType();
            foreach (DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(petUpData, entry.Value);
            }
            _levelMap[petUpData.level] = petUpData;
            if (petUpData.level > _maxLevel)
            {
                _maxLevel = petUpData.level;
            }
        }
    }

    public PetUpData getPetUpData(int level)
    {
        if (_levelMap.ContainsKey(level))
        {
            return _levelMap[level];
        }
        return null;
    }

    public int getPetUpMaxLevel()
    {
        return _maxLevel;
    }
}
