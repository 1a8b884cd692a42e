/*
 * Loads daily sign-in rewards by reflection and stores them by zero-based day, so a row with
 * dayIndex 1 is stored under key 0.
 */
using UnityEngine;
using System.Collections;

public class SignData
{
    public int dayIndex;
    public ItemType itemType;
    public int itemId;
    public int num;
}

public class SignDataManager
{
    private System.Collections.Generic.Dictionary<int, SignData> _dayIndexMap;

    public SignDataManager(System.Collections.Hashtable data)
    {
        _dayIndexMap = new System.Collections.Generic.Dictionary<int, SignData>();
        foreach (System.Collections.DictionaryEntry de in data)
        {
            object obj = de.Value;
            System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);
            SignData signData = new SignData();
            System.Type type = signData.GetType();
            foreach (System.Collections.DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(signData, entry.Value);
            }

            _dayIndexMap[signData.dayIndex - 1] = signData;
        }
    }

    /// <summary>
    /// Expects the zero-based index, for example 0 for the first day's reward, and returns null
    /// past the last configured day.
    /// </summary>
    public SignData getSignDataByDayIndex(int dayIndex)
    {
        if (_dayIndexMap.ContainsKey(dayIndex))
        {
            return _dayIndexMap[dayIndex];
        }
        return null;
    }
}
