/*
 * Loads potion rows by reflection into a map by id and a list of ids in load order.
 * getAllPotionsIds feeds TreasureData's random potion pick, and the type lookup feeds ItemData's
 * sprite choice.
 */
using UnityEngine;
using System.Collections;

public class PotionsData
{
    public int id;
    public string name;
    public string des;
    public PotionType potionsType;
    public int value;
    public string icon;
}

public class PotionsDataManager
{
    private System.Collections.Generic.Dictionary<int, PotionsData> _potionsDic;
    private System.Collections.Generic.List<int> _potionsList;
    public PotionsDataManager(System.Collections.Hashtable data)
    {
        _potionsDic = new System.Collections.Generic.Dictionary<int, PotionsData>();
        _potionsList = new System.Collections.Generic.List<int>();
        foreach (System.Collections.DictionaryEntry de in data)
        {
            object obj = de.Value;
            System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);
            PotionsData potionsData = new PotionsData();
            System.Type type = potionsData.GetType();
            foreach (System.Collections.DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(potionsData, entry.Value);
            }

            _potionsDic[potionsData.id] = potionsData;
            // A repeated id is appended to the list again, while the map keeps only the last row.
            _potionsList.Add(potionsData.id);
        }
    }

    /// <summary>
    /// Returns a new array, so callers cannot change the stored list.
    /// </summary>
    public int[] getAllPotionsIds()
    {
        return _potionsList.ToArray();
    }

    public PotionsData getPotionsData(int id)
    {
        if (_potionsDic.ContainsKey(id))
        {
            return _potionsDic[id];
        }
        return null;
    }

    /// <summary>
    /// Scans all potions and returns the first with this type in dictionary order, or null when
    /// none has it.
    /// </summary>
    public PotionsData getPotionsData(PotionType potionsType)
    {
        foreach (var item in _potionsDic.Values)
        {
            if (item.potionsType == potionsType)
            {
                return item;
            }
        }
        return null;
    }
}
