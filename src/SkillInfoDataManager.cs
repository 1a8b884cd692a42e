using System.Collections;
using System.Collections.Generic;

public class SkillInfoDataManager
{
    private Dictionary<PlayerSkillType, Dictionary<int, SkillInfoData>> _typeMap;
    private Dictionary<PlayerSkillType, int> _maxLevelMap;

    /// <summary>
    /// One row per skill type and level (levels start at 1); the highest level of a type is its
    /// max level.
    /// </summary>
    public SkillInfoDataManager(Hashtable data)
    {
        _typeMap = new Dictionary<PlayerSkillType, Dictionary<int, SkillInfoData>>();
        _maxLevelMap = new Dictionary<PlayerSkillType, int>();
        foreach (DictionaryEntry de in data)
        {
            Hashtable ht = ObjectConvertor<object>.Object2Hashtable(de.Value);
            SkillInfoData skillInfoData = new SkillInfoData();
            System.Type type = skillInfoData.GetType();
            foreach (DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(skillInfoData, entry.Value);
            }
            if (!_typeMap.ContainsKey(skillInfoData.skillType))
            {
                _typeMap[skillInfoData.skillType] = new Dictionary<int, SkillInfoData>();
                _maxLevelMap[skillInfoData.skillType] = 0;
            }
            _typeMap[skillInfoData.skillType][skillInfoData.level] = skillInfoData;
            if (skillInfoData.level > _maxLevelMap[skillInfoData.skillType])
            {
                _maxLevelMap[skillInfoData.skillType] = skillInfoData.level;
            }
        }
    }

    /// <summary>
    /// Warrior + Skill02 is warrior_skill02, and so on. A level above the max gives the max level
    /// row, so a save that ran past the table still finds its skill.
    /// </summary>
    public SkillInfoData getSkillInfoData(Characters character, SkillType skillType, int level)
    {
        string name = character.ToString() + "_skill" + ((int)skillType).ToString("00");
        PlayerSkillType playerSkillType = (PlayerSkillType)System.Enum.Parse(typeof(PlayerSkillType), name, true);
        int maxLevel = getSkillMaxLevel(playerSkillType);
        if (level > maxLevel)
        {
            level = maxLevel;
        }
        return _typeMap[playerSkillType][level];
    }

    public int getSkillMaxLevel(PlayerSkillType skillType)
    {
        return _maxLevelMap[skillType];
    }
}
