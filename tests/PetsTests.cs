/*
 * Exercises the pet screen, pet slots, egg hatching, upgrades, release, battle selection and
 * in-battle pet turns against a simulated scene. The constructor clears the shared counters and
 * subscribes to the player-turn, small-tip and not-enough events; Dispose unsubscribes them, so
 * each test sees only what its own run raised. Screen, Slot and BattlePet wire only the fields
 * each component reads. Hold writes a slot's pet, star and level into saved data before those
 * components are added.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PetSlotType;

public class PetsTests : System.IDisposable
{
    // Raised turns, small tips and not-enough dialogs; the Spine tables as the skeleton data would hold them.
    static int turns;
    /// <summary>
    /// Holds SmallTipType and ResourceType values together, in the order they were raised, so a
    /// check can compare a mixed sequence such as { NotEnoughPetSlot, Diamonds }.
    /// </summary>
    static readonly List<object> shown = new List<object>();
    static void Turn() => turns++;
    static void Tip(SmallTipType t) => shown.Add(t);
    /// <summary>
    /// The open flag is ignored; only the resource type is recorded.
    /// </summary>
    static void NotEnough(ResourceType t, bool open) => shown.Add(t);

    /// <summary>
    /// xUnit creates a new instance for each test, so this constructor and Dispose bracket every
    /// test. The fields are static, so they are cleared here.
    /// </summary>
    public PetsTests()
    {
        turns = 0;
        shown.Clear();
        Manager.Level._playerTrun += Turn;
        SmallTipsManager._showSmallTip += Tip;
        SmallTipsManager._showNotEnough += NotEnough;
    }

    public void Dispose()
    {
        Manager.Level._playerTrun -= Turn;
        SmallTipsManager._showSmallTip -= Tip;
        SmallTipsManager._showNotEnough -= NotEnough;
    }

    /// <summary>
    /// The parent is set before activation. Inactive objects are not found by GameObject.Find,
    /// which is why Find("Pets") tells whether the model root is shown.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A null owner gives a root-level object.
    /// </summary>
    static T Ui<T>(Component owner, string name) where T : Component => Obj(name, owner ? owner.transform : null).AddComponent<T>();

    // The pet screen: the "Pets" model root, PetsGroup with its egg screen (PetEgg under GetPet) and slot group.
    static PetsGroup Screen()
    {
        // The "Pets" root is created first so that PetEgg can find it during setup.
        Obj("Pets");
        return Scene.Add<PetsGroup>("PetsGroup", g =>
        {
            g.backGround = Ui<Image>(g, "Bg");
            g.shopBackGround = Ui<Image>(g, "ShopBg");
            g.freeGet = Obj("FreeGet", g.transform);
            g.paidGet = Obj("PaidGet", g.transform);
            // The group and the egg screen start inactive so that opening them shows up in
            // activeSelf.
            g.group = Obj("Group", g.transform, false);
            g.getPet = Obj("GetPet", g.transform, false);
            Scene.Add<PetEgg>("Egg", e =>
            {
                e.transform.SetParent(g.getPet.transform);
                e.pets = GameObject.Find("Pets");
                e.getPetButton = Obj("GetPetButton", g.transform, false);
                e.showPet = Obj("ShowPet", g.transform).transform;
                e.tipHand = Obj("TipHand", e.transform, false);
                e.eggEffect = Ui<ParticleSystem>(e, "EggEffect");
                e.lines = new GameObject[8];
                // Eight inactive line objects under the egg.
                for (int i = 0; i < 8; i++) e.lines[i] = Obj("Line" + i, e.transform, false);
            });
        });
    }

    /// <summary>
    /// The slot is named after its type; petPos is the slot's own transform, and an "UpgradeGroup"
    /// child is later looked up by name.
    /// </summary>
    static PetSlot Slot(PetSlotType type, Transform parent = null) => Scene.Add<PetSlot>(type.ToString(), s =>
    {
        s.transform.SetParent(parent);
        s.slotType = type;
        s.petPos = s.transform;
        s.colors = new Color[4];
        Obj("UpgradeGroup", s.transform);
        s.costType = Ui<Image>(s, "CostType");
        s.text_petName = Ui<Text>(s, "Name");
        s.text_petInfo = Ui<Text>(s, "Info");
        s.text_nextLevel = Ui<Text>(s, "Next");
        s.text_level = Ui<Text>(s, "Level");
        s.text_skillStone = Ui<Text>(s, "Cost");
        s.text_maxLevel = Ui<Text>(s, "Max");
        s.battleButton = Obj("BattleButton", s.transform);
        s.lockMask = Obj("LockMask", s.transform);
        s.deleteButton = Obj("DeleteButton", s.transform);
    });

    static void Hold(PetSlotType slot, PetsType pet, int star = 1, int level = 0)
    {
        PetsManager.SetSlotPet(slot, pet);
        PetsManager.SetSlotStar(slot, star);
        // The level key is the slot name plus "Level", for example "PetSlot1Level"; the coin-chest
        // test sets that key directly.
        TactilePlayerData.SetInt(slot + "Level", level);
    }

    // A battle scene: the selected pet spawned by PetCreator.
    static Pets BattlePet(PetsType pet, int star)
    {
        // The battle scene is loaded first; slot 1, star and pet are chosen before PetCreator is
        // added, and one frame later the spawned Pets is the creator's child.
        Application.LoadLevel("Level");
        Host.RunFrames(1);
        PetsManager.SetPetSlot(PetSlot1);
        PetsManager.SetPetStar(star);
        PetsManager.SetTargetPet(pet);
        PetCreator creator = Scene.Add<PetCreator>("PetCreator", c => c.targetPos = c.transform);
        Host.RunFrames(1);
        return creator.GetComponentInChildren<Pets>();
    }

    [Fact]
    public void PetButtonOpensTheScreen_StoreHidesPets_CloseRebuildsTheScenePet()
    {
        Scene.Reset();
        Application.LoadLevel("Home");
        Host.RunFrames(1);
        // The Extra_Module level unlocks the pets feature; the scene pet is an IceSpider.
        PlayerData.TargetLevel = GuideLevel.Extra_Module;
        PetsManager.SetTargetPet(PetsType.IceSpider);
        PetCreator creator = Scene.Add<PetCreator>("PetCreator", c => c.targetPos = c.transform);
        PetsGroup screen = Screen();
        Settings settings = Scene.Add<Settings>("Settings");
        Host.RunFrames(1);
        Pets scenePet = creator.GetComponentInChildren<Pets>();

        // The pet button opens the screen with the free-egg option, since no free pet has been
        // taken.
        settings.PetButton();
        Assert.True(screen.group.activeSelf);
        Assert.True(screen.freeGet.activeSelf);
        Assert.False(screen.paidGet.activeSelf);
        // Opening the store hides the Pets root and closing it shows it again.
        MenuManager.OnStore(true, false);
        Assert.False(GameObject.Find("Pets"));
        MenuManager.OnStore(false, false);
        Assert.True(GameObject.Find("Pets"));

        screen.CloseButton();
        Host.RunFrames(1);
        Assert.False(screen.group.activeSelf);
        // A destroyed Unity object compares false, so the old scene pet is gone and the creator
        // holds exactly one new IceSpider.
        Assert.False(scenePet);
        Assert.Single(creator.GetComponentsInChildren<IceSpider>());
    }

    [Fact]
    public void FreeEggHatchesARandomPetIntoTheFirstEmptySlot_Once()
    {
        Scene.Reset();
        PetsGroup screen = Screen();
        // Slot 1 is taken, so the free pet must land in slot 2.
        Hold(PetSlot1, PetsType.CoinChest);

        // Opening the egg hides the pet models and swaps the free option for the paid one.
        screen.GetPetButton();
        PetEgg egg = screen.getPet.GetComponentInChildren<PetEgg>();
        Assert.False(GameObject.Find("Pets"));
        Assert.True(screen.paidGet.activeSelf);
        // After a second the egg screen closes and the hatched pet sits under ShowPet.
        Host.RunSeconds(1f);
        Assert.False(screen.getPet.activeSelf);
        Pets hatched = GameObject.Find("ShowPet").GetComponentInChildren<Pets>();

        // Confirming stores the pet and a star from 1 to 3 in slot 2, marks the free pet as used
        // and shows the models again; no diamonds are spent.
        egg.GetPetButton();
        Assert.Equal(hatched.petType, PetsManager.GetSlotPet(PetSlot2));
        Assert.InRange(PetsManager.GetSlotStar(PetSlot2), 1, 3);
        Assert.True(PetsManager.GetFreePet());
        Assert.True(GameObject.Find("Pets"));
        Assert.Equal(0, PlayerData.MyDiamonds);
    }

    [Fact]
    public void PaidEggNeedsAnEmptySlotAndTwentyDiamonds()
    {
        Scene.Reset();
        // The free pet is marked as taken, so the egg now costs diamonds.
        PetsManager.SetGetFreePet();
        PetsGroup screen = Screen();
        PetsManager.OnOpenPetGroup(true);
        PlayerData.SaveDiamonds(19, 0);
        // All three slots full: the only response is the NotEnoughPetSlot tip.
        foreach (PetSlotType s in new[] { PetSlot1, PetSlot2, PetSlot3 })
            Hold(s, PetsType.IceSpider);
        screen.GetPetButton();
        Assert.Equal(new object[] { SmallTipType.NotEnoughPetSlot }, shown);

        // With a slot free and 19 diamonds, the not-enough dialog for diamonds appears instead and
        // the egg screen stays shut.
        PetsManager.DeletePet(PetSlot3);
        screen.GetPetButton();
        Assert.Equal(new object[] { SmallTipType.NotEnoughPetSlot, ResourceType.Diamonds }, shown);
        Assert.False(GameObject.Find("Pets")); // the models are hidden under the dialog
        Assert.False(screen.getPet.activeSelf);

        // One more diamond makes 20, which opens the egg and leaves 0.
        PlayerData.SaveDiamonds(1, 0);
        screen.GetPetButton();
        Assert.True(screen.getPet.activeSelf);
        Assert.Equal(0, PlayerData.MyDiamonds);
    }

    [Fact]
    public void EggStarOddsAre65_30_5()
    {
        Scene.Reset();
        PetEgg egg = Obj("Egg", null, false).AddComponent<PetEgg>();
        // GetTargetStar is private, so it is called through reflection. The result indexes the
        // count array, so a value outside 0 to 3 would throw.
        MethodInfo roll = typeof(PetEgg).GetMethod("GetTargetStar", BindingFlags.NonPublic | BindingFlags.Instance);
        Random.seed = 7;
        int[] count = new int[4];
        // 4000 seeded rolls. The expected counts are 65 % = 2600 ± 150, 30 % = 1200 ± 150 and 5 %
        // = 200 ± 80, and star 0 never occurs.
        for (int i = 0; i < 4000; i++) count[(int)roll.Invoke(egg, null)]++;
        Assert.Equal(0, count[0]);
        Assert.InRange(count[1], 2450, 2750);
        Assert.InRange(count[2], 1050, 1350);
        Assert.InRange(count[3], 120, 280);
    }

    [Fact]
    public void SlotShowsItsPet_UpgradePaysCoinsAndCountsPetUp()
    {
        Scene.Reset();
        Obj("Pets");
        Ui<ParticleSystem>(null, "PetLevelUpEffect");
        // A saved level of 0 is shown and upgraded as level 1: it displays "LV.01" and one upgrade
        // makes it 2.
        Hold(PetSlot1, PetsType.IceSpider, star: 2);
        Hold(PetSlot2, PetsType.None);
        PetSlot slot = Slot(PetSlot1);
        PetSlot empty = Slot(PetSlot2);
        Host.RunFrames(1);
        // Slot texts come from the pet's table: name, description with the damage range,
        // next-level range, level and upgrade cost.
        Assert.Equal("冰蜘蛛", slot.text_petName.text);
        Assert.Equal("在你的回合开始前对随机敌方造成18-36点伤害", slot.text_petInfo.text);
        Assert.Equal("下一级：21-40", slot.text_nextLevel.text);
        Assert.Equal("LV.01", slot.text_level.text);
        Assert.Equal("x100", slot.text_skillStone.text);
        // The slot's model is parented under the "Pets" root; an empty slot shows its lock mask.
        Assert.Equal(GameObject.Find("Pets").transform, slot.myPet.transform.parent);
        Assert.False(slot.lockMask.activeSelf);
        Assert.True(empty.lockMask.activeSelf);

        PlayerData.SaveCoins(150, 0);
        // The upgrade costs 100 coins (150 becomes 50). It plays the level-up effect, advances the
        // Pet_Up mission and raises the next cost to 200.
        slot.UpgradeButton();
        Assert.Equal(2, PetsManager.GetSlotLevel(PetSlot1));
        Assert.Equal(50, PlayerData.MyCoins);
        Assert.Equal("LV.02", slot.text_level.text);
        Assert.Equal("x200", slot.text_skillStone.text);
        Assert.True(GameObject.Find("PetLevelUpEffect").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(1, PlayerData.getMissionProgressByType(TaskType.Pet_Up));

        // 50 coins can't pay 200, so only the coin not-enough dialog is raised and the level and
        // coins stay the same.
        slot.UpgradeButton();
        Assert.Equal(new object[] { ResourceType.Coins }, shown);
        Assert.Equal(2, PetsManager.GetSlotLevel(PetSlot1));
        Assert.Equal(50, PlayerData.MyCoins);
    }

    [Fact]
    public void UpgradeToTheTopPaysDiamonds_ReleaseRefundsSixtyPercent_TheNextPetShowsItsNextLevel()
    {
        Scene.Reset();
        Obj("Pets");
        Ui<ParticleSystem>(null, "PetLevelUpEffect");
        Hold(PetSlot1, PetsType.IceSpider, star: 2, level: 9);
        PetSlot slot = Slot(PetSlot1);
        PetDeleteGroup dialog = Scene.Add<PetDeleteGroup>("PetDeleteGroup", d =>
        {
            d.backGround = Ui<Image>(d, "Bg");
            d.group = Obj("Group", d.transform, false);
        });
        Host.RunFrames(1);
        PlayerData.SaveDiamonds(100, 0);
        // From level 9 the last upgrade is paid in diamonds: 100 becomes 10, so it costs 90.
        slot.UpgradeButton();
        Assert.Equal(10, PlayerData.MyDiamonds);
        Assert.Equal("LV.Max", slot.text_level.text);
        // At max level the upgrade group and the next-level text are hidden and the max text is
        // shown.
        Assert.False(slot.transform.FindChild("UpgradeGroup").gameObject.activeSelf);
        Assert.True(slot.text_maxLevel.gameObject.activeSelf);
        Assert.False(slot.text_nextLevel.gameObject.activeSelf);
        GameObject model = slot.myPet;

        // Release opens the confirm dialog and hides the pet models.
        slot.DeleteButton();
        Assert.True(dialog.group.activeSelf);
        Assert.False(GameObject.Find("Pets"));
        dialog.OkButton();
        Host.RunFrames(1);
        // After confirming, the slot is emptied and reset to level 1 while keeping its star of 2.
        Assert.Equal(PetsType.None, PetsManager.GetSlotPet(PetSlot1));
        Assert.Equal(1, PetsManager.GetSlotLevel(PetSlot1));
        Assert.Equal(2, PetsManager.GetSlotStar(PetSlot1));
        Assert.Equal(900, PlayerData.MyCoins);     // (100+..+500) * 0.6
        Assert.Equal(10 + 180, PlayerData.MyDiamonds);  // (60+..+90) * 0.6
        // The released pet's model has been destroyed and the slot shows its lock mask.
        Assert.False(model);
        Assert.True(slot.lockMask.activeSelf);

        // Gaining a new pet and refreshing brings the slot back from the max display to level 1
        // with its next-level text.
        PetsManager.GetPet(PetsType.CoinChest, 1);
        PetsManager.OnRefreshData();
        Assert.Equal("LV.01", slot.text_level.text);
        Assert.True(slot.text_nextLevel.gameObject.activeSelf);
    }

    [Fact]
    public void BattleButtonSendsThePetAndMovesTheMarker()
    {
        Scene.Reset();
        Obj("Pets");
        Hold(PetSlot1, PetsType.CoinChest);
        Hold(PetSlot2, PetsType.IceSpider, star: 3);
        PetSlot one = Slot(PetSlot1);
        PetSlot two = Slot(PetSlot2);
        // The line marker should move to this position when slot 2 is chosen.
        two.transform.position = new Vector3(5, 1, 0);
        PetSelectLine line = Scene.Add<PetSelectLine>("Line");
        Host.RunFrames(1);

        // The battle button records the slot, the star (read back as the float 3) and the pet
        // type, and hides this slot's battle and delete buttons.
        two.BattleButton();
        Assert.Equal(PetSlot2, PetsManager.GetPetSlot());
        Assert.Equal(3f, PetsManager.GetPetStar());
        Assert.Equal(PetsType.IceSpider, PetsManager.GetTargetPet());
        Assert.False(two.battleButton.activeSelf);
        Assert.False(two.deleteButton.activeSelf);
        // The other slot keeps its battle button.
        Assert.True(one.battleButton.activeSelf);
        Assert.Equal(new Vector3(5, 1, 0), line.transform.position);
    }

    [Fact]
    public void BattleButtonOfAHuntingPetAsks_BreakingOffNeedsServerTime()
    {
        Scene.Reset();
        Obj("Pets");
        // The prompt is shown through the UI controller's small-tip camera.
        Scene.Add<UIController>("UIController", u => u.smallTipCamera = Obj("SmallTipCamera", u.transform, false));
        PromptView prompt = Scene.Add<PromptView>("PromptView", p =>
        {
            p.titleTxt = Ui<Text>(p, "Title");
            p.desText = Ui<Text>(p, "Des");
            p.sureText = Ui<Text>(p, "Sure");
            p.canelText = Ui<Text>(p, "Canel");
            p.sureButton = Ui<Button>(p, "SureButton");
            p.canelButton = Ui<Button>(p, "CanelButton");
            p.viewBg = Obj("ViewBg", p.transform);
            p.group = Obj("Group", p.transform);
        });
        Hold(PetSlot1, PetsType.IceSpider);
        PetSlot slot = Slot(PetSlot1);
        Host.RunFrames(1);
        TreasureData hunt = DataRead.getInstance().getOtherDataManager().treasureData;
        // Slot 1's pet is marked as out hunting, so sending it to battle must ask first.
        hunt.workStatus = TreasureData.TreasureStatus.Working;
        hunt.petSelect = "PetSlot1";

        slot.BattleButton();
        Assert.Equal("该宠物正在寻宝中,继续该操作将中断寻宝", prompt.desText.text);
        // Confirming without a ServerManager only shows the network-required text; the pet isn't
        // selected and the hunt keeps running.
        prompt.sureClick();
        Assert.Equal("中断寻宝需要网络连接", prompt.desText.text);
        Assert.Equal(PetsType.None, PetsManager.GetTargetPet());
        Assert.Equal(TreasureData.TreasureStatus.Working, hunt.workStatus);

        // With a ServerManager and BmobUnity present, confirming ends the hunt, saves "-1" as the
        // hunt's pet and selects the pet.
        Scene.Add<ServerManager>("ServerManager", s => s.gameObject.AddComponent<cn.bmob.api.BmobUnity>());
        slot.BattleButton();
        prompt.sureClick();
        Assert.Equal(TreasureData.TreasureStatus.Free, hunt.workStatus);
        Assert.Equal("-1", TactilePlayerData.GetString("treasure_petSelect", ""));
        Assert.Equal(PetsType.IceSpider, PetsManager.GetTargetPet());
        Assert.Equal(PetSlot1, PetsManager.GetPetSlot());
    }

    [Fact]
    public void IceSpiderTurnHitsAnEnemyWithItsStarDamage_ThenHandsTheTurnBack()
    {
        Scene.Reset();
        BattlePet(PetsType.IceSpider, 3);
        GameObject enemy = Obj("Enemy");
        // The target is tagged "Enemy" and carries a collider and Enemys with 1000 hp.
        enemy.tag = "Enemy";
        enemy.AddComponent<Collider2D>();
        Enemys target = enemy.AddComponent<Enemys>();
        target.hp = 1000;
        Random.seed = 11; // no crit

        // The pet acts, then raises the player turn once to hand the turn back.
        PetsManager.OnPetTurn();
        Host.RunSeconds(1.1f);
        // Star 3, level 1: (10+2)*2 .. (20+2)*2.3.
        Assert.InRange(1000 - target.hp, 24, 50);
        Assert.Equal(1, turns);
    }

    [Fact]
    public void FaerieDragonTurnHealsTheWeakestHero()
    {
        Scene.Reset();
        BattlePet(PetsType.FaerieDragonPet, 3);
        // Both heroes take damage (50 and 10), so the archer is the weakest.
        GameObject a = Scene.Hero(Characters.Warrior), b = Scene.Hero(Characters.Archer);
        a.SetActive(true);
        b.SetActive(true);
        Players weak = b.GetComponent<Players>(), other = a.GetComponent<Players>();
        weak.Hurt(new HitProptery(HitType.attack) { danmage = 50 });
        other.Hurt(new HitProptery(HitType.attack) { danmage = 10 });

        Random.seed = 3; // no crit
        PetsManager.OnPetTurn();
        Host.RunSeconds(1.1f);
        // Star 3, level 1: heals (8+2)*2 .. (15+2)*2.3.
        Assert.InRange(weak.player.hpMax - weak.player.hp, 50 - 39, 50 - 20);
        Assert.Equal(other.player.hpMax - 10, other.player.hp);
        Assert.Equal(1, turns);
    }

    [Fact]
    public void CoinChestHandsTheTurnBackAndDropsCoinPickupsThatAreCredited()
    {
        Scene.Reset();
        Pets chest = BattlePet(PetsType.CoinChest, 3);
        // The counter the dropped coins fly to.
        Obj("CoinPosition").transform.position = new Vector3(-3, 4, 0);
        TactilePlayerData.SetInt("PetSlot1Level", 10); // (30 + 10) * 2 = 80 %
        Random.seed = 1;

        // The chest hands the turn back straight away, before any coins are spawned.
        PetsManager.OnPetTurn();
        Assert.Equal(1, turns);
        // 23 coins are split into pickups 10 + 10 + 1 + 1 + 1, which become children of the battle
        // pet's parent.
        PetsManager.OnPetSpawnCoins(23);
        Host.RunFrames(30);
        Coins[] drops = chest.transform.parent.GetComponentsInChildren<Coins>();
        Assert.Equal(new[] { 1, 1, 1, 10, 10 }, System.Array.ConvertAll(drops, c => c.count).OrderBy(n => n));
        // Eight seconds covers the flights; all 23 coins are credited.
        Host.RunSeconds(8f);
        Assert.Equal(23, PlayerData.MyCoins);
    }

    [Fact]
    public void PetsTipLeadsToTheFreeEggThenToTheBattleButton()
    {
        Scene.Reset();
        PetsTip tip = Scene.Add<PetsTip>("PetsTip", t =>
        {
            t.closeButton = Ui<Button>(t, "Close");
            t.randomPetButton = Ui<Button>(t, "Random");
            t.upgradeButton = Ui<Button>(t, "Upgrade");
            t.battleButton = Obj("Battle", t.transform);
            t.tip1 = Obj("Tip1", t.transform, false);
            t.tipHand2 = Obj("TipHand2", t.transform, false);
        });
        // On start the first tip is shown and the close button is disabled.
        Assert.True(tip.tip1.activeSelf);
        Assert.False(tip.closeButton.enabled);

        // Showing the egg hides the first tip; closing it shows the second hand and disables the
        // random and upgrade buttons.
        PetsManager.OnShowEgg(true);
        Assert.False(tip.tip1.activeSelf);
        PetsManager.OnShowEgg(false);
        Assert.True(tip.tipHand2.activeSelf);
        Assert.False(tip.randomPetButton.enabled);
        Assert.False(tip.upgradeButton.enabled);

        // Sending a pet to battle hides the hand, re-enables all three buttons and marks the pet
        // tip as finished.
        PetsManager.OnPetToBattle();
        Assert.False(tip.tipHand2.activeSelf);
        Assert.True(tip.randomPetButton.enabled && tip.upgradeButton.enabled && tip.closeButton.enabled);
        Assert.True(PetsManager.HasFinishedPetTip());
    }
}
