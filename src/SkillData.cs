/*
 * Builds display data for one skill of one character from its saved level and the skill info
 * table. The constructor turns the saved count into a level, clamps it to the table's maximum,
 * works out the lock state and prepares the next level's text; LevelUp and UnLock write back the
 * keys the constructor reads.
 */
using UnityEngine;

public class SkillData {
    private float perLevel;
    public bool isLock;
    public bool canNotUpgrade;//技能检查器，如果升级的是最高级就置为true
    public int level;
    public int levelMax;
    public int unlockLevel;

    public float skill;
    public string name;
    public string info;
    public string nextInfo;
    public int cost;
    public string spriteName;
    private int characterLevel;
    public SkillData(Characters _characters,SkillType _skillTpye) {

        spriteName = _characters.ToString() + _skillTpye.ToString();
        // The saved value counts upgrades, so an unsaved skill is level 1 and a saved 4 gives
        // level 5.
        level = TactilePlayerData.GetInt(_characters.ToString() + _skillTpye.ToString()) + 1;
        SkillInfoData skillData = DataRead.getInstance().getSkillInfoDataManager().getSkillInfoData(_characters, _skillTpye, level);

        levelMax = skillData.maxLevel;
        unlockLevel = skillData.unlockLevel;

        // A level at or above the maximum is held at the maximum and marked as not upgradable.
        if (level >= levelMax)
        {
            canNotUpgrade = true;
            level = levelMax;
        }

        if (_skillTpye != SkillType.Skill01)
        {
            // The character's saved lv is shifted by one as the skill level is, then compared with
            // unlockLevel.
            int nowCharacterLevel = PlayerProptery.GetInt(_characters, PlayerKeyType.lv)+1;
            // A paid unlock (UnLock's key = 1) lifts the level requirement.
            isLock = nowCharacterLevel < unlockLevel && TactilePlayerData.GetInt(spriteName + "lock") != 1;
        }
        else {
            isLock = false;
        }

        cost = skillData.upCost;
        name = skillData.name;
        info = skillData.description;
        // The table value is in hundredths: 150 gives 1.5.
        skill = (float)skillData.value/100;

        int nextLevel = level+1;
        if(nextLevel<= levelMax){
            SkillInfoData nextSkillData = DataRead.getInstance().getSkillInfoDataManager().getSkillInfoData(_characters, _skillTpye, nextLevel);

            // Shows the next level's raw table value with a percent sign.
            nextInfo = nextSkillData.value + "%";
        }
        else
        {
            nextInfo = string.Empty;//最后啊一级不显示了
        }
    }
    /// <summary>
    /// 级别提升
    /// </summary>
    /// <param name="_characters"></param>
    /// <param name="_skillTpye"></param>
    public void LevelUp(Characters _characters, SkillType _skillTpye) {
        // Bumps the field and the saved count together, so a new SkillData for the same skill
        // reads the new level; the other fields keep their old values until then.
        string key = _characters.ToString() + _skillTpye.ToString();
        level++;
        TactilePlayerData.SetInt(key, TactilePlayerData.GetInt(key) + 1);
    }
    /// <summary>
    /// 是不是最高级
    /// </summary>
    /// <returns></returns>
    public bool isMaxLevel() {
        return level >= levelMax;
    }
    /// <summary>
    /// 解锁技能
    /// </summary>
    public void UnLock(Characters _characters, SkillType _skillTpye) {
        string key = _characters.ToString() + _skillTpye.ToString()+"lock" ;
        TactilePlayerData.SetInt(key, 1);
    }

}
