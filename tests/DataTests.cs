/*
 * Exercises the save store, the data tables, coin and diamond balances, energy, server time with
 * daily counters, and the login, upload, rename and rank calls. Each fact calls Reset, adds only
 * the components the code under test looks up, and advances host time with Host.RunFrames or
 * Host.RunSeconds. HTTP replies arrive on worker threads, so RunUntil and Settle pump frames with
 * short sleeps until the replies are handled. Results are read through TactilePlayerData,
 * PlayerData, the data managers, and the texts and active flags of the objects built here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using cn.bmob.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Save store, tables, server time and counters, and the server calls, on the server stand-in
/// on 127.0.0.1.
/// </summary>
public class DataTests
{
    static void Reset()
    {
        Scene.Reset();
        // Clears the scene name left by an earlier fact, so the checks for "Home" and "Start" only
        // see a change made in this fact.
        LoadingManager.levelName = null;
    }

    /// <summary>Runs frames (the replies come on other threads) until done, or fails after 5 s.</summary>
    static void RunUntil(Func<bool> done)
    {
        // Polls until done or 5000 ms pass, with a frame and a 2 ms sleep each turn. The final
        // Assert turns a timeout into a test failure.
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 5000)
        {
            Host.RunFrames(1);
            Thread.Sleep(2);
        }
        Assert.True(done());
    }

    /// <summary>Lets the requests already sent come back.</summary>
    static void Settle()
    {
        // Spends 300 ms with no condition at all. It serves where nothing visible marks the end of
        // a request, as with uploads and power reports.
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < 300)
        {
            Host.RunFrames(1);
            Thread.Sleep(5);
        }
    }

    /// <summary>HttpData on the ServerManager object, kept across scene loads as the game keeps it.</summary>
    static void StartServerManager()
    {
        // HttpData, BmobUnity and ServerManager share one object. The frame lets them start before
        // HttpData.instance is used.
        Scene.Add<HttpData>("ServerManager", h => { h.gameObject.AddComponent<BmobUnity>(); h.gameObject.AddComponent<ServerManager>(); });
        Host.RunFrames(1);
    }

    /// <summary>Logged in as a new player.</summary>
    static void LogIn()
    {
        StartServerManager();
        bool done = false;
        // An empty uid logs in as a new player. The flag is set only by the success callback.
        HttpData.instance.login("", () => done = true);
        RunUntil(() => done);
    }

    /// <summary>NetLoadingView under its canvas, everything hidden, with the UIController it asks.</summary>
    static NetLoadingView NetView()
    {
        Scene.Add<UIController>("UI", u => u.smallTipCamera = new GameObject("SmallTipCamera"));
        GameObject canvas = new GameObject("Canvas");
        // The canvas group on the parent is what the failed-request fact checks for
        // blocksRaycasts.
        canvas.AddComponent<CanvasGroup>();
        return Scene.Add<NetLoadingView>("NetLoading", v =>
        {
            v.transform.parent = canvas.transform;
            foreach (string n in new[] { "viewGroup", "loading", "notNetDialog" })
            {
                GameObject go = new GameObject(n);
                go.SetActive(false);
                // Sets the view's public fields by name through reflection. Each starts hidden, so
                // showing any of them is the view's own doing.
                typeof(NetLoadingView).GetField(n).SetValue(v, go);
            }
        });
    }

    static void ServerTime()
    {
        // Without this object networkCheck takes its fail path. The daily-counter fact calls it
        // only after checking that case.
        Scene.Add<ServerManager>("ServerManager", s => s.gameObject.AddComponent<BmobUnity>());
    }

    // Every table reads into its manager, rows name each other, sprites come from equip and
    // monster rows or Images/<key>.
    [Fact]
    public void TablesLoadAndNameEachOther()
    {
        Reset();
        DataRead data = DataRead.getInstance();
        EquipDataManager equips = data.getEquipDataManager();
        // Every equipment type must have at least one entry, so an empty group in the tables fails
        // here.
        foreach (EquipType t in Enum.GetValues(typeof(EquipType))) Assert.NotEmpty(equips.getEquipTypeList(t));
        Equips shield = equips.getEquipDataById(1214).getEquips();
        Assert.Equal(EquipColorType.橙色, shield.colorType);
        Assert.Equal(new List<Characters> { Characters.Warrior }, shield.classType);
        // Each reward id of pass level 2 must name an existing equipment row, so the two tables
        // are checked against each other.
        foreach (string id in data.getPassDataManager().getPassDataByLevelID(2).reward) Assert.NotNull(equips.getEquipDataById(int.Parse(id)));
        Assert.Equal(3, data.getPassDataManager().getPassDataByLevelID(5).floorEnemys[1].enemys[0]);
        foreach (TaskType t in Enum.GetValues(typeof(TaskType)))
            if (t != TaskType.None) Assert.NotNull(data.getTaskDataManager().getSingleTaskDataByType(t));
        PetUpDataManager petUp = data.getPetUpDataManager();
        for (int lv = 1; lv <= petUp.getPetUpMaxLevel(); lv++) Assert.NotNull(petUp.getPetUpData(lv));
        foreach (Characters c in new[] { Characters.Warrior, Characters.Archer, Characters.Mage, Characters.Assassin })
            foreach (SkillType s in Enum.GetValues(typeof(SkillType)))
                Assert.Equal(5, data.getSkillInfoDataManager().getSkillInfoData(c, s, 9).level);
        Assert.Equal(ItemType.Equip, data.getGiftDataManager().getGiftList(1)[1].itemType);
        Assert.Equal(30, data.getPayPackageDataManager().getPayPackageList((int)GiftId.TotalRecharge, 2)[0].payNum);
        Assert.NotNull(data.getSignDataManager().getSignDataByDayIndex(6));

        Image image = Scene.Add<Image>("Icon");
        // SetSprite with a model key must give the very Sprite instance of that equipment's icon
        // (Assert.Same), not an equal copy.
        image.SetSprite("iron_sword");
        Assert.Same(equips.getEquipDataByModel("iron_sword").getEquipIconSprite(), image.sprite);
        Assert.NotNull(data.getImageSprite("goblin"));
        Assert.NotNull(data.getImageSprite(ItemData.getUIImageName(ItemType.Equip, 1503, 15)));
        // An unknown key gives null rather than throwing.
        Assert.Null(data.getImageSprite("no_such_key"));
    }

    // Rule: a missing key gives its default; the store is kept on this machine between runs.
    [Fact]
    public void StoreGivesDefaultsAndIsKeptBetweenRuns()
    {
        Reset();
        Assert.Equal(7, TactilePlayerData.GetInt("nothing", 7));
        Assert.Equal("d", TactilePlayerData.GetString("nothing", "d"));
        Assert.True(TactilePlayerData.GetBool("nothing", true));
        TactilePlayerData.SetInt("coins", 12);
        TactilePlayerData.SetFloat("f", 1.5f);
        TactilePlayerData.SetBool("b", true);
        TactilePlayerData.SetString("gone", "x");
        TactilePlayerData.DeleteKey("gone");

        string path = Application.persistentDataPath;
        // Another persistentDataPath shows an empty store, and switching back finds the values
        // again, so the store lives in a file under that path.
        Application.persistentDataPath = path + "-other";
        Assert.False(TactilePlayerData.HasKey("coins"));
        Application.persistentDataPath = path;
        Assert.Equal(12, TactilePlayerData.GetInt("coins", 0));
        Assert.Equal(1.5f, TactilePlayerData.GetFloat("f"));
        Assert.True(TactilePlayerData.GetBool("b", false));
        Assert.False(TactilePlayerData.HasKey("gone"));
    }

    // Balances change by add - sub without a floor; labels refresh, icons pop, spending counts.
    [Fact]
    public void CoinsAndDiamondsChangeAndTheirLabelsFollow()
    {
        Reset();
        TactilePlayerData.SetInt("coins", 100);
        // The labels already show the stored 100 right after start.
        CountSwitch labels = Scene.Add<CountSwitch>("Counts", c => { c.coin = new GameObject("c").AddComponent<Text>(); c.diamond = new GameObject("d").AddComponent<Text>(); });
        PurchaseTipScale keys = Scene.Add<PurchaseTipScale>("KeysIcon", p => p._type = PurchaseType.Keys);
        Assert.Equal("100", labels.coin.text);

        // SaveCoins adds the first amount and subtracts the second: 100 + 50 - 80 = 70. For
        // diamonds, 0 + 0 - 10 = -10, with no floor at zero.
        PlayerData.SaveCoins(50, 80, GoldCost.UNKNOWN, null);
        PlayerData.SaveDiamonds(0, 10, DiamondCost.UNKNOWN, null);
        Assert.Equal(70, PlayerData.MyCoins);
        Assert.Equal(-10, PlayerData.MyDiamonds);
        // The 80 coins spent also count as Cost_Gold mission progress.
        Assert.Equal(80, PlayerData.getMissionProgressByType(TaskType.Cost_Gold));
        // The keys icon is enlarged to 1.5 at once and back to 1 after 2.1 s. In that same wait
        // the labels switch to 70 and -10.
        Assert.Equal(1.5f, keys.transform.localScale.x);
        Host.RunSeconds(2.1f);
        Assert.Equal("70", labels.coin.text);
        Assert.Equal("-10", labels.diamond.text);
        Assert.Equal(1f, keys.transform.localScale.x, 3);
    }

    // Each item type goes where it belongs; Strengthen stones stack, other gear one a piece.
    [Fact]
    public void AddResourceGrantsEachItemType()
    {
        Reset();
        DataRead data = DataRead.getInstance();
        data.AddResource(ItemType.Gold, 0, 300);
        data.AddResource(ItemType.Diamond, 0, 20);
        // Potion id 2 is counted as ResurgencePotion.
        data.AddResource(ItemType.Potions, 2, 3);
        data.AddResource(ItemType.Equip, 1048, 2);
        // Equipment 1048 added with a count of 2 gives two separate pieces, while stone 1501 added
        // twice with 5 stacks into one entry of 10.
        data.AddResource(ItemType.Equip, 1501, 5);
        data.AddResource(ItemType.Equip, 1501, 5);

        Assert.Equal(300, PlayerData.MyCoins);
        Assert.Equal(20, PlayerData.MyDiamonds);
        Assert.Equal(3, PotionManager.GetPotionCount(PotionType.ResurgencePotion));
        BackpackManager backpack = data.getBackpackManager();
        Assert.Equal(2, backpack.getPropListById(ItemType.Equip, 1048).Count);
        List<string> stones = backpack.getPropListById(ItemType.Equip, 1501);
        Assert.Single(stones);
        Assert.Equal(10, backpack.getPropCount(stones[0]));
    }

    // Rule: owned gear and treasure awards go to JSON and back; upgrade levels follow the table.
    [Fact]
    public void SavedGearAndAwardsComeBackAndLevelsFollowTheTable()
    {
        Reset();
        MyEquip sword = DataRead.getInstance().getEquipDataManager().creatNewEquip("iron_sword");
        // 29 exp stays at level 1, and one more point reaches level 2, with 60 still needed for
        // the next level per the table.
        sword.addExp(29);
        Assert.Equal(1, sword.level);
        sword.addExp(1);
        MyEquip saved = MyEquip.getMyEquipData(sword.Id);
        Assert.Equal("iron_sword", saved.equipModel);
        Assert.Equal(30, saved.upExp);
        Assert.Equal(2, saved.level);
        Assert.Equal(60, saved.upAlsoNeedExp);
        Assert.Equal(5f, MyEquip.getProperty(saved.getEquipData(), saved.level).str);
        // Exp far past the table's end caps the level at 10, and the exp still needed drops to 0.
        saved.upExp = 100000;
        Assert.Equal(10, saved.level);
        Assert.Equal(0, saved.upAlsoNeedExp);

        // The awards are saved as a JSON list of each item's own JSON string. TreasureData is
        // expected to read the count 3 back for 1501.
        string awards = JsonConvertor<List<string>>.Object2Json(new List<string> { ItemData.getItem(ItemType.Equip, 1501, 3).toJsonStr() });
        TactilePlayerData.SetString("treasure_currentAwards", awards);
        Assert.Equal(3, new TreasureData().getCurrentItem(ItemType.Equip, 1501));
    }

    [Fact]
    public void AnOwnedIdWhosePieceDataIsGoneCanStillBeDeleted()
    {
        Reset();
        string id = DataRead.getInstance().getEquipDataManager().creatNewEquip("iron_sword").Id;
        // Removes the piece's own data while its id stays in the owned list. ClearAll drops the
        // cached managers so the next call reads from the store again.
        TactilePlayerData.DeleteKey("myEquip_" + id);
        DataRead.getInstance().ClearAll();
        DataRead.getInstance().getEquipDataManager().delMyEquip(id);
        // A second ClearAll reloads from the store, so the check sees what was saved, not a cached
        // list.
        DataRead.getInstance().ClearAll();
        Assert.False(DataRead.getInstance().getEquipDataManager().hasMyEquipById(id));
    }

    // The start scene logs in with the saved uid, holds the server's copy, saves uid and name,
    // goes home; changes are uploaded a few seconds later until CloseAutoSave.
    [Fact]
    public void StartSceneLogsInAndTheStoreIsSavedToTheServer()
    {
        Reset();
        // A local value the server copy must replace: after login the coins key is gone, because a
        // new player's server copy has none.
        TactilePlayerData.SetInt("coins", 5);
        StartServerManager();
        Scene.Add<Login>("Login");
        RunUntil(() => LoadingManager.levelName == "Home");
        // The game goes through the Loading scene, while LoadingManager names Home as the target.
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.False(TactilePlayerData.HasKey("coins"));
        string uid = PlayerData.getPlayerUid();
        Assert.NotEqual("-1", uid);
        Assert.Equal("Player" + uid, PlayerData.getPlayerName());

        // Changed after login, then uploaded once the autosave delay has passed and Settle lets
        // the request finish.
        TactilePlayerData.SetInt("coins", 7);
        Host.RunSeconds(5.1f);
        Settle();
        // After CloseAutoSave the value 1 is never uploaded, so logging in again with the same uid
        // brings back 7.
        TactilePlayerData.CloseAutoSave();
        TactilePlayerData.SetInt("coins", 1);
        Host.RunSeconds(5.1f);
        Settle();
        bool done = false;
        HttpData.instance.login(uid, () => done = true);
        RunUntil(() => done);
        Assert.Equal(7, PlayerData.MyCoins);
        Assert.Equal(uid, PlayerData.getPlayerUid());
    }

    // The network wait and the failed request's path: no callback, the no-network dialog; closing it
    // goes back to "Start". ConnectMask gives up after 5 s.
    [Fact]
    public void FailedRequestShowsTheNoNetworkDialog()
    {
        Reset();
        // Nothing listens on port 1, so the login request fails and its callback never runs.
        MySettings.Report_Server_Url = "http://127.0.0.1:1/none";
        NetLoadingView view = NetView();
        CanvasGroup top = view.transform.parent.GetComponent<CanvasGroup>();
        StartServerManager();
        bool called = false;
        HttpData.instance.login("", () => called = true);
        RunUntil(() => view.notNetDialog.activeSelf);
        Assert.False(called);
        Assert.True(view.viewGroup.activeSelf);
        Assert.False(view.loading.activeSelf);
        Assert.True(top.blocksRaycasts);

        // Closing the dialog hides the view group and sends the game back to "Start".
        view.closeNotNetDialog();
        Assert.False(view.viewGroup.activeSelf);
        Assert.Equal("Start", LoadingManager.levelName);

        Reset();
        ConnectMask mask = Scene.Add<ConnectMask>("ConnectMask", m => m.canNotConnect = new GameObject("CanNotConnect"));
        // The mask stays hidden at 4.9 s and shows after 5.1 s in total, also setting
        // ArenaManager.CanNotConnect.
        Host.RunSeconds(4.9f);
        Assert.False(mask.canNotConnect.activeSelf);
        Host.RunSeconds(0.2f);
        Assert.True(mask.canNotConnect.activeSelf);
        Assert.True(ArenaManager.CanNotConnect);
    }

    // The energy rule: a point grows back every 180 s of server time, up to 100; free up to
    // tutorial level 5.
    [Fact]
    public void EnergyGrowsBackUpToTheCap()
    {
        Reset();
        ServerTime();
        PlayerData.TargetLevel = GuideLevel.Level_05;
        // Up to Level_05, spending 10 still reads 100: energy is free there.
        PlayerData.SetMyEnergy(0, 10);
        Assert.Equal(100, PlayerData.GetMyEnergy());

        PlayerData.TargetLevel = GuideLevel.Extra_Module;
        // At Extra_Module the 10 spent counts: 100 - 10 = 90.
        PlayerData.SetMyEnergy(0, 10);
        Assert.Equal(90, PlayerData.GetMyEnergy());
        // 370 s covers two whole 180 s periods (360 s), so 90 + 2 = 92.
        Host.RunSeconds(370f, 10f);
        Assert.Equal(92, PlayerData.GetMyEnergy());
        // An hour would give 20 more points, but growth stops at 100.
        Host.RunSeconds(3600f, 60f);
        Assert.Equal(100, PlayerData.GetMyEnergy());
        // Adding 5 at the cap gives 105. Growth does not lower it, so it still reads 105 after 600
        // s.
        PlayerData.SetMyEnergy(5, 0);
        Host.RunSeconds(600f, 60f);
        Assert.Equal(105, PlayerData.GetMyEnergy());
    }

    // Rules: server time is had once (fail callback without it); daily counters refill on a new
    // server day, not before, and not without server time.
    [Fact]
    public void DailyCountersRefillOnANewServerDay()
    {
        Reset();
        ServerTimeData time = DataRead.getInstance().getOtherDataManager().timeData;
        bool failed = false;
        // No ServerManager exists yet, so the fail callback runs and the success one must not.
        time.networkCheck(() => Assert.Fail("no server time"), () => failed = true);
        Assert.True(failed);
        PlayerData.EnergyRecoverTimes.delTimes();
        // A full day of host time without server time does not refill the count, which stays at 4.
        Host.RunSeconds(86400f, 3600f);
        Assert.Equal(4, PlayerData.EnergyRecoverTimes.GetTimes());

        ServerTime();
        bool ok = false;
        time.networkCheck(() => ok = true, null);
        Assert.True(ok && time.isGetSeverTime);
        // Getting server time brings the count back to 5.
        Assert.Equal(5, PlayerData.EnergyRecoverTimes.GetTimes());
        PlayerData.EnergyRecoverTimes.delTimes();
        DataRead.getInstance().getOtherDataManager().towerFightCountData.delValue(3);
        // On the same server day the counters stay spent: 5 - 1 = 4 and 3 - 3 = 0.
        Assert.Equal(4, PlayerData.EnergyRecoverTimes.GetTimes());
        Assert.Equal(0, DataRead.getInstance().getOtherDataManager().towerFightCountData.getValue());
        // One server day later both refill, the recover count to its maximum of 5 and the tower
        // count to 3.
        Host.RunSeconds(86400f, 3600f);
        Assert.Equal(5, PlayerData.EnergyRecoverTimes.GetTimesMax());
        Assert.Equal(5, PlayerData.EnergyRecoverTimes.GetTimes());
        Assert.Equal(3, DataRead.getInstance().getOtherDataManager().towerFightCountData.getValue());
    }

    // The settings panel sends the typed name; on success it is saved and shown.
    [Fact]
    public void RenameSavesAndShowsTheNewName()
    {
        Reset();
        LogIn();
        NetLoadingView view = NetView();
        SettingGroup settings = Scene.Add<SettingGroup>("SettingGroup", s =>
        {
            foreach (string n in new[] { "group", "changeHead", "changeName" })
                typeof(SettingGroup).GetField(n).SetValue(s, new GameObject(n));
            s.musicSlider = new GameObject("Music").AddComponent<Slider>();
            s.sfxSlider = new GameObject("Sfx").AddComponent<Slider>();
            s.inputField = new GameObject("Input").AddComponent<InputField>();
            foreach (string n in new[] { "inputName", "defaultInputName", "inputShow", "powerText", "levelText" })
                typeof(SettingGroup).GetField(n).SetValue(s, new GameObject(n).AddComponent<Text>());
        });
        Host.RunFrames(1);
        // Opening the rename panel copies the current name into inputName, which is then
        // overwritten with "Hero".
        settings.openChangeNamePanel();
        Assert.Equal(PlayerData.getPlayerName(), settings.inputName.text);
        settings.inputName.text = "Hero";
        // Submitting shows the loading view. The reply closes the change-name panel, hides the
        // view and saves and shows the new name.
        settings.submitNewName();
        Assert.True(view.loading.activeSelf && view.viewGroup.activeSelf);
        RunUntil(() => !settings.changeName.activeSelf);
        Assert.False(view.viewGroup.activeSelf);
        Assert.Equal("Hero", PlayerData.getPlayerName());
        Assert.Equal("Hero", settings.inputShow.text);
    }

    // Team level 5 starts the power reports (saved, then posted every 300 s); Rank shows the
    // rows, medals and "我的排名:N".
    [Fact]
    public void TeamLevelFiveReportsPowerAndRankShowsIt()
    {
        Reset();
        LogIn();
        TactilePlayerData.SetInt("Warriorlv", 4);
        foreach (Characters c in new[] { Characters.Archer, Characters.Mage, Characters.Assassin }) CombatPowerManager.SetCombatPower(c, 0);
        CombatPowerManager.SetCombatPower(Characters.Warrior, 4321);
        // With these stored values the team level counts as 5, which starts the power reports. The
        // first report is saved at once, and Settle lets the post go out.
        TeamLevelManager.SetTeamLevel(new[] { Scene.Hero(Characters.Warrior).GetComponent<Players>() });
        Assert.Equal(4321, PlayerData.getLastReportRankPower());
        Assert.Equal(5, PlayerData.getLastReportRankLevel());
        Settle();

        GameObject row = new GameObject("Row");
        row.SetActive(false);
        // The row prefab holds name, level, power and rankNumber texts, plus three medals that
        // start hidden.
        foreach (string n in new[] { "name", "level", "power", "rankNumber" }) new GameObject(n).AddComponent<Text>().transform.parent = row.transform;
        foreach (string n in new[] { "rank1", "rank2", "rank3" }) { GameObject medal = new GameObject(n); medal.SetActive(false); medal.transform.parent = row.transform; }
        Rank rank = Scene.Add<Rank>("Rank", r =>
        {
            r.go = row;
            r.content = new GameObject("Content");
            r.content.AddComponent<RectTransform>();
            r.scroll = new GameObject("Scroll").transform;
            r.myRankText = new GameObject("MyRank").AddComponent<Text>();
        });
        // Waits for the my-rank text, which is filled only after the rank reply has been handled.
        RunUntil(() => rank.myRankText.text != null && rank.myRankText.text.Length > 0);
        Transform first = rank.scroll.GetChild(0);
        Assert.Contains(PlayerData.getPlayerName() + "/5/4321", Rows(rank));
        // The own rank is the 1-based position of the own row, its index + 1, in display order.
        Assert.Equal("我的排名:" + (Array.IndexOf(Rows(rank), PlayerData.getPlayerName() + "/5/4321") + 1), rank.myRankText.text);
        // The top row shows its first medal instead of a number.
        Assert.True(first.FindChild("rank1").gameObject.activeSelf);
        Assert.False(first.FindChild("rankNumber").gameObject.activeSelf);
        // Content height is 70 per row.
        Assert.Equal(70 * rank.scroll.childCount, rank.content.GetComponent<RectTransform>().sizeDelta.y);
    }

    /// <summary>
    /// Builds one "name/level/power" string per row, in child order.
    /// </summary>
    static string[] Rows(Rank rank)
    {
        string[] rows = new string[rank.scroll.childCount];
        for (int i = 0; i < rows.Length; i++)
        {
            Transform t = rank.scroll.GetChild(i);
            rows[i] = t.FindChild("name").GetComponent<Text>().text + "/" + t.FindChild("level").GetComponent<Text>().text + "/" + t.FindChild("power").GetComponent<Text>().text;
        }
        return rows;
    }
}
