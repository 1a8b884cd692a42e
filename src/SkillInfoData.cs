/*
 * Holds one level of a player skill as loaded config and builds its display text. maxLevel asks
 * the skill info manager each time it is read. description picks a fixed text by skill type and
 * inserts value into it as a percentage.
 */
using UnityEngine;

public class SkillInfoData
{
    public int id;
    public PlayerSkillType skillType;
    public string name;
    public int level;
    public int value;
    public int upCost;
    public int unlockLevel;

    /// <summary>
    /// Not stored; it goes through DataRead on every read, so it follows the manager's current
    /// data.
    /// </summary>
    public int maxLevel
    {
        get
        {
            return DataRead.getInstance().getSkillInfoDataManager().getSkillMaxLevel(skillType);
        }
    }

    public string description
    {
        get
        {
            // Skill types without a case below return this empty string.
            string description = string.Empty;
            switch (skillType)
            {
                case PlayerSkillType.warrior_skill01:
                    // value is inserted as a whole number followed by a percent sign, so a value
                    // of 150 shows as 150%.
                    description = "对随机一名敌人造成相当于普通攻击力" + value + "%的伤害";
                    break;
                case PlayerSkillType.warrior_skill02:
                    description = "为所有友方增加一个护盾，伤害减少 " + value + "%";
                    break;
                case PlayerSkillType.warrior_skill03:
                    description = "为英雄提供额外的" + value + "%的耐力加成";
                    break;
                case PlayerSkillType.Archer_skill01:
                    description = "对随机一名敌人造成3次" + value + "%的攻击的伤害，暴击几率提升为敏捷的1/3";
                    break;
                case PlayerSkillType.Archer_skill02:
                    description = "对所有的敌人照成" + value + "%的普通攻击的伤害，暴击几率提升为敏捷的1/3";
                    break;
                case PlayerSkillType.Archer_skill03:
                    description = "为英雄提供额外的" + value + "%的敏捷加成";
                    break;
                case PlayerSkillType.Mage_skill01:
                    description = "连续发射八个对随机敌人照成" + value + "%伤害的小火球";
                    break;
                case PlayerSkillType.Mage_skill02:
                    description = "对随机一个敌人照成" + value + "%的伤害并且冰冻他一回合";
                    break;
                case PlayerSkillType.Mage_skill03:
                    description = "为英雄提供额外的" + value + "%智力加成";
                    break;
                case PlayerSkillType.Assassin_skill01:
                    description = "对随机一名敌人照成" + value + "%的伤害，并有几率偷取一定的金币";
                    break;
                case PlayerSkillType.Assassin_skill02:
                    description = "对随机一名敌人造成" + value + "%的伤害，并有几率照成秒杀（对BOSS无效）";
                    break;
                case PlayerSkillType.Assassin_skill03:
                    description = "为英雄提供额外的" + value + "%的力量加成";
                    break;
            }
            return description;
        }
    }
}
