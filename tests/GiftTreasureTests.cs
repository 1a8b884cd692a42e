/*
 * Exercises the gift panel, the store and not-enough prompts, key milestone rewards, the starter
 * package banner and the timed treasure hunt by building minimal scene objects, driving their
 * buttons and static entry points, and asserting on saved player data. Each test starts from
 * Scene.Reset so that statuses, currencies and saved keys from one test do not carry into the
 * next. Static MenuManager events are subscribed in try blocks and removed in finally, so a
 * failing assertion cannot leave a handler attached for later tests. Hunt tests advance simulated
 * time through Host and compare remaining seconds and payouts against the six-hour run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cn.bmob.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The gift screen, gift packages, store entry and not-enough dialog, key rewards, purchase
/// flags and the treasure hunt, on the gift, payPackage, payKey and shop tables.
/// </summary>
public class GiftTreasureTests
{
    /// <summary>
    /// Reads whether each tab's tips marker is active, in giftContents order, so a whole panel
    /// state can be compared against one bool array.
    /// </summary>
    static bool[] Markers(GiftManager gifts) => gifts.giftContents.Select(c => c.tips.activeSelf).ToArray();

    /// <summary>
    /// Registers a ServerManager carrying a BmobUnity component before the hunt data is fetched.
    /// The last test shows that without it startWork returns false and remainingTime stays -1.
    /// </summary>
    static TreasureData HuntWithServerTime()
    {
        Scene.Add<ServerManager>("ServerManager", s => s.gameObject.AddComponent<BmobUnity>());
        return DataRead.getInstance().getOtherDataManager().treasureData;
    }

    [Fact]
    public void GiftButtonOpensTheFirstClaimableTabAndCloseDestroysThePanel()
    {
        // Setting the guide level to Extra_Module comes before the panel opens, as in the other
        // tests that open gift or treasure screens.
        Scene.Reset();
        PlayerData.TargetLevel = GuideLevel.Extra_Module;
        PlayerData.setGiftStatus("gift_Login_0", GiftStatus.CanReceive);
        GameObject prefab = Scene.GiftPanelPrefab();
        Scene.Add<UIController>("UIController", u => u.giftCameraPrefab = prefab);

        Scene.Add<Settings>("Settings").GiftButton();

        GiftManager gifts = Object.FindObjectOfType<GiftManager>();
        // Tabs 1 and 3 carry markers here. Tab 1 is the one opened, and its title reads Login.
        Assert.Equal(new[] { false, true, false, true, false }, Markers(gifts));
        Assert.True(gifts.giftContents[1].content.activeSelf);
        Assert.Equal("Login", gifts.title.text);

        // Marking the login gift as received changes nothing visible until OnCheckGiftTips is
        // called for that gift id; only then does the tab 1 marker go off.
        PlayerData.setGiftStatus("gift_Login_0", GiftStatus.HasReveice);
        GiftTips.OnCheckGiftTips(new List<GiftId> { GiftId.Login });
        Assert.False(gifts.giftContents[1].tips.activeSelf);

        // Switching to tab 4 hides tab 1's content and places the scroll content at y = 120.
        gifts.setTabAndPostion(4, 120);
        Assert.False(gifts.giftContents[1].content.activeSelf);
        Assert.True(gifts.giftContents[4].content.activeSelf);
        Assert.Equal(120f, gifts.giftContents[4].scrollContent.anchoredPosition.y);

        gifts.close();
        // Unity destroys objects at the end of the frame, so one frame must run before the
        // destroyed check. The == null comparison uses Unity's overloaded equality, which is true
        // for destroyed objects.
        Host.RunFrames(1);
        Assert.True(gifts == null);
    }

    [Fact]
    public void GiftTabsFollowTheSavedStatusesAndTheRechargeTiers()
    {
        Scene.Reset();
        PlayerData.TargetLevel = GuideLevel.Extra_Module;
        PlayerData.setGiftStatus("gift_NewPlayer_0", GiftStatus.HasReveice);
        GameObject prefab = Scene.GiftPanelPrefab();
        Scene.Add<UIController>("UIController", u => u.giftCameraPrefab = prefab);

        // With the only set status being a received NewPlayer gift, no tab is marked and tab 4 is
        // the one shown.
        GiftManager gifts = UIController.Instance.showGiftCamera().GetComponent<GiftManager>();
        Assert.Equal(new bool[5], Markers(gifts));
        Assert.True(gifts.giftContents[4].content.activeSelf);

        // The test's own recharge: tier 1 of TotalRecharge (index 0 has no rows) asks for 6.
        PlayerData.addPlayerTotalRecharge(6);
        // After a recharge of 6, the re-check marks tab 0 and tab 4, which belong to the
        // FirstRecharge and TotalRecharge ids passed here.
        GiftTips.OnCheckGiftTips(new List<GiftId> { GiftId.FirstRecharge, GiftId.TotalRecharge });
        Assert.Equal(new[] { true, false, false, false, true }, Markers(gifts));

        PlayerData.setGiftStatus("gift_TotalRecharge_1", GiftStatus.HasReveice);
        PlayerData.setGiftStatus("gift_FirstRecharge_0", GiftStatus.HasReveice);
        // Once both gifts are marked received, neither reports anything claimable at a total of 6.
        Assert.False(TotalRecharge.hasCanReceive());
        Assert.False(FirstRechargeGift.hasCanReceive());
        // Adding 24 raises the total to 30, which is enough for a further TotalRecharge tier to
        // become claimable.
        PlayerData.addPlayerTotalRecharge(24);
        Assert.True(TotalRecharge.hasCanReceive());
    }

    [Fact]
    public void ReceiveGiftGrantsEveryRowOfThePackAndIndexAndOneButtonShows()
    {
        Scene.Reset();

        // Row data for NewPlayer index 0 comes from the payPackage table. The assertions expect
        // 2000 coins, 3 HP potions and exactly one equipment item with id 1048.
        GiftManager.receiveGift(GiftId.NewPlayer, 0);

        Assert.Equal(2000, PlayerData.MyCoins);
        Assert.Equal(3, PotionManager.GetPotionCount(PotionType.HpPotion));
        Assert.Single(DataRead.getInstance().getBackpackManager().getPropListById(ItemType.Equip, 1048));

        GameObject[] all = { new GameObject("Cant"), new GameObject("Can"), new GameObject("Has"), new GameObject("Special") };
        GiftButtonGroup group = new GiftButtonGroup { cantReceive = all[0], canReceive = all[1], hasReceive = all[2], specialButton = all[3] };
        GiftStatus[] statuses = { GiftStatus.CantReceive, GiftStatus.CanReceive, GiftStatus.HasReveice, GiftStatus.SpecialButton };
        // For each status, only the object at the same index may be active. For example,
        // CanReceive at i = 1 expects false, true, false, false.
        for (int i = 0; i < statuses.Length; i++)
        {
            GiftManager.setGiftButtonGroup(group, statuses[i]);
            Assert.Equal(Enumerable.Range(0, 4).Select(j => j == i), all.Select(g => g.activeSelf));
        }
        // With specialButton null, setting a status must still activate the matching object rather
        // than fail on the missing one.
        group.specialButton = null;
        GiftManager.setGiftButtonGroup(group, GiftStatus.CanReceive);
        Assert.True(group.canReceive.activeSelf);
    }

    [Fact]
    public void APackIndexWithNoRowsGrantsNothing()
    {
        Scene.Reset();

        Assert.Null(DataRead.getInstance().getPayPackageDataManager().getPayPackageList((int)GiftId.TotalRecharge, 0));
        // receiveGift walks the missing list as it is (no check of its own): nothing may be granted.
        Record.Exception(() => GiftManager.receiveGift(GiftId.TotalRecharge, 0));

        // After the call, coins, diamonds and the backpack must all still be at their reset
        // values, whether the call threw or returned.
        Assert.Equal(0, PlayerData.MyCoins);
        Assert.Equal(0, PlayerData.MyDiamonds);
        Assert.True(DataRead.getInstance().getBackpackManager().isEmpty());
    }

    [Fact]
    public void StoreButtonGotoBuyAndTheNotEnoughDialogOpenTheStore()
    {
        Scene.Reset();
        PlayerData.TargetLevel = GuideLevel.Extra_Module;
        // Each store request raises the _store event with its open flag, key-tab flag and return
        // callback. These are recorded in order, so store[n] is the n-th request made in this
        // test.
        var store = new List<(bool isOpen, bool isShowKey, Action callback)>();
        MenuManager.StoreHandler handler = (o, k, cb) => store.Add((o, k, cb));
        MenuManager._store += handler;
        try
        {
            Scene.Add<Settings>("Settings").SroreButton(false);
            // The store button passes false and asks for the store open without the key tab and
            // without a callback.
            Assert.Equal((true, false, (Action)null), store[0]);

            GiftManager gifts = Scene.Add<GiftManager>("GiftCamera", Scene.FillGiftPanel);
            // gotoBuy hides the gift panel and opens the store on the key tab. Calling the
            // recorded callback afterwards makes the panel visible again.
            gifts.gotoBuy();
            Assert.False(gifts.gameObject.activeSelf);
            Assert.True(store[1].isOpen && store[1].isShowKey);
            store[1].callback();
            Assert.True(gifts.gameObject.activeSelf);

            // The dialog's group and its two sub-groups start inactive, so the asserts below show
            // which ones the shortage check turns on.
            NotEnoughGroup dialog = Scene.Add<NotEnoughGroup>("NotEnough", n =>
            {
                n.group = Scene.Child(n.gameObject, "Group", false);
                n.goldGroup = Scene.Child(n.group, "Gold", false);
                n.diamondGroup = Scene.Child(n.group, "Diamond", false);
            });
            // Every sender of a coin shortage passes Coins (Gold = Coins).
            Assert.False(PlayerData.isResourceEnough(1, ItemType.Coins));
            // With zero coins after reset, a request for 1 coin fails and shows the dialog with
            // only the gold group visible.
            Assert.True(dialog.group.activeSelf && dialog.goldGroup.activeSelf);
            Assert.False(dialog.diamondGroup.activeSelf);
            // OK hides the dialog and raises a third store request, again without the key tab.
            dialog.OkButton();
            Assert.Equal((true, false, (Action)null), store[2]);
            Assert.False(dialog.group.activeSelf);

            // A diamond shortage reuses the same dialog but swaps which sub-group is visible.
            Assert.False(PlayerData.isResourceEnough(1, ItemType.Diamond));
            Assert.True(dialog.diamondGroup.activeSelf);
            Assert.False(dialog.goldGroup.activeSelf);
            dialog.CloseButton();
            Assert.False(dialog.group.activeSelf);
            // Close hides the dialog without raising another store request, so the count stays at
            // 3.
            Assert.Equal(3, store.Count);
            Assert.Equal(new[] { 1, 2, 3 }, DataRead.getInstance().getShopDataManager().diamondShop.Select(s => s.id));
        }
        finally
        {
            MenuManager._store -= handler;
        }
    }

    /// <summary>
    /// Builds a key rewards screen whose group and background start inactive, so opening the screen
    /// has to activate them.
    /// </summary>
    static KeyRewardsInterface KeyRewardsScene()
    {
        return Scene.Add<KeyRewardsInterface>("KeyRewardsInterface", k =>
        {
            k.group = Scene.Child(k.gameObject, "Group", false);
            k.backGround = Scene.Child(k.gameObject, "BackGround", false).AddComponent<Image>();
        });
    }

    /// <summary>
    /// Gives a milestone its own slider Image, its own slider Text and a claim button with an
    /// Image, a Button and a Text child. The button colour and text colour checks read these two
    /// parts separately.
    /// </summary>
    static KeyRewards Reward(GameObject group, string name, KeyRewards.rewardType type, int target, int count)
    {
        KeyRewards reward = Scene.Child(group, name).AddComponent<KeyRewards>();
        reward._rewardType = type;
        reward.targetKeys = target;
        reward.rewardCount = count;
        reward.slider = Scene.Child(reward.gameObject, "Slider").AddComponent<Image>();
        reward.sliderText = Scene.Child(reward.gameObject, "SliderText").AddComponent<Text>();
        reward.claimButton = Scene.Child(reward.gameObject, "Claim");
        reward.claimButton.AddComponent<Image>();
        reward.claimButton.AddComponent<Button>();
        Scene.Child(reward.claimButton, "Label").AddComponent<Text>();
        return reward;
    }

    [Fact]
    public void KeysRewardButtonShowsAReachedTargetThatClaimsOnce()
    {
        Scene.Reset();
        PlayerData.SetPurchaseKeys(12); // the test's own paid purchase
        KeyRewardsInterface rewards = KeyRewardsScene();
        KeyRewards reward = Reward(rewards.group, "KeyReward10", KeyRewards.rewardType.coins, 10, 500);
        Settings settings = Scene.Add<Settings>("Settings");

        settings.KeysRewardButton();
        Assert.True(rewards.group.activeSelf);
        // With 12 purchase keys against a target of 10, the text reads 10/10 and the fill is 1, so
        // the count shown does not go past the target.
        Assert.Equal("10/10", reward.sliderText.text);
        Assert.Equal(1f, reward.slider.fillAmount);
        Assert.True(reward.claimButton.GetComponent<Button>().enabled);

        // Claiming adds 500 coins, stores 1 under KeyReward10 and hides the claim button.
        reward.ClaimButton();
        Assert.Equal(500, PlayerData.MyCoins);
        Assert.Equal(1, TactilePlayerData.GetInt("KeyReward10"));
        Assert.False(reward.claimButton.activeSelf);

        rewards.CloseButton();
        // Half a second of simulated time runs after CloseButton before the group is expected to
        // be hidden.
        Host.RunSeconds(0.5f);
        Assert.False(rewards.group.activeSelf);
        // Reopening reads the saved claim flag, so the button stays hidden and no second payout is
        // made.
        settings.KeysRewardButton();
        Assert.False(reward.claimButton.activeSelf);
        Assert.Equal(500, PlayerData.MyCoins);

        // A skill stones milestone pays what it marks claimed, in the coins skill upgrades cost.
        KeyRewards stones = Reward(rewards.group, "KeyReward5", KeyRewards.rewardType.skillStones, 5, 300);
        // The skill stones milestone is built and claimed without reopening the screen. The
        // asserts expect its 300 to be added as coins, bringing the total from 500 to 800.
        stones.ClaimButton();
        Assert.Equal(800, PlayerData.MyCoins);
        Assert.Equal(1, TactilePlayerData.GetInt("KeyReward5"));
    }

    [Fact]
    public void AKeyTargetNotReachedStaysLockedAsDiamondsDoNotCountAsKeys()
    {
        Scene.Reset();
        // Only purchase keys count toward a milestone, so 300 saved diamonds still leave the
        // progress at 0.
        PlayerData.SaveDiamonds(300, 0); // diamonds from a gift or a claim are not purchase keys
        KeyRewardsInterface rewards = KeyRewardsScene();
        KeyRewards reward = Reward(rewards.group, "KeyReward10", KeyRewards.rewardType.keys, 10, 50);

        KeyRewardsManager.OnKeyRewardInterface(true);

        Assert.Equal("0/10", reward.sliderText.text);
        Assert.Equal(0f, reward.slider.fillAmount);
        // A locked milestone has its Button disabled, and both the button Image and the label Text
        // are tinted gray.
        Assert.False(reward.claimButton.GetComponent<Button>().enabled);
        Assert.Equal(Color.gray, reward.claimButton.GetComponent<Image>().color);
        Assert.Equal(Color.gray, reward.claimButton.GetComponentInChildren<Text>().color);
    }

    [Fact]
    public void StarterBannerShowsUntilTheTestsOwnPurchase()
    {
        Scene.Reset();
        // After reset, no package flag is set, no keys or recharge are recorded, and the potion
        // maximum level is 3.
        Assert.False(PlayerData.HasNewBiePackage() || PlayerData.HasPurchaseMoreEXP() || PlayerData.HasPurchaseMoreCoins() || PlayerData.HasPurchaseAutoAttackFaster());
        Assert.Equal(0, PlayerData.PurchaseKeys() + PlayerData.getPlayerTotalRecharge());
        Assert.Equal(3, PlayerData.PotionMaximumLevel());
        int opened = -1;
        MenuManager.OpenPackageHandler handler = i => opened = i;
        MenuManager._openPackage += handler;
        try
        {
            Action<PackageGroup> banner = p => { p.gameObject.AddComponent<Image>(); p.newbiePackage = Scene.Child(p.gameObject, "Newbie"); };
            PackageGroup package = Scene.Add("Package", banner);
            Scene.Add<Settings>("Settings").PackageButton();
            // The package button raises _openPackage with index 0.
            Assert.Equal(0, opened);
            Assert.True(package.newbiePackage.activeSelf);

            // Saving the purchase alone is not the step under check here. OnPurchaseNewBiePackage
            // is what hides the banner and disables the package Image.
            PlayerData.PurchaseNewbiePackage();
            MenuManager.OnPurchaseNewBiePackage();
            Assert.False(package.newbiePackage.activeSelf);
            Assert.False(package.GetComponent<Image>().enabled);

            // A Package added after the purchase hides its newbie banner at once, without any
            // event being raised.
            PackageGroup next = Scene.Add("Package", banner); // the next scene load hides it at once
            Assert.False(next.newbiePackage.activeSelf);
            Assert.Equal("month_card", DataRead.getInstance().getPayKeyDataManager().getPayKeyData(3).key);
        }
        finally
        {
            MenuManager._openPackage -= handler;
        }
    }

    [Fact]
    public void TreasureHuntRollsFromTheHiddenHeroAndPetAndPaysOnSettlement()
    {
        Scene.Reset();
        PlayerData.TargetLevel = GuideLevel.Extra_Module;
        // The Warrior level and the pet slot level are saved before the hero prefab is read, so
        // getCombatPower below uses these values.
        TactilePlayerData.SetInt("Warriorlv", 9);
        TactilePlayerData.SetInt("PetSlot1Level", 3);
        // The pool's hero prefab, active as a prefab asset is, so a copy wakes (reads its save) on instantiation.
        GameObject hero = Scene.Hero(Characters.Warrior);
        hero.SetActive(true);
        int power = hero.GetComponent<Players>().player.getCombatPower();
        // The pool holds one Warrior copy. One frame is run afterwards so the newly added
        // components can start before the treasure button is pressed.
        Scene.Add<ObjectBuffer>("ObjectBuffer", b => b.objects = new[] { new Buffer { prefab = hero, bufferSize = 1 } });
        UIController ui = Scene.Add<UIController>("UIController", u =>
        {
            u.playerSelectCamera = Scene.Child(u.gameObject, "PlayerSelectCamera");
            u.treasureCamera = Scene.Child(u.gameObject, "TreasureCamera", false);
        });
        Host.RunFrames(1);
        Scene.Add<Settings>("Settings").TreasurePanelButton();
        Assert.True(ui.treasureCamera.activeSelf && !ui.playerSelectCamera.activeSelf);

        TreasureData hunt = HuntWithServerTime();
        hunt.playerSelect = "Warrior";
        hunt.petSelect = "PetSlot1";
        Assert.True(hunt.startWork());

        // FindObjectsOfType returns only active objects by default. A single hit means the pooled
        // copy drawn for the roll was not activated.
        Assert.Single(Object.FindObjectsOfType<Players>()); // the drawn hero stays hidden
        int gold = hunt.getCurrentItem(ItemType.Gold);
        int diamonds = hunt.getCurrentItem(ItemType.Diamond);
        // The bounds factor as 24 × (power + 3) at the bottom and 48 × (power + 3) − 2 at the top,
        // and diamonds fall between 0 and 4.
        Assert.InRange(gold, power * 24 + 3 * 24, power * 48 + 3 * 48 - 2);
        Assert.InRange(diamonds, 0, 4);
        // A fresh TreasureData reports the same gold, so the rolled awards are read back from the
        // save and not only held in this instance.
        Assert.Equal(gold, new TreasureData().getCurrentItem(ItemType.Gold));
        Assert.Equal(TreasureData.TreasureStatus.Working, hunt.workStatus);
        Assert.Equal(DataRead.getInstance().getOtherDataManager().timeData.getTimeStamp(), TactilePlayerData.GetInt("treasure_workStartTime"));
        // The run lasts 21600 seconds. After 3600 simulated seconds, 18000 remain.
        Assert.Equal(21600, hunt.remainingTime);

        Host.RunSeconds(3600, 60f);
        Assert.Equal(18000, hunt.remainingTime);
        Assert.False(hunt.workOver());
        // A total of 23600 seconds runs past the 21600-second end, and remainingTime is expected
        // to stop at 0 rather than go negative.
        Host.RunSeconds(20000, 60f);
        Assert.Equal(0, hunt.remainingTime);

        hunt.workStatus = TreasureData.TreasureStatus.Settlement; // the caller's step once the time is up
        // workOver pays only from Settlement: it credits the rolled gold and diamonds, adds the
        // gold to history and returns the hunt to Free. A second call then returns false.
        Assert.True(hunt.workOver());
        Assert.Equal(gold, PlayerData.MyCoins);
        Assert.Equal(diamonds, PlayerData.MyDiamonds);
        Assert.Equal(gold, hunt.getHistoryItem(ItemType.Gold));
        Assert.Equal(TreasureData.TreasureStatus.Free, hunt.workStatus);
        Assert.False(hunt.workOver());
    }

    [Fact]
    public void BreakingOffAHuntPaysTheGoldShareOfTheTimeSpent()
    {
        Scene.Reset();
        TreasureData hunt = HuntWithServerTime();
        hunt.petSelect = "PetSlot1";
        Assert.True(hunt.startWork());
        int gold = hunt.getCurrentItem(ItemType.Gold);

        // Breaking off at 10800 of 21600 seconds pays half the gold, using integer division, so an
        // odd amount rounds down. History records the same half, and the Finish_Xunbao mission
        // progresses by one.
        Host.RunSeconds(10800, 60f);
        Assert.True(hunt.breakOffWork());

        Assert.Equal(gold / 2, PlayerData.MyCoins);
        Assert.Equal(gold / 2, new TreasureData().getHistoryItem(ItemType.Gold));
        Assert.Equal(TreasureData.TreasureStatus.Free, hunt.workStatus);
        Assert.Equal(1, PlayerData.getMissionProgressByType(TaskType.Finish_Xunbao));
        // Once the hunt is Free, breaking off again returns false.
        Assert.False(hunt.breakOffWork());

        // A hunt broken off long past its six hours pays the rolled gold and no more.
        Assert.True(hunt.startWork());
        int overdue = hunt.getCurrentItem(ItemType.Gold);
        // At 43200 seconds, twice the run length, breaking off adds exactly the new rolled gold on
        // top of the earlier half. The share therefore does not go above the full amount.
        Host.RunSeconds(43200, 60f);
        Assert.True(hunt.breakOffWork());
        Assert.Equal(gold / 2 + overdue, PlayerData.MyCoins);
    }

    [Fact]
    public void AHuntNeedsServerTimeAndPaysNoGoldUnderHalfAnHour()
    {
        Scene.Reset();
        TreasureData hunt = DataRead.getInstance().getOtherDataManager().treasureData;
        hunt.petSelect = "PetSlot1";

        // Without the ServerManager, startWork fails and saves no treasure_currentAwards key.
        Assert.False(hunt.startWork());
        Assert.Equal(-1, hunt.remainingTime);
        Assert.Equal(TreasureData.TreasureStatus.Free, hunt.workStatus);
        Assert.False(TactilePlayerData.HasKey("treasure_currentAwards"));

        // ClearAll drops the cached data so that HuntWithServerTime fetches a hunt that sees the
        // newly added server manager.
        DataRead.getInstance().ClearAll();
        hunt = HuntWithServerTime();
        Assert.True(hunt.startWork());
        // Breaking off after 1200 seconds, which is 20 minutes, pays no coins, yet the hunt still
        // returns to Free and the mission progress still counts one.
        Host.RunSeconds(1200, 60f);
        Assert.True(hunt.breakOffWork());
        Assert.Equal(0, PlayerData.MyCoins);
        Assert.Equal(TreasureData.TreasureStatus.Free, hunt.workStatus);
        Assert.Equal(1, PlayerData.getMissionProgressByType(TaskType.Finish_Xunbao));
    }
}
