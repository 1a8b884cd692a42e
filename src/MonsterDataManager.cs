/*
 * Indexes the monster table by model name: each row, a Hashtable, fills a new MonsterData by
 * setting, through reflection, the public field whose name matches each key.
 */
using System.Collections;
using System.Collections.Generic;

public class MonsterDataManager
{
    private Dictionary<string, MonsterData> _modelMap;

    public MonsterDataManager(Hashtable data)
    {
        _modelMap = new Dictionary<string, MonsterData>();
        foreach (DictionaryEntry de in data)
        {
            Hashtable ht = ObjectConvertor<object>.Object2Hashtable(de.Value);
            MonsterData monsterData = new MonsterData();
            System.Type type = monsterData.GetType();
            foreach (DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(monsterData, entry.Value);
            }
            // Rows that share a model keep only the last one read, and a Hashtable enumerates in
            // no set order.
            _modelMap[monsterData.model] = monsterData;
        }
    }

    /// <summary>
    /// Returns null for a model that is not in the table.
    /// </summary>
    public MonsterData getMonsterDataByModel(string model)
    {
        if (_modelMap.ContainsKey(model))
        {
            return _modelMap[model];
        }
        return null;
    }
}
