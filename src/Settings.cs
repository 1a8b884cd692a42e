/*
 * Button handlers for the menus and scenes. Most open or close views through UIController or the
 * managers and then play a click sound; those that leave for Home set Home.target or
 * Manager.isToCamp before LoadingManager loads the scene, so the next scene can read it. Many
 * return at once while Manager.TargetLevel is below GuideLevel.Extra_Module, which keeps those
 * features closed during the guide levels, and a few ignore taps on particular guide steps.
 */
using UnityEngine;
using Holoville.HOTween;
public class Settings : MonoBehaviour {

    public void CharacterButton()
    {
        // On guide levels 2 to 5 the tap is ignored once that level's guide step is done; Level_02
        // with HasFinishedEquip 1 does nothing, for example. In every other case it swaps the
        // player select and main UI views for player info.
        if (Manager.TargetLevel == GuideLevel.Level_02 && HelpManager.HasFinishedEquip == 1)
        {

        }
        else if (Manager.TargetLevel == GuideLevel.Level_03 && HelpManager.HasFinishedSkillStoneTip())
        {

        }
        else if (Manager.TargetLevel == GuideLevel.Level_04 && HelpManager.HasFinishedLevelUp == 1)
        {

        }
        else if (Manager.TargetLevel == GuideLevel.Level_05 && HelpManager.HasUnlockPlayer == 1)
        {

        }
        else {
            UIController.Instance.closePlayerSelectCamera();
            UIController.Instance.showPlayerInfoCamera();
            UIController.Instance.closeUICamera();
            AudioManager.OnAudioPlay("CharacterButton", 1f, 2f);
        }
    }

    public void JumpEquipGuide() {
        // Time.timeScale is global and outlives a scene load, so it is reset to 1 here before
        // leaving; JumpPlayerInfoSkill, JumpPlayerSelectPet and JumpInfinityBattle leave it as it
        // is.
        Time.timeScale = 1.0f;
        // Home.target is set before loading so the Home scene can read where to open.
        Home.target = JumpHomeTarget.Equip_Guide;
        LoadingManager.LoadingLevel(SceneName.Home.ToString());
    }
    public void JumpPlayerInfoEquip() {
        Time.timeScale = 1.0f;
        Home.target = JumpHomeTarget.PlayerInfo_Equip;
        LoadingManager.LoadingLevel(SceneName.Home.ToString());
    }

    public void JumpPlayerInfoSkill() {
        Home.target = JumpHomeTarget.PlayerInfo_Skill;
        LoadingManager.LoadingLevel(SceneName.Home.ToString());
    }

    public void JumpPlayerSelectPet() {
        Home.target = JumpHomeTarget.PlayerSelect_Pet;
        LoadingManager.LoadingLevel(SceneName.Home.ToString());
    }

    public void JumpInfinityBattle()
    {
        Home.target = JumpHomeTarget.InfinityBattle;
        LoadingManager.LoadingLevel(SceneName.Home.ToString());
    }

    /// <summary>
    /// Returns from the equip upgrade view to player info.
    /// </summary>
    public void upEquipBackToCharacter() {
        UIController.Instance.closeUpEquipCamera();
        UIController.Instance.showPlayerInfoCamera();
        AudioManager.OnAudioPlay("CharacterButton", 1f, 2f);
    }
    /// <summary>
    /// 选择酒馆按钮
    /// </summary>
    public void TavernButton()
    {
        // Switches the menu music to the PlayerSet track, which TavernCloseButton changes back to
        // Menu.
        UIController.Instance.showPlayerSelectCamera();
        AudioManager.OnSwitchMenuMusic("PlayerSet");
    }
    /// <summary>
    /// 关闭酒馆按钮
    /// </summary>
    public void TavernCloseButton()
    {
        UIController.Instance.closePlayerSelectCamera();
        AudioManager.OnSwitchMenuMusic("Menu");
    }

    /// <summary>
    /// 重来按钮
    /// </summary>
    /// 

    public void RestartButton()
    {
        // Manager.isToCamp is set before the Home scene loads so that scene can read it.
        Manager.isToCamp = true;
        LoadingManager.LoadingLevel(SceneName.Home.ToString());
    }

    /// <summary>
    /// 返回菜单按钮
    /// </summary>
    public void MenuButton()
    {
        LoadingManager.LoadingLevel(SceneName.Home.ToString());
    }
    /// <summary>
    /// 背包按钮
    /// </summary>
    public void PotionBagButton()
    {
        // Taps are ignored on Level_01 and Level_03.
        if (Manager.TargetLevel == GuideLevel.Level_01 || Manager.TargetLevel == GuideLevel.Level_03)
        {
            return;
        }
        Manager.Level.OnOpenPotionBag(true);
        AudioManager.OnAudioPlay("BagOpen");
    }

    public void UpgradeButton()
    {
        MenuManager.OnShowUpgrade(true);
        AudioManager.OnAudioPlay("BagOpen");
    }

    

    /// <summary>
    /// 设置按钮
    /// </summary>
    public void SettingBUtton()
    {
        // Opens only after Level_05; taps during the first five guide levels are ignored.
        if (Manager.TargetLevel > GuideLevel.Level_05)
        {
            MenuManager.OnSettings(true);
            AudioManager.OnAudioPlay("Button01");
        }
    }
    public void PotionShopButton()
    {
        PotionManager.OnOpenPotionShop(true);
        AudioManager.OnAudioPlay("BagOpen");
    }
    /// <summary>
    /// 商店按钮
    /// </summary>
    /// 

    public void SroreButton(bool isDiamond = true)
    {

        // Closed before Extra_Module; once open, isDiamond picks the diamond or coin tab and the
        // first opening is logged.
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        MenuManager.OnStore(true, isDiamond);
        AudioManager.OnAudioPlay("Button01");
        AnalyseUtil.firstOpenDiamondShop();
    }
    /// <summary>
    /// 升级装备按钮
    /// </summary>
    public void UpEquipButton() {
        // Closes player info, player select and the main UI before showing the upgrade view, so
        // only that view stays open.
        UIController.Instance.closePlayerInfoCamera();
        UIController.Instance.closePlayerSelectCamera();
        UIController.Instance.closeUICamera();
        UIController.Instance.showUpEquipCamera();
        AnalyseUtil.firstOpenEquipUpgrade();
    }

    /// <summary>
    /// 感谢按钮
    /// </summary>
    public void SupporButton() {
    }

    /// <summary>
    /// 游戏中心按钮
    /// </summary>
    public void GameCenterButton()
    {

        MyGameCenter.ShowLeaderboard();
    }
    /// <summary>
    /// 难度切换按钮
    /// </summary>
    public void DifficultyButton()
    {
        MenuManager.OnDifficulty(true);
        AudioManager.OnAudioPlay("Button01");
    }

    public void ResetSpButton() {

        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        MenuManager.OnResetSp(true);
        AudioManager.OnAudioPlay("Button01");
    }
   
    public void PackageButton()
    {
        MenuManager.OnOpenPackage(0);
        AudioManager.OnAudioPlay("Button01");
    }
    /// <summary>
    /// 礼物按钮
    /// </summary>
    public void GiftButton()
    {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        UIController.Instance.showGiftCamera();
        AudioManager.OnAudioPlay("Button01");
        AnalyseUtil.firstOpenGiftPanel();
    }

    /// <summary>
    /// 任务按钮
    /// </summary>
    public void MissionButton() {

        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        UIController.Instance.showMissionCamera();
        AudioManager.OnAudioPlay("Button01");
    }

    /// <summary>
    /// 排行按钮
    /// </summary>
    public void RankButton() {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        UIController.Instance.showRankCamera();
        AudioManager.OnAudioPlay("Button01");
    }

    /// <summary>
    /// keys奖励按钮
    /// </summary>
    public void KeysRewardButton() {
        KeyRewardsManager.OnKeyRewardInterface(true);
        AudioManager.OnAudioPlay("Button01");
    }
    /// <summary>
    /// 额外功能按钮
    /// </summary>
    public void ExtraGroupButton() {
        MenuManager.OnExtraGroup(true);
        AudioManager.OnAudioPlay("Button01");
    }

    /// <summary>
    /// 竞技场按钮
    /// </summary>
    public void ArenaButton() {
        ArenaManager.OnOpenArena(true);
        AudioManager.OnAudioPlay("Button01");
    }
    /// <summary>
    /// 每日奖励按钮
    /// </summary>
    public void DailyRewardButton() {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        DailyRewardManager.OnDailyReward(true);
        AudioManager.OnAudioPlay("Button01");
    }
    /// <summary>
    /// 宠物按钮
    /// </summary>
    public void PetButton() {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        PetsManager.OnOpenPetGroup(true);
        AudioManager.OnAudioPlay("Button01");
        AnalyseUtil.firstOpenPetPanel();
    }
    /// <summary>
    /// 关卡选择按钮
    /// </summary>
    /// 

    public void LevelButton(){
        // Mirror of CharacterButton: on guide levels 2 to 5 the tap is ignored until that level's
        // guide step is done, such as Level_05 while HasPlayerToBattle is 0.
        if (Manager.TargetLevel == GuideLevel.Level_02 && HelpManager.HasFinishedEquip == 0)
        {

        }
        else if (Manager.TargetLevel == GuideLevel.Level_03 && !HelpManager.HasFinishedSkillStoneTip())
        {

        }
        else if (Manager.TargetLevel == GuideLevel.Level_04 && HelpManager.HasFinishedLevelUp == 0)
        {

        }
        else if (Manager.TargetLevel == GuideLevel.Level_05 && HelpManager.HasPlayerToBattle == 0)
        {

        }
        else
        {
            UIController.Instance.showLevelCamera();
            UIController.Instance.closeUICamera();
            UIController.Instance.closePlayerSelectCamera();
            AudioManager.OnAudioPlay("Button01");

            // Scales the first object tagged GuideBackGround to zero; at least one such object
            // must exist, or the index throws.
            GameObject guideBackGround = GameObject.FindGameObjectsWithTag("GuideBackGround")[0];
            guideBackGround.transform.localScale = Vector3.zero;
        }
    }
    public void LevelBackButton()
    {
        // Before Extra_Module the level view cannot be left this way.
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        UIController.Instance.closeLevelCamera();
        UIController.Instance.showUICamera();
        UIController.Instance.showPlayerSelectCamera();
    }

    /// <summary>
    /// Snaps go to 1.1 times scale and tweens it back to its earlier scale over 0.25 seconds with
    /// EaseInBack, giving a press pulse.
    /// </summary>
    public void XXXXXXXButtonClick(GameObject go)
    {
        var originalScale = go.transform.localScale;
        go.transform.localScale = Vector3.one * 1.1f;
        HOTween.To(go.transform, 0.25f, new TweenParms().Prop("localScale", originalScale).Ease(EaseType.EaseInBack));
    }

    /// <summary>
    /// 关闭塔面板
    /// </summary>
    public void closeTowerPanel(){
        UIController.Instance.closeTowerCamera();
    }
    /// <summary>
    /// 塔面板开启按钮
    /// </summary>
    public void towerPanelButton() {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        UIController.Instance.showtowerCamera();
        AudioManager.OnAudioPlay("Button01");
    }

    /// <summary>
    /// Goes back to player select, which TreasurePanelButton closed on the way in.
    /// </summary>
    public void closeTreasurePanel() {
        UIController.Instance.closeTreasureCamera();
        UIController.Instance.showPlayerSelectCamera();
    }
    /// <summary>
    /// 宝库面板开启按钮
    /// </summary>
    public void TreasurePanelButton() {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        UIController.Instance.closePlayerSelectCamera();
        UIController.Instance.showTreasureCamera();
        AudioManager.OnAudioPlay("Button01");
    }

    public void InfinityBattleButton()
    {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        MenuManager.OnInfinityBattle(true);
        AudioManager.OnAudioPlay("Button01");
    }
    public void EquipGuideButton() {
        if (Manager.TargetLevel < GuideLevel.Extra_Module)
        {
            return;
        }
        UIController.Instance.showEquipGuideCamera();
        AudioManager.OnAudioPlay("Button01");
    }
}
