/*
 * Drives menus, the battle HUD, victory and chests, tutorial tips and settings through a simulated
 * scene host. Each test first calls Fresh to clear the scene and the static game state it reads.
 * It then builds only the components under test with Scene.Add, Fill and the small builders,
 * advances time with RunFrames or RunSeconds, and asserts on the resulting objects and static
 * fields. The helpers keep no instance state; everything passes through static managers and the
 * scene, so the order is reset, build, run, assert. Handlers added to static events are removed
 * after the run.
 */
using System.Collections.Generic;
using System.Linq;
using cn.bmob.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Host;
using static Xunit.Assert;

/// <summary>Start and navigation, battle HUD, victory and chests, tutorial tips, settings.</summary>
public class MenuBattleTests
{
    /// <summary>
    /// Clears the scene and the statics these tests set, then fixes the player's target level;
    /// features are gated on it (pause needs level 6, the equip tip level 2), so every test chooses
    /// it first.
    /// </summary>
    static void Fresh(int level)
    {
        Scene.Reset();
        PlayerData.TargetLevel = level;
        SlashTools.cancelTutorial = false;
        Manager.levelInfo = new LevelInfos();
        // The chained assignment zeroes the level id, the difficulty and the battle coin count
        // together.
        Manager.levelId = Manager.difficultyLevel = Manager.coins = 0;
        Manager.isToCamp = Manager.hasPlayerLevelUp = false;
        // Home.target is put back to Default so a jump requested by an earlier test can't redirect
        // Home.
        Home.target = JumpHomeTarget.Default;
    }

    static GameObject G(string name) => new GameObject(name);
    /// <summary>
    /// An inactive object, so a later activeSelf check shows that the code under test switched it
    /// on.
    /// </summary>
    static GameObject Off(string name) { GameObject go = G(name); go.SetActive(false); return go; }
    static T Ui<T>(string name) where T : Component => G(name).AddComponent<T>();
    /// <summary>
    /// Passes when the hand's world x lies within 0.6 of x; for example, At(hand, 110) accepts
    /// anything from 109.4 to 110.6.
    /// </summary>
    static void At(GameObject hand, float x) => InRange(hand.transform.position.x, x - 0.6f, x + 0.6f);
    /// <summary>
    /// A LevelButton whose infos.levelID is set in the Scene.Add setup callback.
    /// </summary>
    static LevelButton Level(int id) => Scene.Add<LevelButton>("level" + id, b => b.infos.levelID = id);
    static Settings Menu() => Scene.Add<Settings>("Menu");

    /// <summary>The level being played, as the map sets it before the battle.</summary>
    static void Play(int id)
    {
        Manager.levelInfo.PreInit(id);
        Manager.levelInfo.Init(id);
        Manager.levelId = id;
    }

    /// <summary>Sets each empty public field of c to a new object of its type (a GameObject, or one holding that component).</summary>
    static void Fill(Component c)
    {
        // Only null fields are filled, so fields set earlier in a setup callback keep their values
        // (Victory sets its panels first). GetFields with no flags lists public fields only.
        // Strings, arrays and value types match none of the branches and stay as they are.
        foreach (var f in c.GetType().GetFields().Where(f => f.GetValue(c) == null))
        {
            // Each new object is named after its field; a Component-typed field gets a fresh
            // GameObject carrying that component.
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, G(f.Name));
            else if (f.FieldType == typeof(Transform)) f.SetValue(c, G(f.Name).transform);
            else if (f.FieldType.IsSubclassOf(typeof(Component))) f.SetValue(c, G(f.Name).AddComponent(f.FieldType));
        }
    }

    static UIController Cameras() => Scene.Add<UIController>("UI", u =>
    {
        Fill(u);
        // Fields are read again after Fill, so every GameObject field (cameras included) starts
        // inactive, and a test sees only the cameras the code under test switches on.
        typeof(UIController).GetFields().Select(f => f.GetValue(u)).OfType<GameObject>().ToList().ForEach(g => g.SetActive(false));
    });

    /// <summary>
    /// The guide mask: an Image tagged GuideBackGround. Tests read its localScale and its
    /// material's "_Mask" texture offset.
    /// </summary>
    static GameObject Guide() { GameObject mask = Ui<Image>("Mask").gameObject; mask.tag = "GuideBackGround"; return mask; }

    // A camera at x with a TipTargetManager (target i at x + 10·(i+1)); a hand on the tip camera at x = 100.
    static TipTargetManager Tips(string camera, float x, params string[] names)
    {
        // The camera sits at world x with z = -10; the manager is parented to it below.
        Camera cam = Ui<Camera>(camera + "Cam");
        cam.transform.position = new Vector3(x, 0, -10);
        return Scene.Add<TipTargetManager>(camera, m =>
        {
            // The manager hangs under the camera; Hand reaches the tip camera through
            // transform.parent this way.
            m.transform.SetParent(cam.transform);
            m.targets = names.Select(n => new TipTarget { tagName = n, target = G(n) }).ToArray();
            for (int i = 0; i < names.Length; i++) m.targets[i].target.transform.position = new Vector3(x + 10 * (i + 1), 1, 0);
        });
    }

    static GameObject Hand()
    {
        GameObject hand = G("Hand");
        // Builds a TipCamera at x = 100 with no targets and puts the hand under that camera, so
        // the hand's world x follows whatever local position the tutorial code gives it.
        hand.transform.SetParent(Tips("TipCamera", 100).transform.parent);
        return hand;
    }

    [Fact]
    public void LoadingShowsOneTipThenLoadsTheTarget()
    {
        Fresh(6);
        // timeScale starts at 0 so the check below shows that LoadingLevel sets it back to 1.
        Time.timeScale = 0;
        LoadingManager.levelName = "Level";
        LoadingManager.LoadingLevel("Home");
        // fromLevel takes the levelName that was current before the call ("Level"), and the new
        // target becomes "Home".
        Equal((1f, "Level"), (Time.timeScale, LoadingManager.fromLevel));
        // One frame lets the host switch to the Loading scene.
        RunFrames(1);
        Equal("Loading", Application.loadedLevelName);
        var tips = new List<GameObject> { G("T1"), G("T2"), G("T3") };
        // The Loading scene's components are added only after the switch, the way they would exist
        // in that scene.
        Scene.Add<LoaidngTipSwitch>("Loading", l => { l.tips = tips; Fill(l); });
        TipSwitch groups = Scene.Add<TipSwitch>("Groups", t => t.TipGroups = new[] { G("Home"), G("Loading") });
        // Exactly one of the three tips is shown.
        Single(tips, t => t.activeSelf);
        // Of the two tip groups, the Loading group is shown and the Home group is hidden.
        True(!groups.TipGroups[0].activeSelf && groups.TipGroups[1].activeSelf);
        // After about a second of loading, the target scene is loaded.
        RunSeconds(1.1f);
        Equal("Home", Application.loadedLevelName);
    }

    [Fact]
    public void BootTakesInspectorFlagsAndKeepsTheServer()
    {
        Fresh(1);
        Scene.Add<MySettings>("Settings", m => m.cancelTutorial = true);
        // Read right after MySettings is added, to show that its inspector flag was copied into
        // the static; the static is then cleared again.
        bool cancelled = SlashTools.cancelTutorial;
        SlashTools.cancelTutorial = false;
        ServerManager server = Scene.Add<ServerManager>("Server", s => s.gameObject.AddComponent<BmobUnity>());
        // A FontSwitch with two language entries; the expected text is the second entry, "B", with
        // a font named "Chinese".
        Text label = Scene.Add<FontSwitch>("Label", f => { f.gameObject.AddComponent<Text>(); f.languages = new List<MyLanguages> { new MyLanguages { info = "A" }, new MyLanguages { info = "B" } }; }).GetComponent<Text>();
        RunFrames(1);
        // Loading another scene must leave the server object alive. A destroyed Unity object
        // compares equal to null, so server != null checks that it survived.
        Application.LoadLevel("Home");
        RunFrames(1);
        Equal((true, 60, "B", "Chinese"), (cancelled, Application.targetFrameRate, label.text, label.font?.name));
        // Boot also creates an AudioManager, sets the frame rate to 60 and stamps the login time
        // with today's date.
        True(GameObject.Find("AudioManager") != null && server != null && PlayerData.loginTime.Date == System.DateTime.Now.Date);
        Same(server.GetComponent<BmobUnity>(), ServerManager.bmobUnity);
    }

    [Fact]
    public void JumpToInfinityBattleOpensItAtHome()
    {
        Fresh(6);
        // The jump goes through the Loading scene first; Home is added afterwards to stand in for
        // the loaded scene.
        Menu().JumpInfinityBattle();
        RunFrames(1);
        Equal("Loading", Application.loadedLevelName);
        bool opened = false;
        // Records the flag passed to _infinityBattle when Home starts.
        MenuManager.InfinityBattleHandler h = o => opened = o;
        MenuManager._infinityBattle += h;
        UIController ui = Cameras();
        Scene.Add<Home>("Home");
        RunFrames(1);
        MenuManager._infinityBattle -= h;
        True(opened && ui.playerSelectCamera.activeSelf && ui.uiCamera.activeSelf && ui.tipCamera.activeSelf && !ui.levelCamera.activeSelf);
        // Home.target is back to Default once Home has acted on it.
        Equal(JumpHomeTarget.Default, Home.target);
    }

    [Fact]
    public void MenuButtonsSwitchCamerasMusicAndWaitForTheStep()
    {
        Fresh(2);
        // Cameras are created inactive so each button's effect shows in activeSelf.
        UIController ui = Cameras();
        Settings menu = Menu();
        GameObject guide = Guide();
        menu.TavernButton();
        // The tavern button creates an AudioManager playing the "PlayerSet" clip.
        AudioSource music = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        True(ui.playerSelectCamera.activeSelf && music.clip.name == "PlayerSet" && music.isPlaying);
        // At level 2, before the equip step is finished, the tower and level buttons leave their
        // cameras off.
        menu.towerPanelButton();
        menu.LevelButton();
        False(ui.towerCamera.activeSelf || ui.levelCamera.activeSelf);
        // Once the step is marked finished, the level button switches to the level camera, hides
        // player select and shrinks the guide mask to zero.
        HelpManager.HasFinishedEquip = 1;
        menu.LevelButton();
        True(ui.levelCamera.activeSelf && !ui.playerSelectCamera.activeSelf && guide.transform.localScale == Vector3.zero);
    }

    [Fact]
    public void PromptAsksAndCallsBackWithItsData()
    {
        Fresh(6);
        Cameras();
        // The cancel button is placed at x = 100; when the cancel button is hidden, the sure
        // button is expected at x = 50.
        PromptView view = Scene.Add<PromptView>("Prompt", p => { Fill(p); p.canelButton.transform.localPosition = new Vector3(100, 0, 0); });
        string answers = "";
        // The callback appends the ok flag and the data (7), so the order of answers is recorded.
        PromptView.promptTo("Title", "Sure?", "Yes", "No", (ok, data) => answers += ok + " " + data + ";", 7);
        True(view.group.activeSelf && view.canelButton.gameObject.activeSelf);
        view.canelClick();
        // A null cancel text gives a one-button prompt; this callback appends only the flag.
        PromptView.promptTo("Title", "Done", "Ok", null, (ok, data) => answers += ok + ";");
        True(!view.canelButton.gameObject.activeSelf && view.sureButton.transform.localPosition.x == 50);
        view.sureClick();
        False(view.group.activeSelf);
        // Cancel answered the first prompt with its data 7, and sure answered the second.
        Equal("False 7;True;", answers);
    }

    [Fact]
    public void FloorChangesBehindClosedGatesCountingOneStep()
    {
        Fresh(6);
        Manager.levelInfo.levelType = LevelInfos.LevelType.Infinity;
        // Step 3 before the change; one floor change must raise it to 4 in saved data and in the
        // step text.
        PlayerData.setCurInfinityBattleStep(3);
        // The left gate starts at world x = -10; the handler below captures its local position
        // when the floor changes.
        NextFloorGate gate = Scene.Add<NextFloorGate>("Gate", g => { Fill(g); g.gate_L.position = new Vector3(-10, 0, 0); });
        HelpTips help = Scene.Add<HelpTips>("Help", h => { h.InfinityHelp = Off("Help"); Fill(h); });
        int floor = 0;
        Vector3 gateAtChange = Vector3.one;
        // Records the new floor id and where the left gate was at that moment; (0, 0, 0) means the
        // floor changed while the gate was closed.
        Manager.Level.MoveNextFloor h = id => { floor = id; gateAtChange = gate.gate_L.localPosition; };
        Manager.Level.moveNextFloor += h;
        Manager.Level.OnShowNextFloorButton();
        // 1.5 s lets the next-floor button appear before the infinity group is shown and
        // InfinityNext is pressed.
        RunSeconds(1.5f);
        gate.ShowInfinityGroup();
        gate.InfinityNext();
        // 3 s covers closing the gates, changing the floor and reopening to x = -10.
        RunSeconds(3f);
        Manager.Level.moveNextFloor -= h;
        Equal((4, 4, "当前层数:4", -10f), (floor, PlayerData.getCurInfinityBattleStep(), gate.stepText.text, gate.gate_L.position.x));
        Equal(Vector3.zero, gateAtChange);
        // The help group for Infinity is shown through SmallTipsManager.
        SmallTipsManager.OnShowHelpGroup(HelpType.Infinity, true);
        True(help.InfinityHelp.activeSelf);
    }

    /// <summary>
    /// The HUD with every empty public field filled.
    /// </summary>
    static UiManager Hud() => Scene.Add<UiManager>("Hud", Fill);

    [Fact]
    public void HudAutoFightSpeedAndPauseFromLevelSix()
    {
        // Level 5 keeps pause locked until TargetLevel is raised to 6 below.
        Fresh(5);
        var auto = new List<bool>();
        Manager.Level.BoolEvent h = a => auto.Add(a);
        Manager.Level._autoFight += h;
        UiManager hud = Hud();
        // After one frame the HUD has already raised _autoFight once with false; the click then
        // raises true.
        RunFrames(1);
        hud.OnAutoFightClick();
        Manager.Level._autoFight -= h;
        Equal(new[] { false, true }, auto);
        True(PlayerData.getAutoFight() && hud.cancleAutoFightBtn.activeSelf && !hud.autoFightBtn.activeSelf);
        // The Select is lazy, so each click happens only when ToList below enumerates it, three
        // clicks in order. The speed cycles 2, 3, 2 and "defaulSpeed" is saved as 1, 2, 1.
        var speeds = Enumerable.Range(0, 3).Select(i => { hud.OnSpeedButtonClick(); return (Time.timeScale, TactilePlayerData.GetInt("defaulSpeed")); });
        Equal(new List<(float, int)> { (2, 1), (3, 2), (2, 1) }, speeds.ToList());
        hud.Pause();
        False(Time.timeScale == 0 || hud.pauseGroup.activeSelf);
        // The level is raised after the HUD exists, which shows that Pause checks it at call time.
        PlayerData.TargetLevel = 6;
        hud.Pause();
        True(Time.timeScale == 0 && hud.pauseGroup.activeSelf);
        hud.Continue();
        // Continue restores the last chosen speed, 2, rather than 1.
        Equal(2f, Time.timeScale);
    }

    [Fact]
    public void HudExpCountUpLetsFramesRunUntilItsTweenEnds()
    {
        Fresh(6);
        UiManager hud = Hud();
        RunFrames(1);
        // AddExp is a private coroutine, so it is fetched by reflection and started on the HUD
        // with an amount of 5.
        var addExp = typeof(UiManager).GetMethod("AddExp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        hud.StartCoroutine((System.Collections.IEnumerator)addExp.Invoke(hud, new object[] { 5 }));
        True(Holoville.HOTween.HOTween.IsTweening(hud));
        // The HOTween count-up on the HUD ends within about a second.
        RunSeconds(1.1f);
        False(Holoville.HOTween.HOTween.IsTweening(hud));
    }

    [Fact]
    public void SkillBarGlowBurstRestartsWhenRetriggered()
    {
        Fresh(6);
        SpSlider bar = Scene.Add<SpSlider>("Bar", Fill);
        // Filling the bar starts the glow burst; 0.3 s later it is re-triggered by dropping to 0
        // and filling again.
        bar.SetValue(1);
        RunSeconds(0.3f);
        bar.SetValue(0);
        bar.SetValue(1);
        RunFrames(1);
        // One frame after the re-trigger the glow is scaled past 3, which means the burst started
        // over.
        True(bar.glowEffect.transform.localScale.x > 3f);
        RunSeconds(0.5f);
        // After 0.5 s the glow is still shown and has settled at scale one.
        True(bar.glowEffect.activeSelf && bar.glowEffect.transform.localScale == Vector3.one);
    }

    static VictroyGroup Victory() => Scene.Add<VictroyGroup>("Victory", v =>
    {
        // The four panels are set inactive before Fill so Fill leaves them alone and their
        // activation can be checked.
        v.victoryGround = Off("Won").transform; v.failGround = Off("Fail").transform; v.chestText2 = Off("C2"); v.chestText3 = Off("C3");
        Fill(v);
        // The buttons start at y = -300, so the fail path's move to (0, 0, 0) is visible.
        v.buttons.localPosition = new Vector3(0, -300, 0);
        // Three chest boxes, each a child of the victory group.
        v.boxes = Enumerable.Range(0, 3).Select(i => { GameObject b = G("Box" + i); b.transform.SetParent(v.transform); return b.AddComponent<BoxAni>(); }).ToList();
    });

    [Fact]
    public void VictoryRunsOnceFromStartShowsChestsAndGameOverTheFailPanel()
    {
        Fresh(6);
        Play(1);
        VictroyGroup v = Victory();
        int exps = 0;
        // Counts only victory events of the exp type.
        Manager.Level.Victroy h = t => exps += t == victroyType.exp ? 1 : 0;
        Manager.Level._victroy += h;
        Manager.Level.OnVictroy(victroyType.start);
        // Eight seconds covers the whole victory sequence that starts from the start event.
        RunSeconds(8f);
        Manager.Level._victroy -= h;
        // The sequence raised exp once, advanced the Kill_Pass mission by one and left time
        // running at 1.
        Equal((1, 1, 1f), (exps, PlayerData.getMissionProgressByType(TaskType.Kill_Pass), Time.timeScale));
        True(v.victoryGround.gameObject.activeSelf && v.rewardGround.gameObject.activeSelf && !v.pauseButton.activeSelf);
        All(v.boxes, b => Equal(Vector3.one, b.transform.localScale));
        // Game over brings in the fail panel and moves the buttons to (0, 0, 0).
        Manager.Level.OnGameOver();
        RunSeconds(1.2f);
        True(v.failGround.gameObject.activeSelf && v.buttons.localPosition == Vector3.zero);
    }

    [Fact]
    public void ChestsCostNothingThenTwentyThenThirtyDiamonds()
    {
        Fresh(6);
        // 25 diamonds: the first chest is free, the second costs 20 (5 left), and the third costs
        // 30, which is more than 5, so it stays shut.
        TactilePlayerData.SetInt("MyDiamonds", 25);
        Play(1);
        Manager.difficultyLevel = 3;
        VictroyGroup v = Victory();
        // The reward pop needs an Image and a child Text, which is expected to read "+1".
        ChestRewardAnimation pop = Scene.Add<ChestRewardAnimation>("Pop", p => { p.gameObject.AddComponent<Image>(); Ui<Text>("N").transform.SetParent(p.transform); });
        v.boxes.ForEach(b => b.rewardAnimation = pop);
        v.boxes[0].OpenBox();
        RunFrames(1);
        // The first box takes no diamonds and switches the chest text from the first to the
        // second.
        True(PlayerData.MyDiamonds == 25 && v.chestText2.activeSelf && !v.chestText1.activeSelf);
        // Opening the first box adds exactly one backpack item.
        Single(DataRead.getInstance().getBackpackManager().getAllBackInfoList());
        Contains(Object.FindObjectsOfType<ChestRewardAnimation>(), p => p.GetComponentInChildren<Text>().text == "+1");
        v.boxes[1].OpenBox();
        Equal((5, 30), (PlayerData.MyDiamonds, v.getOpenBoxCost()));
        v.boxes[2].OpenBox();
        // The third open is refused: 5 diamonds remain, the box stays closed and the count of
        // opened boxes stays at 2.
        Equal((5, false, 2), (PlayerData.MyDiamonds, v.boxes[2].getIsOpen(), v.getOpenBoxCount()));
    }

    [Fact]
    public void CoinFliesToTheCounterAndIsCreditedOnce()
    {
        Fresh(6);
        // The counter target the coin flies to.
        G("CoinPosition").transform.position = new Vector3(5, 5, 0);
        int before = PlayerData.MyCoins;
        Coins coin = Scene.Add<Coins>("Coin", c => { c.count = 7; Fill(c); });
        // Twelve seconds covers the flight. The coin is credited once to both PlayerData and
        // Manager.coins and then deactivated.
        RunSeconds(12f);
        Equal((before + 7, 7), (PlayerData.MyCoins, Manager.coins));
        False(coin.gameObject.activeSelf);
    }

    [Fact]
    public void DifficultyLocksByTeamLevelAndRefreshesMapChest()
    {
        Fresh(6);
        // Team level 25 unlocks the first hard tier and not the second.
        TeamLevelManager.teamLevel = 25;
        // Level 1 is marked cleared at difficulty 0 so that the last-level chest has a state to
        // show.
        DataRead.getInstance().getPassDataManager().setClear(1, 0);
        LevelButton last = Level(1);
        ChestRewardButton chest = Scene.Add<ChestRewardButton>("Chest", c => { c.gameObject.AddComponent<Button>().gameObject.AddComponent<Image>(); c.lastLevel = last; Fill(c); });
        DifficultySelector sel = Scene.Add<DifficultySelector>("Difficulty", Fill);
        RunFrames(1);
        Button chestButton = chest.GetComponent<Button>();
        Menu().DifficultyButton();
        // In order: the selector is open, hard 1 is enabled with no tip, and hard 2 is disabled
        // with its lock and tip shown.
        Equal((true, true, false, false, true, true), (sel.group.activeSelf, sel.hardButton1.enabled, sel.tip1.activeSelf, sel.hardButton2.enabled, sel.lock2.activeSelf, sel.tip2.activeSelf));
        sel.Hard1Button();
        RunFrames(2);
        Equal((1, "Normal", false), (Manager.difficultyLevel, sel.difficultyIcon.sprite.name, sel.group.activeSelf));
        // With a hard difficulty chosen, the map chest dims to alpha 0.75 and its button is
        // disabled.
        Equal((0.75f, false), (chest.GetComponent<Image>().color.a, chestButton.enabled));
        sel.NormalButton();
        RunFrames(2);
        // Back on normal, the chest, its line and its button are restored.
        Equal((1f, 1f, true), (chest.GetComponent<Image>().color.a, chest.line.color.a, chestButton.enabled));
        chest.ButtonClick();
        // Claiming the chest saves "Chest0" as 1 and disables the button again.
        Equal((1, false), (TactilePlayerData.GetInt("Chest0"), chestButton.enabled));
    }

    [Fact]
    public void TutorialStepsAreRefusedBeforeTheirLevel()
    {
        // At level 1 every gated element must stay hidden or locked.
        Fresh(1);
        Guide();
        TipTargetManager ui = Tips("UICamera", 0, "shop", "pet", "sign", "gift");
        RunFrames(1);
        EquipTip equipTip = Scene.Add<EquipTip>("EquipTip", Fill);
        ButtonLock buttonLock = Scene.Add<ButtonLock>("Lock", l =>
        {
            // The lock targets level 6; with its feature object, no texts and one icon image
            // carrying the button.
            l.targetID = 6; l.objects = new[] { G("Feature") }; l.texts = new Text[0]; l.images = new[] { Ui<Image>("Icon") };
            l.button = l.images[0].gameObject.AddComponent<Button>();
        });
        RunFrames(1);
        False(equipTip.gameObject.activeSelf);
        All(ui.targets, t => False(t.target.activeSelf));
        False(buttonLock.button.enabled || buttonLock.objects[0].activeSelf);
        // The locked button is disabled, its feature hidden and its icon greyed, while the lock
        // object itself stays active.
        True(buttonLock.images[0].color == Color.gray && buttonLock.gameObject.activeSelf);
    }

    [Fact]
    public void LevelTwoTipPointsAtInfoThenBackThenMap()
    {
        Fresh(2);
        GameObject mask = Guide();
        Tips("UICamera", 0, "playerInfo", "toMap");
        TipTargetManager info = Tips("PlayerInfoCamera", 50, "backButton");
        GameObject hand = Hand();
        EquipTip tip = Scene.Add<EquipTip>("EquipTip", t => { t.hand1 = hand; Fill(t); });
        RunSeconds(0.2f);
        True(tip.group.activeSelf && hand.activeSelf && mask.transform.localScale == Vector3.one);
        // The texture offset on the mask material frames the first target.
        Equal(new Vector2(-0.25f, 0.3f), mask.GetComponent<Image>().material.GetTextureOffset("_Mask"));
        At(hand, 110);
        // Finishing the equip step moves the hand to the info camera's back button at 260.
        HelpManager.HasFinishedEquip = 1;
        HelpManager.OnFinishedEquipTip();
        True(info.targets[0].target.activeSelf);
        At(hand, 260);
        // Leaving player set brings the hand back to x = 120 after 0.3 s.
        MenuManager.OnPlayerSet(false);
        RunSeconds(0.3f);
        True(hand.activeSelf);
        At(hand, 120);
    }

    [Fact]
    public void LevelThreeTipWalksSkillUpgradeBackAndSaves()
    {
        Fresh(3);
        Guide();
        Tips("UICamera", 0, "playerInfo", "toMap");
        TipTargetManager info = Tips("PlayerInfoCamera", 50, "backButton", "skillButton", "upButton");
        GameObject hand = Hand();
        Scene.Add<SkillStoneTip>("SkillTip", t => { t.tipHand1 = hand; Fill(t); });
        RunSeconds(0.2f);
        At(hand, 110);
        // Entering player set moves the hand from 110 to 120, with the back-button target hidden.
        MenuManager.OnPlayerSet(true);
        RunSeconds(0.2f);
        False(info.targets[0].target.activeSelf);
        At(hand, 120);
        // The skill button moves the hand to 130; the upgrade click finishes the tip, shows the
        // back button again and moves the hand to 260.
        HelpManager.OnPlayerSkillButtonClick();
        At(hand, 130);
        HelpManager.OnPlayerSkillUpgradeClick();
        True(HelpManager.HasFinishedSkillStoneTip() && info.targets[0].target.activeSelf);
        At(hand, 260);
    }

    static SettingGroup SettingsPanel() => Scene.Add<SettingGroup>("Settings", s =>
    {
        // The panel's own AudioSource and the HeadBg image are set before Fill, which leaves set
        // fields as they are.
        s.gameObject.AddComponent<AudioSource>();
        s.headBg = Ui<Image>("HeadBg").gameObject;
        Fill(s);
    });

    [Fact]
    public void SettingsShowPlayerSetVolumesAndRestart()
    {
        Fresh(6);
        PlayerData.setPlayerName("Ann");
        TactilePlayerData.SetInt("TeamLevel", 7);
        AudioManager.musicVolume = 0.5f;
        SettingGroup panel = SettingsPanel();
        RunFrames(1);
        // Before the menu opens it, the hidden panel already shows the saved name, the team level
        // as text and the music volume on its slider.
        Equal((false, "Ann", "7", 0.5f), (panel.group.activeSelf, panel.inputShow.text, panel.levelText.text, panel.musicSlider.value));
        Menu().SettingBUtton();
        True(panel.group.activeSelf);
        panel.musicSlider.value = 0.2f;
        panel.MusicSlider();
        panel.sfxSlider.value = 0.3f;
        panel.SfxSlider();
        // The music volume goes to AudioManager's AudioSource as well as to the static; the sfx
        // volume is stored as audioVolume.
        Equal((0.2f, 0.3f, 0.2f), (AudioManager.musicVolume, AudioManager.audioVolume, GameObject.Find("AudioManager").GetComponent<AudioSource>().volume));
        panel.RestartButton();
        RunFrames(1);
        // Restart goes through the Loading scene with "Level" as its target.
        Equal(("Loading", "Level"), (Application.loadedLevelName, LoadingManager.levelName));
    }

    [Fact]
    public void ChosenPortraitIsSavedAndReloaded()
    {
        Fresh(6);
        SettingGroup panel = SettingsPanel();
        CombatGroup combat = Scene.Add<CombatGroup>("Combat", Fill);
        RunFrames(1);
        panel.openChangeHeadPanel();
        // The warrior portrait is highlighted by default.
        True(panel.warriroLight.activeSelf && !panel.archerLight.activeSelf);
        panel.setArcherHead();
        panel.submitNewHead();
        // The saved head is "archer", and the CombatGroup icon switches to the archer sprite.
        Equal(("archer", "main_ui_head_archer"), (PlayerData.getPlayerHead(), combat.headIcon.sprite.name));
        False(panel.changeHead.activeSelf);
    }

    [Fact]
    public void ReviewOkSavesTheFlagAndOpensTheStore()
    {
        Fresh(6);
        // Cleared first, so the check sees only the URL that OkButton opens.
        Application.lastOpenedURL = null;
        ReviewGroup review = Scene.Add<ReviewGroup>("Review", Fill);
        review.gameObject.SetActive(true);
        review.OkButton();
        Equal((1, false), (TactilePlayerData.GetInt("HasReviewButtonClikc"), review.group.activeSelf));
        Contains("id000000000", Application.lastOpenedURL);
    }
}
