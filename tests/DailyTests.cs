/*
 * Drives the daily sign-in panel, its pause reminder and the daily missions as xUnit facts, each
 * starting from Boot, which resets the scene, either directly or through Menu. Helpers build,
 * under fixed names, only the objects the game code and the assertions look up: the sign panel
 * with seven day slots, the mission row prefab and panel, the player info tabs and the menu camera
 * roots. The facts then call the game's button handlers, or invoke a Button's onClick directly,
 * and use Host.RunFrames so per-frame work can run. Results are read back through
 * TactilePlayerData keys, PlayerData getters and the activeSelf flags or texts of the children
 * built here.
 */
using System;
using System.Collections.Generic;
using cn.bmob.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The daily sign-in panel, its reminder and the daily missions, on the tables of
/// Resources/Data and server time from ServerManager's BmobUnity (this machine's clock).
/// </summary>
public class DailyTests
{
    /// <summary>
    /// Creates a named child under parent. The helpers and assertions below find children by these
    /// exact names (FindChild, Find), so a renamed object would no longer be found.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Same as Child, but returns the component added to the new object, so one line can build a
    /// labelled Text or Image and keep a reference to it.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// The same time one day back in the sortable "s" pattern, which DateTime.Parse reads back.
    /// Storing it as a last-claim or refresh date makes the game treat today as a new day.
    /// </summary>
    static string Yesterday()
    {
        return DateTime.Now.AddDays(-1).ToString("s");
    }

    /// <summary>The first scene's ServerManager with its BmobUnity, and tutorial level 6.</summary>
    static void Boot()
    {
        Scene.Reset();
        // The callback runs on the new ServerManager, so BmobUnity sits on the same GameObject
        // beside it.
        Scene.Add<ServerManager>("ServerManager", s => s.gameObject.AddComponent<BmobUnity>());
        PlayerData.TargetLevel = GuideLevel.Extra_Module;
    }

    // ---- sign-in ----

    /// <summary>The sign-in panel: closed "Group" holding the seven day slots, each with a hidden "getIcon".</summary>
    static DailyRewardGroup SignPanel()
    {
        // The claim fact finds this effect by name with GameObject.Find and checks isPlaying, so
        // it has to exist before any claim.
        Scene.Add<ParticleSystem>("DailyRewardEffect");
        return Scene.Add<DailyRewardGroup>("DailyRewardGroup", g =>
        {
            GameObject group = Child(g.gameObject, "Group");
            // Group starts hidden, so its activeSelf afterwards shows whether the panel opened
            // itself.
            group.SetActive(false);
            g.rewards = new List<Transform>();
            // Slot i is day i + 1. The rewards list keeps this order, and Marked indexes into it,
            // so Marked(g, 0) is the first day.
            for (int i = 0; i < 7; i++)
            {
                GameObject day = Child(group, "Day" + (i + 1));
                // A hidden getIcon means the day is not yet claimed. The claim paths are expected
                // to switch it on.
                Child(day, "getIcon").SetActive(false);
                g.rewards.Add(day.transform);
            }
            g.backGround = Child<Image>(g.gameObject, "BackGround");
            // The claim button is a child of Group, so it can be active on its own while Group is
            // hidden. The facts check both flags separately.
            g.rewardButton = Child(group, "RewardButton");
        });
    }

    /// <summary>
    /// Reads activeSelf, not activeInHierarchy, so a day counts as marked even while Group is
    /// closed.
    /// </summary>
    static bool Marked(DailyRewardGroup g, int i)
    {
        return g.rewards[i].FindChild("getIcon").gameObject.activeSelf;
    }

    /// <summary>
    /// DailyID 2 with yesterday as the last date means two days claimed and a new day pending. The
    /// expected marks (slots 0 and 1 on, slots 2 and 6 off) show DailyID counting the claimed days
    /// of the seven-day cycle.
    /// </summary>
    [Fact]
    public void SignPanelOpensItselfOnANewDayWithTheClaimedDaysMarked()
    {
        Boot();
        TactilePlayerData.SetInt("DailyID", 2);
        TactilePlayerData.SetString("DailyLastDate", Yesterday());

        DailyRewardGroup g = SignPanel();
        // No button is pressed: two frames give the panel time to open Group and offer the claim
        // on its own.
        Host.RunFrames(2);

        Assert.True(g.transform.FindChild("Group").gameObject.activeSelf);
        Assert.True(g.rewardButton.activeSelf);
        Assert.Equal(new[] { true, true, false, false }, new[] { Marked(g, 0), Marked(g, 1), Marked(g, 2), Marked(g, 6) });
    }

    [Fact]
    public void ClaimGrantsTheDaysSignRowOnceADay()
    {
        Boot();
        TactilePlayerData.SetInt("DailyID", 1); // day 2 of the sign table: 10 diamonds
        DailyRewardGroup g = SignPanel();
        Settings menu = Scene.Add<Settings>("UICamera");

        // Opening through the menu is expected to offer the claim, because DailyLastDate was never
        // set in this fact.
        menu.DailyRewardButton();
        Assert.True(g.rewardButton.activeSelf);
        g.RewardButton();

        // Only the day-2 row was paid, so the balance that started at zero after Boot reads
        // exactly 10.
        Assert.Equal(10, PlayerData.MyDiamonds);
        Assert.True(Marked(g, 1));
        // A claim advances DailyID by one (1 to 2) and stores today as DailyLastDate. The date
        // check compares dates only, so the time of day does not matter.
        Assert.Equal(2, TactilePlayerData.GetInt("DailyID"));
        Assert.Equal(DateTime.Now.Date, DateTime.Parse(TactilePlayerData.GetString("DailyLastDate")));
        Assert.True(DailyRewardManager.HasDailyRewardFinidhed());
        Assert.True(GameObject.Find("DailyRewardEffect").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(g.rewardButton.activeSelf);

        // Closed and opened again the same day: no second claim offered.
        g.CloseButton();
        menu.DailyRewardButton();
        Assert.False(g.rewardButton.activeSelf);
        Assert.True(g.transform.FindChild("Group").gameObject.activeSelf);
    }

    [Fact]
    public void ClaimOfTheLastDayWrapsTheIndexToTheFirst()
    {
        Boot();
        TactilePlayerData.SetInt("DailyID", 6); // day 7: equipment 1046
        DailyRewardGroup g = SignPanel();

        // Opens the panel the same way the game would on a new day. Slot 5 is already marked
        // because DailyID 6 counts six claimed days.
        DailyRewardManager.OnDailyReward(true);
        Assert.True(Marked(g, 5));
        // Claiming the seventh day wraps the index: 6 + 1 gives 0 over seven slots, while slot 6
        // still gets its mark and equipment 1046 is put in the backpack.
        g.RewardButton();

        Assert.Equal(0, TactilePlayerData.GetInt("DailyID"));
        Assert.True(Marked(g, 6));
        Assert.NotEmpty(DataRead.getInstance().getBackpackManager().getPropListById(ItemType.Equip, 1046));
    }

    [Fact]
    public void RewardTilePaysItsLabelCount()
    {
        Boot();
        DailyRewardGroup g = SignPanel();
        GameObject group = g.transform.FindChild("Group").gameObject;
        group.SetActive(true);
        GameObject tile = Child(group, "CoinTile");
        // The tile stays inactive while Label, getIcon and RewardSetting are added, then is shown,
        // so any start-up work of RewardSetting already finds its children.
        tile.SetActive(false);
        Child(tile, "getIcon").SetActive(false);
        // The payout is taken from this label: "x50" is expected to add 50 coins, with no table
        // row involved.
        Child<Text>(tile, "Label").text = "x50";
        RewardSetting setting = tile.AddComponent<RewardSetting>();
        tile.SetActive(true);

        setting.GetReward();

        Assert.Equal(50, PlayerData.MyCoins);
        Assert.True(tile.transform.FindChild("getIcon").gameObject.activeSelf);
    }

    [Fact]
    public void PauseSchedulesTheReminderUnlessClaimedAndResumeClearsIt()
    {
        Boot();
        Scene.Add<Notification>("Notification");

        Host.ApplicationPause(true);
        // Pausing without today's claim schedules exactly one reminder with these three values,
        // and resuming removes it again.
        Assert.Equal(new[] { ("Get Your Daily Reward", 12, true) }, NotificationManager.scheduled);
        Host.ApplicationPause(false);
        Assert.Empty(NotificationManager.scheduled);

        // Once today's reward is marked claimed, a pause schedules nothing.
        DailyRewardManager.SetDailyReward(); // today's reward claimed
        Host.ApplicationPause(true);
        Assert.Empty(NotificationManager.scheduled);
    }

    [Fact]
    public void ANewDayOffersTheClaimAndTheReminderAgain()
    {
        Boot();
        DailyRewardGroup g = SignPanel();
        Scene.Add<Notification>("Notification");
        DailyRewardManager.OnDailyReward(true);
        // The claim sets DailyLastDate to today, so the following pause must schedule no reminder.
        g.RewardButton();
        Host.ApplicationPause(true);
        Assert.Empty(NotificationManager.scheduled);
        Host.ApplicationPause(false);

        // Moving the last date back a day makes the next OnDailyReward offer the claim again, and
        // the next pause schedule one reminder again.
        TactilePlayerData.SetString("DailyLastDate", Yesterday());
        DailyRewardManager.OnDailyReward(true);
        Assert.True(g.rewardButton.activeSelf);
        Host.ApplicationPause(true);
        Assert.Single(NotificationManager.scheduled);
    }

    // ---- missions ----

    static GameObject Button(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Button>();
        return go;
    }

    /// <summary>
    /// The menu the mission panel opens over: UIController with its camera roots, the mission panel
    /// prefab (MissionManager and Settings on its root, the row prefab in its inspector), the
    /// mission button's red dot, UIButtonManager, and the player info root with MyPlayerSettings.
    /// </summary>
    static Settings Menu()
    {
        Boot();
        // The row prefab stays inactive. Every row in the opened panel is expected to be active,
        // so the panel has to show each copy it makes.
        GameObject row = new GameObject("MissionRow");
        row.SetActive(false);
        MissionInfo info = row.AddComponent<MissionInfo>();
        info.name = Child<Text>(row, "Name");
        info.desc = Child<Text>(row, "Desc");
        info.progress = Child<Text>(row, "Progress");
        info.awardNumber1 = Child<Text>(row, "AwardNumber1");
        info.awardNumber2 = Child<Text>(row, "AwardNumber2");
        info.icon = Child<Image>(row, "Icon");
        info.awardIcon1 = Child<Image>(row, "AwardIcon1");
        info.awardIcon2 = Child<Image>(row, "AwardIcon2");
        info.gotoBtn = Button(row, "Goto");
        info.receiveBtn = Button(row, "Receive");
        info.hasReceiveBtn = Button(row, "HasReceive");

        // The panel prefab is inactive and never placed itself. OpenPanel finds its opened copy by
        // the clone name "MissionCamera(Clone)".
        GameObject panel = new GameObject("MissionCamera");
        panel.SetActive(false);
        MissionManager manager = panel.AddComponent<MissionManager>();
        panel.AddComponent<Settings>();
        manager.missionGo = row;
        // Content needs a RectTransform, since the rows are laid under it. Rows reads them back in
        // child order.
        manager.content = new GameObject("Content", typeof(RectTransform)).transform;
        manager.content.SetParent(panel.transform);

        GameObject playerInfo = new GameObject("PlayerInfoCamera");
        playerInfo.SetActive(false);
        MyPlayerSettings tabs = playerInfo.AddComponent<MyPlayerSettings>();
        tabs.characterInfo = Child(playerInfo, "CharacterInfo");
        tabs.characterSkill = Child(playerInfo, "CharacterSkill");
        tabs.characterEquip = Child(playerInfo, "CharacterEquip");
        tabs.invertorySelect = Child(playerInfo, "InvertorySelect");
        tabs.skillsSelect = Child(playerInfo, "SkillsSelect");
        tabs.characterSelect = Child(playerInfo, "CharacterSelect");
        // One tab button is enough for MyPlayerSettings to switch tabs when a mission's goto opens
        // the skill view.
        tabs.buttons = new[] { Child(playerInfo, "Button").transform };

        // The mission button's Tips child is the red dot. The progress and claim facts read its
        // activeSelf.
        Scene.Add<MissionTips>("MissionButton", t => t.tips = Child(t.gameObject, "Tips"));
        Scene.Add<UIButtonManager>("UIButtonManager");
        Settings menu = Scene.Add<Settings>("UICamera");
        Scene.Add<UIController>("UIController", u =>
        {
            u.missionCameraPrefab = panel;
            u.uiCamera = menu.gameObject;
            u.playerSelectCamera = new GameObject("PlayerSelectCamera");
            u.playerInfoCamera = playerInfo;
            u.levelCamera = new GameObject("LevelCamera");
            u.towerCamera = new GameObject("TowerCamera");
            // The level and tower roots start hidden. The last goto check expects TowerCamera to
            // be findable afterwards.
            u.levelCamera.SetActive(false);
            u.towerCamera.SetActive(false);
        });
        return menu;
    }

    static GameObject OpenPanel(Settings menu)
    {
        // One frame after the menu handler lets the panel copy come up and fill its rows before it
        // is looked up.
        menu.MissionButton();
        Host.RunFrames(1);
        return GameObject.Find("MissionCamera(Clone)");
    }

    /// <summary>
    /// Rows come back in child order, which is the display order. The ordering fact relies on this
    /// for its first and last rows.
    /// </summary>
    static List<MissionInfo> Rows(GameObject panel)
    {
        List<MissionInfo> rows = new List<MissionInfo>();
        Transform content = panel.transform.Find("Content");
        for (int i = 0; i < content.childCount; i++)
        {
            rows.Add(content.GetChild(i).GetComponent<MissionInfo>());
        }
        return rows;
    }

    /// <summary>
    /// The first row with this task type, or null if none matches.
    /// </summary>
    static MissionInfo Row(GameObject panel, TaskType type)
    {
        return Rows(panel).Find(r => r.type == type);
    }

    /// <summary>
    /// Invokes the listeners directly; no pointer event or raycast is involved, so interactable and
    /// visibility are not checked.
    /// </summary>
    static void Click(GameObject button)
    {
        button.GetComponent<Button>().onClick.Invoke();
    }

    static void ClosePanel(GameObject panel)
    {
        // The frame after close lets the panel go away, so the next OpenPanel finds only a fresh
        // clone.
        panel.GetComponent<MissionManager>().close();
        Host.RunFrames(1);
    }

    [Fact]
    public void MissionPanelShowsARowPerTaskTypeResetForTheDay()
    {
        Settings menu = Menu();
        TactilePlayerData.SetInt("mission_Cost_Gold", 3);
        // Stale values stored for Cost_Gold. Opening the panel for the first time must replace
        // them with status 2 and progress 0.
        TactilePlayerData.SetInt("mission_progress_Cost_Gold", 9);

        GameObject panel = OpenPanel(menu);

        List<MissionInfo> rows = Rows(panel);
        // Eleven rows are expected, each showing Goto and hiding Receive right after the day's
        // reset.
        Assert.Equal(11, rows.Count);
        Assert.All(rows, r => Assert.True(r.gameObject.activeSelf && r.gotoBtn.activeSelf && !r.receiveBtn.activeSelf));
        MissionInfo gold = Row(panel, TaskType.Cost_Gold);
        Assert.Equal(new[] { "花费金币", "今日花费金币", "0/1000", "X100", "X5" },
            new[] { gold.name.text, gold.desc.text, gold.progress.text, gold.awardNumber1.text, gold.awardNumber2.text });
        Assert.NotNull(gold.icon.sprite);
        Assert.Equal(2, PlayerData.getMissionStatusByType(TaskType.Cost_Gold));
        Assert.Equal(0, PlayerData.getMissionProgressByType(TaskType.Cost_Gold));
    }

    [Fact]
    public void MissionsKeepTheirStateTheSameDayAndResetOnANewDay()
    {
        Settings menu = Menu();
        // The first open and close does the day's reset, so the statuses set next are not wiped by
        // a later open on the same day.
        ClosePanel(OpenPanel(menu));
        PlayerData.setMissionStatusByType(TaskType.Kill_Pass, TaskStatus.HasReceive);
        PlayerData.setMissionStatusByType(TaskType.Kill_Boss, TaskStatus.CanReceive);
        PlayerData.setMissionProgressByType(TaskType.Cost_Gold, 500);

        GameObject panel = OpenPanel(menu);
        List<MissionInfo> rows = Rows(panel);
        // Reopened on the same day, the claimable mission sorts first and the received one last
        // (row 10 of 11), and progress 500 is kept.
        Assert.Equal(TaskType.Kill_Boss, rows[0].type);
        Assert.True(rows[0].receiveBtn.activeSelf);
        Assert.Equal(TaskType.Kill_Pass, rows[10].type);
        Assert.True(rows[10].hasReceiveBtn.activeSelf);
        Assert.Equal("500/1000", Row(panel, TaskType.Cost_Gold).progress.text);

        ClosePanel(panel);
        // A refresh time of yesterday makes the next open reset every row to status 2 and clear
        // progress.
        TactilePlayerData.SetString("MissionRefreshTime", Yesterday());
        panel = OpenPanel(menu);
        Assert.All(Rows(panel), r => Assert.Equal(2, r.status));
        Assert.Equal(2, PlayerData.getMissionStatusByType(TaskType.Kill_Pass));
        Assert.Equal(0, PlayerData.getMissionProgressByType(TaskType.Cost_Gold));
    }

    [Fact]
    public void ProgressCountsUntilTheTargetMakesTheMissionClaimable()
    {
        Boot();
        GameObject tips = Scene.Add<MissionTips>("MissionButton", t => t.tips = Child(t.gameObject, "Tips")).tips;

        // Progress 2 stays below Kill_Pass's target, so the status remains 2 and the red dot stays
        // off.
        MissionManager.addMissionProgress(TaskType.Kill_Pass, 2);
        Assert.Equal(2, PlayerData.getMissionProgressByType(TaskType.Kill_Pass));
        Assert.Equal(2, PlayerData.getMissionStatusByType(TaskType.Kill_Pass));
        Assert.False(tips.activeSelf);

        // One more call without an amount reaches the target: the status turns to 1 and the red
        // dot turns on.
        MissionManager.addMissionProgress(TaskType.Kill_Pass);
        Assert.Equal(1, PlayerData.getMissionStatusByType(TaskType.Kill_Pass));
        Assert.True(tips.activeSelf);
    }

    [Fact]
    public void ProgressPastTheTargetIsClaimableAndThenNoLongerCounted()
    {
        Boot();
        // 5 against a target of 2 makes the mission claimable at once. The next call leaves
        // progress at 5, so a claimable mission counts no further.
        MissionManager.addMissionProgress(TaskType.Use_Potions, 5); // target 2
        Assert.Equal(1, PlayerData.getMissionStatusByType(TaskType.Use_Potions));

        MissionManager.addMissionProgress(TaskType.Use_Potions, 1);
        Assert.Equal(5, PlayerData.getMissionProgressByType(TaskType.Use_Potions));
    }

    [Fact]
    public void ClaimGrantsBothAwardsOfAClaimableMission()
    {
        Settings menu = Menu();
        ClosePanel(OpenPanel(menu)); // the day's reset
        // A single call reaches Kill_Boss's target of 1, making it claimable before the panel
        // opens.
        MissionManager.addMissionProgress(TaskType.Kill_Boss); // target 1
        GameObject panel = OpenPanel(menu);
        MissionInfo boss = Row(panel, TaskType.Kill_Boss);

        // Both awards are paid from Kill_Boss's table row, which gives 700 coins and 5 diamonds.
        // Status 3 marks the mission received: HasReceive shows, Receive hides and the red dot
        // goes off.
        Click(boss.receiveBtn);

        Assert.Equal(700, PlayerData.MyCoins);
        Assert.Equal(5, PlayerData.MyDiamonds);
        Assert.Equal(3, PlayerData.getMissionStatusByType(TaskType.Kill_Boss));
        Assert.True(boss.hasReceiveBtn.activeSelf);
        Assert.False(boss.receiveBtn.activeSelf);
        Assert.False(GameObject.Find("MissionButton").transform.Find("Tips").gameObject.activeSelf);
    }

    [Fact]
    public void AClaimOfAMissionNotClaimablePaysNothing()
    {
        Settings menu = Menu();
        ClosePanel(OpenPanel(menu)); // the day's reset
        MissionManager.addMissionProgress(TaskType.Kill_Boss);
        GameObject panel = OpenPanel(menu);
        MissionInfo boss = Row(panel, TaskType.Kill_Boss);
        Click(boss.receiveBtn);

        // A second click on a received row, and a click on a row still in progress, must leave the
        // totals at the first claim's 700 and 5.
        Click(boss.receiveBtn); // already received
        Click(Row(panel, TaskType.Cost_Gold).receiveBtn); // in progress

        Assert.Equal(700, PlayerData.MyCoins);
        Assert.Equal(5, PlayerData.MyDiamonds);
        Assert.Equal(2, PlayerData.getMissionStatusByType(TaskType.Cost_Gold));
    }

    [Fact]
    public void GotoClosesThePanelAndOpensTheMissionsScreen()
    {
        Settings menu = Menu();
        GameObject panel = OpenPanel(menu);

        // Goto closes the panel on this frame, hides the menu and opens the player info with the
        // skill tab rather than the equipment tab.
        Click(Row(panel, TaskType.Skill_Up).gotoBtn);
        Host.RunFrames(1);

        Assert.Null(GameObject.Find("MissionCamera(Clone)"));
        Assert.False(menu.gameObject.activeSelf);
        GameObject playerInfo = GameObject.Find("PlayerInfoCamera");
        Assert.True(playerInfo.transform.Find("CharacterSkill").gameObject.activeSelf);
        Assert.False(playerInfo.transform.Find("CharacterEquip").gameObject.activeSelf);

        // A fresh panel is opened for the second goto. For the exploration task it has to close
        // the panel and bring up TowerCamera.
        Click(Row(OpenPanel(menu), TaskType.Finish_Tanxian).gotoBtn);
        Host.RunFrames(1);
        Assert.Null(GameObject.Find("MissionCamera(Clone)"));
        Assert.NotNull(GameObject.Find("TowerCamera"));
    }
}
