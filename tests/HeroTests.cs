/*
 * Drives the hero screens through their public buttons and static events, then checks the texts,
 * active flags and saved values that result. Each test starts from Scene.Reset, sets the tutorial
 * stage through PlayerData.TargetLevel and seeds saved values through TactilePlayerData before
 * building components with Scene.Add. Carousel pools the heroes and runs one frame before any
 * assertion, and InfoPanel and SkillPanel are attached to the ScrollView it returns. Each test
 * that subscribes to a MenuManager, HelpManager or SmallTipsManager event removes its handler at
 * the end, because static handlers outlive the test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The hero carousel, the character panel, stats, stat points, unlocking heroes,
/// team level and combat power, and the skill panel. Default test heroes: str 6, agi 4, mag 2,
/// sta 5 (hp 50, damage 6-9, crit 2 %, dodge 1 %, power 18).
/// </summary>
public class HeroTests
{
    /// <summary>
    /// Each call makes a new GameObject, so every UI field gets its own object; the name defaults
    /// to empty.
    /// </summary>
    static T Ui<T>(string name = "") where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// The inactive object serves as a dialog group, so a test can tell from activeSelf whether a
    /// button opened the dialog.
    /// </summary>
    static GameObject Hidden()
    {
        GameObject go = new GameObject();
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Button and Image share one object; the stats tests read the Button's enabled flag to see
    /// whether a stat can still be raised.
    /// </summary>
    static GameObject Button() => Ui<Button>().gameObject.AddComponent<Image>().gameObject;

    /// <summary>The pooled heroes, PlayerScrollSwitch and ScrollView, one frame run.</summary>
    static ScrollView Carousel(out PlayerScrollSwitch switcher)
    {
        Scene.HeroPool();
        // lockText gets a plain object whose localScale shows whether the lock label is visible:
        // one on a locked hero, zero once that hero is unlocked.
        PlayerScrollSwitch group = Scene.Add<PlayerScrollSwitch>("PlayerGroup", s => s.lockText = new GameObject());
        ScrollView view = Scene.Add<ScrollView>("ScrollView", v =>
        {
            v.connect = new GameObject(); v.leftButton = new GameObject(); v.rightButton = new GameObject();
            // expSlider is an Image, so the exp bar is read through fillAmount: 50 of 100 exp
            // gives 50 / 100 = 0.5.
            v.playerScrollSwitch = group; v.propertyPointTips = new GameObject(); v.expSlider = Ui<Image>();
            v.titleText = Ui<Text>(); v.expText = Ui<Text>(); v.lvText = Ui<Text>(); v.powerText = Ui<Text>();
        });
        // One frame runs so the first hero is shown and the labels are filled before the caller
        // reads them.
        Host.RunFrames(1);
        switcher = group;
        return view;
    }

    /// <summary>
    /// Builds the stats panel for the given carousel; AddButtons holds four add buttons, and index
    /// 0 is the one the tests read after spending points.
    /// </summary>
    static PlayerInfoSwitch InfoPanel(ScrollView view) => Scene.Add<PlayerInfoSwitch>("CharacterInfo", p =>
    {
        p.scrollView = view;
        p.strText = Ui<Text>(); p.danmageText = Ui<Text>(); p.hpText = Ui<Text>(); p.agiText = Ui<Text>();
        p.critText = Ui<Text>(); p.dodgeText = Ui<Text>(); p.magText = Ui<Text>();
        p.magicDanmageText = Ui<Text>(); p.staText = Ui<Text>(); p.spText = Ui<Text>();
        p.AddButtons = new[] { Button(), Button(), Button(), Button() };
    });

    /// <summary>
    /// SkillBtn is created with new rather than AddComponent, so it is a plain object holding one
    /// row's widgets; skillType picks which of the hero's skills the row shows.
    /// </summary>
    static SkillBtn Row(SkillType type) => new SkillBtn
    {
        skillType = type, skillName = Ui<Text>(), skillIcon = Ui<Image>(), skilLDesc = Ui<Text>(),
        skillLevel = Ui<Text>(), lockedMessage = Ui<Text>(), upgradeCost = Ui<Text>(), locked = new GameObject(),
        defaultIcon = new GameObject(), setDefaultBtn = new GameObject(), isDefaultBtn = new GameObject(),
        upgradeBtn = new GameObject(), upgradeLimitBtn = new GameObject(),
    };

    /// <summary>
    /// The rows are in Skill01..Skill03 order, so the tests index them 0..2 as skills one to three.
    /// </summary>
    static PlayerSkillSwitch SkillPanel(ScrollView view) => Scene.Add<PlayerSkillSwitch>("CharacterSkill", s =>
    {
        s.scrollView = view;
        s.skills = new System.Collections.Generic.List<SkillBtn> { Row(SkillType.Skill01), Row(SkillType.Skill02), Row(SkillType.Skill03) };
    });

    [Fact]
    public void CarouselShowsOneHeroAndSwitchesOnTheArrows()
    {
        Scene.Reset();
        // TargetLevel 6 is the stage past the tutorial; the tests that set 3 or 5 check earlier
        // stages.
        PlayerData.TargetLevel = 6;
        TactilePlayerData.SetInt("Warriorexp", 50);
        PlayerClassSwitch classSwitch = Scene.Add<PlayerClassSwitch>("PlayerClass", c => c.className = Ui<Text>());
        ScrollView view = Carousel(out PlayerScrollSwitch switcher);

        // The carousel holds all four heroes, but only the current one is found by its Player tag.
        Assert.Equal(4, switcher.players.Length);
        Assert.Equal(new[] { "Warrior" }, System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Player"), g => g.name));
        // The title spaces out the class name letter by letter.
        Assert.Equal("W a r r i o r", view.titleText.text);
        Assert.Equal("战斗力:18", view.powerText.text);
        Assert.Equal("50 / 100", view.expText.text);
        Assert.Equal(0.5f, view.expSlider.fillAmount);
        Assert.Equal("Lv 1", view.lvText.text);
        // The first hero has no left arrow.
        Assert.False(view.leftButton.activeSelf);
        Assert.Equal("Warrior", classSwitch.className.text);

        // Moving right shows the Archer, who is still locked, so the lock label is at full scale.
        view.MoveRight();

        Assert.Equal(new[] { "Archer" }, System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Player"), g => g.name));
        Assert.Equal("Archer", classSwitch.className.text);
        Assert.Equal(Vector3.one, switcher.lockText.transform.localScale);
    }

    [Fact]
    public void CharacterPanelOpensOnOneTabAndClosesOnceTheTutorialStepIsDone()
    {
        Scene.Reset();
        // At TargetLevel 3 the character screen is in a tutorial step that keeps it open until
        // HasFinishedSkillStoneTip is saved.
        PlayerData.TargetLevel = 3;
        UIController ui = Scene.Add<UIController>("UIController", u =>
        {
            u.playerSelectCamera = new GameObject(); u.uiCamera = new GameObject(); u.playerInfoCamera = new GameObject();
        });
        MyPlayerSettings tabs = Scene.Add<MyPlayerSettings>("PlayerInfoCamera", m =>
        {
            m.characterInfo = new GameObject(); m.characterSkill = new GameObject(); m.characterEquip = new GameObject();
            m.invertorySelect = new GameObject(); m.skillsSelect = new GameObject(); m.characterSelect = new GameObject();
            m.buttons = new[] { new GameObject().transform };
        });
        Settings settings = Scene.Add<Settings>("Settings");
        int skillClicks = 0;
        bool? hub = null;
        HelpManager.PlayerSkillButtonClick onSkill = () => skillClicks++;
        MenuManager.ShowHubHandler onHub = isOpen => hub = isOpen;
        // The counters record the static events; they are removed at the end of the test.
        HelpManager._playerSkillButtonClick += onSkill;
        MenuManager._showHub += onHub;

        // Opens the character screen, switches tabs and tries to close it: the skill tab stays
        // shown, and the skill-click event fires once.
        settings.CharacterButton();
        tabs.InfoButton();
        tabs.SkillButton();
        tabs.CharacterButton(true);

        Assert.True(ui.playerInfoCamera.activeSelf);
        Assert.False(ui.uiCamera.activeSelf);
        Assert.True(tabs.characterSkill.activeSelf);
        Assert.False(tabs.characterInfo.activeSelf || tabs.characterEquip.activeSelf);
        Assert.Equal(1, skillClicks);
        // A null hub means the close request raised no hub event while the step was unfinished.
        Assert.Null(hub);

        // Once the tip is marked done, the same close calls switch back to the selection and UI
        // cameras and raise the hub event with true.
        TactilePlayerData.SetInt("HasFinishedSkillStoneTip", 1);
        tabs.CharacterButton(true);
        settings.CharacterButton();

        Assert.False(ui.playerInfoCamera.activeSelf);
        Assert.True(ui.playerSelectCamera.activeSelf && ui.uiCamera.activeSelf);
        Assert.True(hub);
        HelpManager._playerSkillButtonClick -= onSkill;
        MenuManager._showHub -= onHub;
    }

    [Fact]
    public void StatsShowTheCurrentHeroAndMarkHeroesWithPoints()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        // With Warriorlv 2 the panel reports six unspent points, so the add buttons are enabled.
        TactilePlayerData.SetInt("Warriorlv", 2);
        // The marker carries a LevelUpWarning; opening the selector places it under the Warrior at
        // players[0], who has points to spend.
        GameObject marker = new GameObject("levelUpWarning");
        marker.AddComponent<LevelUpWarning>();
        PlayerSelector selector = Scene.Add<PlayerSelector>("PlayerSelector", s => s.levelUpWarning = marker);
        PlayerSmallInfoSwitch small = Scene.Add<PlayerSmallInfoSwitch>("SmallInfo",
            s => { s.hpText = Ui<Text>(); s.critText = Ui<Text>(); s.attackText = Ui<Text>(); s.attackIcon = Ui<Image>(); });
        ScrollView view = Carousel(out PlayerScrollSwitch switcher);
        PlayerInfoSwitch info = InfoPanel(view);

        // Crit and dodge print with one decimal place and a percent sign.
        Assert.Equal(new[] { "6", "50", "6 - 9", "4", "2.0%", "1.0%", "2", "2 - 3", "5", "剩余属性点: 6" },
            new[] { info.strText.text, info.hpText.text, info.danmageText.text, info.agiText.text, info.critText.text,
                info.dodgeText.text, info.magText.text, info.magicDanmageText.text, info.staText.text, info.spText.text });
        Assert.True(info.AddButtons[0].GetComponent<Button>().enabled);
        // The small info panel shows the same hp, crit and damage as the full panel.
        Assert.Equal(new[] { "50", "2.0%", "6 - 9" }, new[] { small.hpText.text, small.critText.text, small.attackText.text });

        MenuManager.OnPlayerSelector(true);
        Assert.NotNull(switcher.players[0].GetComponentInChildren<LevelUpWarning>());

        // PlayButton starts the Level scene; a frame runs before loadedLevelName is read.
        selector.PlayButton();
        Host.RunFrames(1);
        Assert.Equal("Level", Application.loadedLevelName);
    }

    [Fact]
    public void SpendingAStatPointRaisesTheStatUntilNoPointsAreLeft()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        TactilePlayerData.SetInt("Warriorlv", 1);
        // Two of the level's points already sit in agility, so one point is left to spend.
        TactilePlayerData.SetInt("WarriorAgi", 2);
        // SetSp(3, 0) seeds a count of 3, which one spend lowers to 2, as GetSp shows later.
        SpTipManager.SetSp(3, 0);
        ScrollView view = Carousel(out _);
        PlayerInfoSwitch info = InfoPanel(view);
        int added = 0;
        MenuManager.AddStatsHandler onAdd = () => added++;
        MenuManager._addStats += onAdd;

        // Spending the last point raises strength from 6 to 7, shows power 20, empties the points
        // and raises the add-stats event once.
        info.StrButton();

        Assert.Equal("7", info.strText.text);
        Assert.Equal("剩余属性点: 0", info.spText.text);
        Assert.Equal("战斗力:20", view.powerText.text);
        Assert.Equal(1, added);
        Assert.Equal(2, SpTipManager.GetSp());
        Assert.False(info.AddButtons[0].GetComponent<Button>().enabled);
        // With no points left, the second click is ignored, and the saved strength stays at 1.
        info.StrButton();
        Assert.Equal(1, TactilePlayerData.GetInt("WarriorStr"));
        MenuManager._addStats -= onAdd;
    }

    [Fact]
    public void ResettingStatPointsCosts60DiamondsElseShowsTheTip()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        TactilePlayerData.SetInt("Warriorlv", 1);
        // Three points in strength give 6 + 3 = 9; a reset returns them, leaving strength 6 with 3
        // points and power 18.
        TactilePlayerData.SetInt("WarriorStr", 3);
        // 59 diamonds is one short of the 60 price, so the first OK only shows the tip and keeps
        // the dialog open.
        TactilePlayerData.SetInt("MyDiamonds", 59);
        ResetSpGroup reset = Scene.Add<ResetSpGroup>("ResetSpGroup", r =>
        {
            r.backGround = Ui<Image>(); r.group = Hidden(); r.priceText = Ui<Text>();
        });
        ScrollView view = Carousel(out _);
        SmallTipType? tip = null;
        SmallTipsManager.ShowSmallTipHandler onTip = t => tip = t;
        SmallTipsManager._showSmallTip += onTip;

        Scene.Add<Settings>("Settings").ResetSpButton();
        Assert.Equal("是否消耗60钻石重置属性", reset.priceText.text);
        reset.OkButton();
        Assert.Equal(SmallTipType.NotEnoughDiamonds, tip);
        Assert.Equal(9, view.getCurPlayer().player.strength);
        Assert.True(reset.group.activeSelf);

        // With exactly 60 diamonds the reset runs, spends all 60 and closes the dialog.
        TactilePlayerData.SetInt("MyDiamonds", 60);
        reset.OkButton();

        Assert.Equal(6, view.getCurPlayer().player.strength);
        Assert.Equal(3, view.getCurPlayer().player.spPoints);
        Assert.Equal("战斗力:18", view.powerText.text);
        Assert.Equal(0, PlayerData.MyDiamonds);
        Assert.False(reset.group.activeSelf);
        SmallTipsManager._showSmallTip -= onTip;
    }

    /// <summary>
    /// The group starts hidden, so a click that opens the dialog shows up in activeSelf.
    /// </summary>
    static PlayerUnlockGroup UnlockDialog() =>
        Scene.Add<PlayerUnlockGroup>("PlayerUnlockGroup", g => { g.group = Hidden(); g.backGround = Ui<Image>(); });

    [Fact]
    public void UnlockingAHeroChargesItsPriceAndSavesIt()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        // 2000 coins is exactly the Archer's price: unlocking leaves 0, and the refusal test shows
        // that 1999 is not enough.
        TactilePlayerData.SetInt("coins", 2000);
        // The button needs an Image, because a click sets its sprite to UnlockCN.
        PlayerUnlockButton button = Scene.Add<PlayerUnlockButton>("UnlockButton", b => b.gameObject.AddComponent<Image>());
        PlayerUnlockGroup dialog = UnlockDialog();
        ScrollView view = Carousel(out PlayerScrollSwitch switcher);
        Players unlocked = null;
        MenuManager.UnlockPlayerFinishedHandler onDone = p => unlocked = p;
        MenuManager._unlockPlayerFinished += onDone;

        // The test moves to the locked Archer before clicking unlock.
        view.MoveRight();
        button.ButtonClick();
        Assert.Equal("UnlockCN", button.GetComponent<Image>().sprite?.name);
        Assert.True(dialog.group.activeSelf);
        dialog.OkButton();

        // A new PlayerProptery for the Archer reports unlocked, so the unlock was saved rather
        // than held only on the carousel's hero.
        Assert.True(new PlayerProptery(Characters.Archer, 0, 0, 0, 0, false).IsUnlock());
        Assert.Equal(0, PlayerData.MyCoins);
        Assert.Equal(Vector3.zero, switcher.lockText.transform.localScale);
        Assert.Equal(Characters.Archer, unlocked.character);
        MenuManager._unlockPlayerFinished -= onDone;
    }

    [Fact]
    public void UnlockIsRefusedWithoutTheCoinsAndAtLevel5ForAllButTheArcher()
    {
        Scene.Reset();
        // At TargetLevel 5 only the Archer may be unlocked.
        PlayerData.TargetLevel = 5;
        TactilePlayerData.SetInt("coins", 20000);
        PlayerUnlockButton button = Scene.Add<PlayerUnlockButton>("UnlockButton", b => b.gameObject.AddComponent<Image>());
        PlayerUnlockGroup dialog = UnlockDialog();
        ScrollView view = Carousel(out PlayerScrollSwitch switcher);
        ResourceType? short_ = null;
        SmallTipsManager.ShowNotEnoughHandler onShort = (t, open) => short_ = t;
        SmallTipsManager._showNotEnough += onShort;

        // Switching straight to players[2] gets past the carousel's stop at the Archer, and that
        // hero's unlock click opens nothing.
        MenuManager.OnPlayerSwitch(switcher.players[2], switcher.players[2].GetComponent<CharacterLocalization>());
        button.ButtonClick();
        Assert.False(dialog.group.activeSelf);

        view.MoveRight();
        // One coin short, the click raises the not-enough event for coins instead of opening the
        // dialog.
        TactilePlayerData.SetInt("coins", 1999);
        button.ButtonClick();
        Assert.Equal(ResourceType.Coins, short_);
        Assert.False(dialog.group.activeSelf);

        TactilePlayerData.SetInt("coins", 2000);
        button.ButtonClick();
        dialog.CloseButton();
        Assert.True(dialog.group.activeSelf);
        SmallTipsManager._showNotEnough -= onShort;
    }

    [Fact]
    public void AtLevel5TheCarouselStopsAtTheArcherAndGoesBackLeft()
    {
        Scene.Reset();
        // At level 5 the carousel stops at the Archer: a second MoveRight stays there, and
        // MoveLeft returns to the Warrior.
        PlayerData.TargetLevel = 5;
        ScrollView view = Carousel(out _);
        view.MoveRight();
        view.MoveRight();
        Assert.Equal(Characters.Archer, view.getCurPlayer().character);
        view.MoveLeft();
        Assert.Equal(Characters.Warrior, view.getCurPlayer().character);
    }

    [Fact]
    public void TeamLevelIsTheTopHeroLevelAndPowerIsTheSumOfTheFour()
    {
        Scene.Reset();
        // An Archer saved at level 4 gives a team level of 5, the highest among the four heroes.
        TactilePlayerData.SetInt("Archerlv", 4);
        Scene.Add<HttpData>("HttpData");
        Text teamLevelText = Ui<Text>("TeamLevelText");
        CombatGroup combat = Scene.Add<CombatGroup>("CombatGroup",
            c => { c.combatPowerText = Ui<Text>(); c.levelText = Ui<Text>(); c.headIcon = Ui<Image>(); });
        Scene.HeroPool();
        // Takes one instance of each hero from the pool, in Warrior, Archer, Mage, Assassin order.
        Players[] heroes = System.Array.ConvertAll(new[] { "Warrior", "Archer", "Mage", "Assassin" },
            n => ObjectBuffer.InstantiateObject(n).GetComponent<Players>());

        TeamLevelManager.SetTeamLevel(heroes);
        // Each hero reports its own power, and the total is their sum: 72 here, which is 4 × 18.
        foreach (Players hero in heroes) CombatPowerManager.SetCombatPower(hero.character, hero.player.getCombatPower());

        Assert.Equal(5, TeamLevelManager.getTeamLevel());
        Assert.Equal("5", teamLevelText.text);
        Assert.Equal(5, PlayerData.getLastReportRankLevel());
        Assert.Equal(72, CombatPowerManager.GetCombatPower());
        Assert.Equal(72, Social.reportedScores[MyGameCenter.FightingCapacityBoard]);
        Assert.Equal("72", combat.combatPowerText.text);
        Assert.Equal("5", combat.levelText.text);
    }

    [Fact]
    public void AFullPoolHandsOutAnExtraHeroThatReleaseDestroys()
    {
        Scene.Reset();
        Scene.HeroPool();
        // The pool holds one Warrior, so the second request gets an extra object beyond it.
        GameObject pooled = ObjectBuffer.InstantiateObject("Warrior");
        GameObject extra = ObjectBuffer.InstantiateObject("Warrior");
        ObjectBuffer.DestroyBufferObject(pooled);
        ObjectBuffer.DestroyBufferObject(extra);
        // A frame runs so the released extra is destroyed before the null check; the pooled one is
        // only deactivated and keeps its name.
        Host.RunFrames(1);
        Assert.True(pooled != null && !pooled.activeSelf && pooled.name == "Warrior");
        Assert.True(extra == null);
    }

    [Fact]
    public void TeamLevelIsSavedAtLeastOne()
    {
        Scene.Reset();
        // With no heroes there is no top level, and the saved team level falls back to 1.
        TeamLevelManager.SetTeamLevel(new Players[0]);
        Assert.Equal(1, TeamLevelManager.getTeamLevel());
    }

    [Fact]
    public void SkillPanelShowsThreeSkillsFromTheTableAndSavesTheDefault()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        // With Warriorlv 4, skill three stays locked, and its message names level 10.
        TactilePlayerData.SetInt("Warriorlv", 4);
        PlayerSkillSwitch panel = SkillPanel(Carousel(out _));
        SkillBtn[] rows = panel.skills.ToArray();

        Assert.Equal("猛击", rows[0].skillName.text);
        Assert.Equal(new[] { "WarriorSkill01", "WarriorSkill02", "WarriorSkill03" }, System.Array.ConvertAll(rows, r => r.skillIcon.sprite?.name));
        Assert.Equal("Lv.01", rows[0].skillLevel.text);
        Assert.Equal("对随机一名敌人造成相当于普通攻击力100%的伤害", rows[0].skilLDesc.text);
        Assert.Equal("200", rows[0].upgradeCost.text);
        Assert.True(rows[0].upgradeBtn.activeSelf && rows[0].isDefaultBtn.activeSelf);
        Assert.True(rows[1].upgradeBtn.activeSelf && rows[1].setDefaultBtn.activeSelf);
        Assert.True(rows[2].locked.activeSelf);
        Assert.Equal("角色达到10级后解锁该技能", rows[2].lockedMessage.text);

        // Choosing skill two as the default saves 2 and moves the badge: row two shows isDefault,
        // and row one gets the set-default button.
        panel.Skill02Default();

        Assert.Equal(2, PlayerData.DefaultSkill(Characters.Warrior));
        Assert.True(rows[1].isDefaultBtn.activeSelf && rows[0].setDefaultBtn.activeSelf);
    }

    [Fact]
    public void UpgradingSkill03NeedsTheCoinsThenChargesThemAndRaisesTheHerosStat()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        // Warriorlv 9 with 5 saved stamina points gives stamina 11, and skill three can be
        // upgraded.
        TactilePlayerData.SetInt("Warriorlv", 9);
        TactilePlayerData.SetInt("WarriorSta", 5);
        // 199 coins is one short of the 200 cost, so the first upgrade raises the coins shortage
        // and saves nothing.
        TactilePlayerData.SetInt("coins", 199);
        ScrollView view = Carousel(out _);
        PlayerSkillSwitch panel = SkillPanel(view);
        Assert.Equal(11, view.getCurPlayer().player.stamina);
        int clicks = 0;
        HelpManager.PlayerSkillUpgradeClick onClick = () => clicks++;
        HelpManager._playerSkillUpgradeClick += onClick;
        ResourceType? short_ = null;
        SmallTipsManager.ShowNotEnoughHandler onShort = (t, open) => short_ = t;
        SmallTipsManager._showNotEnough += onShort;

        panel.Skill03Upgrade();
        Assert.Equal(ResourceType.Coins, short_);
        Assert.Equal(0, TactilePlayerData.GetInt("WarriorSkill03"));

        // With 1000 coins the upgrade takes 200, leaving 800, and saves skill level 1, shown as
        // Lv.02. It also raises stamina from 11 to 12.
        TactilePlayerData.SetInt("coins", 1000);
        panel.Skill03Upgrade();

        Assert.Equal(1, TactilePlayerData.GetInt("WarriorSkill03"));
        Assert.Equal("Lv.02", panel.skills[2].skillLevel.text);
        Assert.Equal(800, PlayerData.MyCoins);
        Assert.Equal(12, view.getCurPlayer().player.stamina);
        Assert.Equal(1, clicks);
        Assert.Equal(1, PlayerData.getMissionProgressByType(TaskType.Skill_Up));
        HelpManager._playerSkillUpgradeClick -= onClick;
        SmallTipsManager._showNotEnough -= onShort;
    }

    [Fact]
    public void UnlockingASkillChargesCoinsAndIsThenReadAsUnlocked()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        // Unlocking skill two costs only coins: 500 drops to 300, and the 50 diamonds stay.
        TactilePlayerData.SetInt("coins", 500);
        TactilePlayerData.SetInt("MyDiamonds", 50);
        PlayerSkillSwitch panel = SkillPanel(Carousel(out _));
        Assert.True(panel.skills[1].locked.activeSelf);

        panel.Skill02Unlock();

        Assert.Equal(300, PlayerData.MyCoins);
        Assert.Equal(50, PlayerData.MyDiamonds);
        Assert.False(panel.skills[1].locked.activeSelf);
        Assert.True(panel.skills[1].upgradeBtn.activeSelf);
    }

    [Fact]
    public void ALockedHerosSkillsShowLockedWithoutUpgradeButtons()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        ScrollView view = Carousel(out _);
        // The Archer is still locked, so every row shows locked with no upgrade button, and a
        // finished-upgrade event changes nothing.
        view.MoveRight();
        PlayerSkillSwitch panel = SkillPanel(view);
        Assert.All(panel.skills, row => Assert.True(row.locked.activeSelf && !row.upgradeBtn.activeSelf));

        MenuManager.OnSkillUpgradeFinished();

        Assert.All(panel.skills, row => Assert.True(row.locked.activeSelf && !row.upgradeBtn.activeSelf));
    }
}
