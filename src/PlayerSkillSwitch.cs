/*
 * Drives the three-skill panel of the character that the scroll view currently shows. On enable it
 * reads that character and fills each SkillBtn entry from a freshly built SkillData. It also
 * subscribes to the menu's player-switch and upgrade-finished events, so the panel redraws when
 * either one fires. The unlock and upgrade handlers first check coins, then change the skill data,
 * redraw through RefreshData and charge through PlayerData. The characters field is the state that
 * every handler passes on, and skills must hold at least three entries in slot order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so that Unity's inspector can fill each entry of the skills list.
/// </summary>
[System.Serializable]
public class SkillBtn
{
    /// <summary>
    /// skillUnlock finds the entry to re-enable by matching this value, and RefreshData builds each
    /// slot's SkillData from it.
    /// </summary>
    public SkillType skillType;     //技能类别
    public Text skillName;          //技能名字
    public Image skillIcon;         //技能图标
    public Text skilLDesc;          //技能描述
    public Text skillLevel;         //技能等级
    public GameObject locked;       //上锁
    public Text lockedMessage;      //上锁信息
    public GameObject defaultIcon;  //默认图标
    public GameObject setDefaultBtn;//设置为默认技能按钮
    public GameObject isDefaultBtn; //默认技能按钮
    public GameObject upgradeBtn;   //升级按钮
    public GameObject upgradeLimitBtn;//升级达上限
    public Text upgradeCost;        //升级消费
    
}

public class PlayerSkillSwitch : MonoBehaviour {

    /// <summary>
    /// Set in OnEnable and on each player switch. RefreshData and every unlock, upgrade and default
    /// handler read it, so it must be set before any of them runs.
    /// </summary>
    public Characters characters;   //角色类别
    /// <summary>
    /// Position matters: RefreshData treats index i as slot i and index 2 as the slot that never
    /// offers a default button. The upgrade and default handlers also address skills[0], skills[1]
    /// and skills[2] directly.
    /// </summary>
    public List<SkillBtn> skills;   //所有技能
    public ScrollView scrollView;   //滑动组件

    void OnEnable()
    {
        // Assigned before RefreshData because RefreshData reads this.characters rather than taking
        // the character as an argument.
        characters = scrollView.getCurPlayer().character;//获得当前切换到的角色
        //刷新数据
        RefreshData(scrollView.getCurPlayer().player.IsUnlock());
        //注册事件
        MenuManager._playerSwitch += Handle_playerSwitch;
        // Both handlers are removed again in OnDisable, so each enabled period holds exactly one
        // subscription and a handler does not fire twice after the panel is re-enabled.
        MenuManager._skillUpgradeFinished += Handle_skillUpgradeFinished;
    }

    void Handle_skillUpgradeFinished()
    {
        // An upgrade finished elsewhere changes levels and costs, so every slot is rebuilt with
        // the current player's unlock state.
        RefreshData(scrollView.getCurPlayer().player.IsUnlock());
    }

    void Handle_playerSwitch(Players player, CharacterLocalization localization)
    {
        // Updated before RefreshData so that the redraw reads the new character's skills and not
        // the previous one's.
        characters = player.character;//角色发生切换了，改变当前的角色类型
        RefreshData(player.player.IsUnlock());
    }

    void OnDisable()
    {
        //注销事件
        MenuManager._playerSwitch -= Handle_playerSwitch;
        MenuManager._skillUpgradeFinished -= Handle_skillUpgradeFinished;
    }

    //刷新数据
    public void RefreshData(bool isCharactersUnlock = true)
    {
        //读取该类别角色的默认技能
        int defaultSkill = PlayerData.DefaultSkill(this.characters) - 1;
        //每个技能按钮根据数据显示
        for (int i = 0; i < 3; i++)
        {
            // RefreshData converts the stored one-based default into a zero-based slot index
            // before this loop. For example, a stored 2 becomes 1, which marks the second button
            // as the default. The loop always runs over exactly three entries.
            SkillBtn skill = this.skills[i];    //当前的按钮
            // A new SkillData is built per slot on every refresh, so the panel shows the current
            // level, cost and lock state rather than cached values.
            SkillData skillData = new SkillData(characters,skill.skillType);//获取数据
            skill.skillName.text = skillData.name;
            // The "00" format pads to two digits: level 5 shows "Lv.05" and level 12 shows
            // "Lv.12".
            skill.skillLevel.text = "Lv." + skillData.level.ToString("00");
            SlashTools.SetSprite(skill.skillIcon, skillData.spriteName);
            
            skill.skilLDesc.text = skillData.info;
            //技能是否已经解锁
            if (skillData.isLock || !isCharactersUnlock)
            {
                // This locked branch is taken when the skill is locked or the whole character is
                // locked. It hides every default and upgrade control and shows the lock overlay,
                // and it leaves upgradeCost text unchanged.
                skill.setDefaultBtn.SetActive(false);
                skill.isDefaultBtn.SetActive(false);
                skill.upgradeBtn.SetActive(false);
                skill.upgradeLimitBtn.SetActive(false);
                skill.defaultIcon.SetActive(false);
                skill.locked.SetActive(true);
                skill.lockedMessage.gameObject.SetActive(true);
                // The message says the skill unlocks once the character reaches
                // skillData.unlockLevel.
                skill.lockedMessage.text = "角色达到" + skillData.unlockLevel + "级后解锁该技能";
            }
            else
            {
                // Unlocked branch: the lock overlay is hidden, and after the default and max-level
                // choices the cost text is set from skillData.cost.
                skill.locked.SetActive(false);
                skill.lockedMessage.gameObject.SetActive(false);
                //是否是当前技能
                if (defaultSkill == i)
                {
                    // The stored default slot shows the "is default" marker and icon instead of
                    // the set-default button.
                    skill.setDefaultBtn.SetActive(false);
                    skill.isDefaultBtn.SetActive(true);
                    skill.defaultIcon.SetActive(true);
                }
                else
                {
                    // Any other unlocked slot offers the set-default button.
                    skill.setDefaultBtn.SetActive(true);
                    skill.isDefaultBtn.SetActive(false);
                    skill.defaultIcon.SetActive(false);
                }

                //是否满级
                if (skillData.isMaxLevel())
                {
                    // At max level the upgrade button is swapped for the limit marker.
                    skill.upgradeBtn.SetActive(false);
                    skill.upgradeLimitBtn.SetActive(true);
                }
                else
                {
                    skill.upgradeBtn.SetActive(true);
                    skill.upgradeLimitBtn.SetActive(false);
                }
                //读取价钱
                skill.upgradeCost.text = skillData.cost + string.Empty;
            }

            // This runs after either branch, so the third slot never shows either default button,
            // even when unlocked. Its defaultIcon can still be shown if the stored default points
            // at it (defaultSkill == 2).
            if (i == 2)
            {
                skill.setDefaultBtn.SetActive(false);
                skill.isDefaultBtn.SetActive(false);
            }
        }
    }
    
    //技能解锁
    private void skillUnlock(Characters _characters,SkillType _skillType)
    {
        // Cost comes from a SkillData built from the _characters argument, while UnLock and
        // DefaultSkill use the characters field. The shown callers pass the field, so the two
        // agree. Order: coin check, unlock, redraw, then charge skillData.cost as this object
        // holds it after UnLock.
        SkillData skillData = new SkillData(_characters, _skillType);
        //足够支付解锁
        if (checkIsGoldEnough(skillData.cost))
        {
            //解锁技能
            skillData.UnLock(characters, _skillType);
            //刷新数据
            RefreshData();
            //扣除金币
            PlayerData.SaveCoins(0, skillData.cost, GoldCost.UpgradeSkill, _characters.ToString() + "-" + _skillType.ToString());
            //播放音效
            AudioManager.OnAudioPlay("CharacterButton",1,3,false,0);
            //开启引导
            HelpManager.OnPlayerSkillUpgradeClick();
            //设置默认按钮显示
            foreach (var item in skills)
            {
                // Only the skill just unlocked gets its set-default button back, unless it is the
                // third skill or already the default.
                if (item.skillType == _skillType && _skillType != SkillType.Skill03 && PlayerData.DefaultSkill(characters) != (int)_skillType)
                {
                    // RefreshData has already run, so this re-shows the set-default button only on
                    // the entry just unlocked.
                    item.setDefaultBtn.SetActive(true);
                }
            }
        }

        // This sound plays whether or not the purchase went through, so a successful unlock plays
        // both sounds.
        AudioManager.OnAudioPlay("CharacterButton", 0.8f, 2, false, 0);
    }

    //技能升级
    private void skillUpgrade(Characters _characters, SkillType _skillType,SkillBtn skillbtn)
    {
        //检测是否足够钱升级
        SkillData skillData = new SkillData(_characters, _skillType);
        //足够支付升级
        if (checkIsGoldEnough(skillData.cost))
        {
            //升级技能
            skillData.LevelUp(characters, _skillType);
            //刷新数据
            RefreshData();
            //扣除金币
            PlayerData.SaveCoins(0, skillData.cost, GoldCost.UpgradeSkill, _characters.ToString() + "-" + _skillType.ToString());
            //播放音效
            AudioManager.OnAudioPlay("CharacterButton", 1, 3, false, 0);
            //开启引导
            HelpManager.OnPlayerSkillUpgradeClick();

            //升级到上限。。限制升级
            if (skillData.isMaxLevel())
            {
                // Applied to the entry the caller passed, using the same skillData after LevelUp.
                skillbtn.upgradeLimitBtn.SetActive(true);
                skillbtn.upgradeBtn.SetActive(false);
            }
            //技能3改换中心加成
            if (_skillType == SkillType.Skill03)
            {
               // Only a Skill03 upgrade refreshes the player's own data and broadcasts it to other
               // listeners through MenuManager.OnRefreshData.
               this.scrollView.getCurPlayer().player.RefreshData();
               MenuManager.OnRefreshData(this.scrollView.getCurPlayer());
            }
            // Counts one mission step per successful upgrade. A failed coin check does not count.
            MissionManager.addMissionProgress(TaskType.Skill_Up, 1);
        }

        // Plays on success and on failure alike.
        AudioManager.OnAudioPlay("CharacterButton", 0.8f, 2, false, 0);

    }

    public void Skill01Unlock()
    {
        skillUnlock(characters, SkillType.Skill01);        
    }
    public void Skill02Unlock()
    {
        skillUnlock(characters, SkillType.Skill02);
    }
    public void Skill03Unlock()
    {
        skillUnlock(characters, SkillType.Skill03);
    }
    public void Skill01Upgrade()
    {
        // While the guide target is Level_03 and the skill-stone tip has been finished, the first
        // skill's upgrade click is ignored without any sound or tip.
        if (Manager.TargetLevel == GuideLevel.Level_03 && HelpManager.HasFinishedSkillStoneTip())
        {
            return;
        }

        skillUpgrade(characters, SkillType.Skill01, this.skills[0]);     
        
    }
    public void Skill02Upgrade()
    {
        skillUpgrade(characters, SkillType.Skill02, this.skills[1]);
    }
    public void Skill03Upgrade()
    {
        skillUpgrade(characters, SkillType.Skill03, this.skills[2]);

    }





    //检查钱是否足够
    private bool checkIsGoldEnough(int gold)
    {
        // A balance equal to the cost is enough. Nothing is deducted here; callers charge
        // afterwards through PlayerData.SaveCoins.
        if (PlayerData.MyCoins >= gold)
        {
            return true;
        }
        else
        {
            // On failure the not-enough-coins tip is shown before false is returned.
            SmallTipsManager.OnShowNotEnoughGroup(ResourceType.Coins, true);
        }
        return false ;
    }

    //设置为默认技能
    public void Skill01Default()
    {
        // The choice is stored and only slots 0 and 1 are toggled by hand; there is no
        // RefreshData, and slot 2 and the lock state are left as they are.
        PlayerData.SetDefaultSkill(characters, SkillType.Skill01);
        skills[0].defaultIcon.SetActive(true);

        skills[0].setDefaultBtn.SetActive(false);
        skills[0].isDefaultBtn.SetActive(true);

        skills[1].defaultIcon.SetActive(false);

        skills[1].setDefaultBtn.SetActive(true);
        skills[1].isDefaultBtn.SetActive(false);
        AudioManager.OnAudioPlay("Button01", 1, 1, false, 0);
    }
    public void Skill02Default()
    {
        // Mirror of Skill01Default with the roles of slots 0 and 1 swapped, but with a different
        // sound.
        PlayerData.SetDefaultSkill(characters, SkillType.Skill02);
        skills[0].defaultIcon.SetActive(false);

        skills[0].setDefaultBtn.SetActive(true);
        skills[0].isDefaultBtn.SetActive(false);

        skills[1].defaultIcon.SetActive(true);

        skills[1].setDefaultBtn.SetActive(false);
        skills[1].isDefaultBtn.SetActive(true);
        AudioManager.OnAudioPlay("CharacterButton", 0.8f, 2, false, 0);
    }

}
