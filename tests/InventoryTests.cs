/*
 * Exercises the backpack grid, the worn-equipment slots and the upgrade screens by calling the
 * slots' Down, Enter, Drag and Up handlers in the order a drag would, then reading sprites, texts
 * and saved data back. Begin runs first in every test: it resets the scene and sets the static
 * root and tip that Ui, Grid and WornSlots rely on. Fill gives each empty UI field a child object,
 * so components work without a scene file. Pieces enter through AddItem and are read back through
 * the DataRead managers. Grid cells are identified by their star sprite, and an empty cell shows
 * Slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ET = EquipType;
using static InvertroyManager;

/// <summary>Backpack, equipping by drag, worn slots, equipment guide, upgrade panels.</summary>
public class InventoryTests
{
    /// <summary>
    /// Begin sets this root; Ui parents every helper-built component under it.
    /// </summary>
    static Transform root;
    /// <summary>
    /// This single ItemTip is shared by the cells and slots, and dragging moves it to the mouse
    /// position.
    /// </summary>
    static ItemTip tip;

    /// <summary>
    /// The managers are fetched from the DataRead singleton on each use, so after ClearAll the next
    /// read comes from the save.
    /// </summary>
    static BackpackManager Bag => DataRead.getInstance().getBackpackManager();
    static UpEquipDataManager Up => DataRead.getInstance().getUpEquipDataManager();
    static MyEquip Piece(string id) => DataRead.getInstance().getEquipDataManager().getMyEquip(id);
    /// <summary>
    /// Returns null when the hero wears nothing of that type.
    /// </summary>
    static MyEquip Worn(ET t, Characters c = Characters.Warrior) => DataRead.getInstance().getPlayerEquipManager().getMyEquipByEquipType(c, t);
    /// <summary>
    /// Maps images to sprite names; an image without a sprite throws a NullReferenceException.
    /// </summary>
    static string[] Models(IEnumerable<Image> images) => images.Select(i => i.sprite.name).ToArray();

    /// <summary>A fresh scene past the tutorial, on the Warrior's character screen.</summary>
    static void Begin()
    {
        Scene.Reset();
        PlayerData.TargetLevel = 6;
        // Case-and-package is the backpack mode; the upgrade screen switches away from it, and
        // BackTo restores it.
        InvertroyManager.operType = OperType.OperType_CaseAndPackage;
        InvertroyManager.SetCharacter(Characters.Warrior);
        root = Scene.Add<Camera>("PlayerInfoCamera").transform;
        tip = Ui<ItemTip>("ItemTip", t => t.gameObject.AddComponent<Image>());
        Ui<EnterExitWork>("DropArea");
    }

    /// <summary>
    /// Adds T under root, so Begin must have set root first.
    /// </summary>
    static T Ui<T>(string name, Action<T> setup = null) where T : Component =>
        Scene.Add<T>(name, c => { c.transform.SetParent(root); setup?.Invoke(c); });

    /// <summary>
    /// Puts the component on a new child named after the field, so each filled field is a separate
    /// child of its owner.
    /// </summary>
    static Component Part(Component parent, string name, Type type)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent(type);
    }

    static T Part<T>(Component parent, string name) where T : Component => (T)Part(parent, name, typeof(T));

    /// <summary>Sets every unset GameObject or component field, as the inspector would.</summary>
    static void Fill(Component c, ItemTip itemTip = null)
    {
        // itemTip is assigned first, even when the tip is null. A given tip makes the loop skip
        // the field, while a null one leaves it to be filled like any other component field.
        c.GetType().GetField("itemTip")?.SetValue(c, itemTip);
        foreach (var f in c.GetType().GetFields())
        {
            // Fields that are already wired are kept; Unity's overloaded != also treats destroyed
            // objects as unset.
            if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
            // A GameObject field gets a child with a Button, so a test can invoke its onClick, as
            // the guide test does with gotoBuy.
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, Part<Button>(c, f.Name).gameObject);
            else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, Part(c, f.Name, f.FieldType));
        }
    }

    /// <summary>
    /// Builds n cells in order, with index 0..n-1, all sharing the test's tip.
    /// </summary>
    static InventroyCreator Grid(int n) => Ui<InventroyCreator>("Grid", c =>
    {
        c.slots = new List<InventroySlot>();
        for (int i = 0; i < n; i++)
        {
            InventroySlot s = Part<InventroySlot>(c, "Cell" + i);
            s.index = i;
            Fill(s, tip);
            c.slots.Add(s);
        }
    });

    static string[] Stars(InventroyCreator grid) => Models(grid.slots.Select(s => s.star));

    /// <summary>
    /// Finds a cell by sprite name; First throws if no cell shows that model.
    /// </summary>
    static InventroySlot Cell(InventroyCreator grid, string model) => grid.slots.First(s => s.star.sprite.name == model);

    /// <summary>The worn slots Body..Skin and the strengthen target, each object named after its slot.</summary>
    static Dictionary<ET, PlayerEquipSlot> WornSlots() =>
        ((ET[])Enum.GetValues(typeof(ET))).ToDictionary(t => t, t =>
            Ui<PlayerEquipSlot>(PlayerEquipManager.getEquipSlotName(t), s =>
            {
                // There is one slot per EquipType value, Strengthen included. The tests read the
                // first five as Body, OffHand, Ring, Shield and Skin.
                s.equipType = t;
                s.itemTip = tip;
                s.icon = Part<Image>(s, "icon");
                s.star = Part<Image>(s, "star");
            }));

    /// <summary>
    /// EquipGroupSwitch gets the worn icons; the tests that check the red marks call this first.
    /// </summary>
    static void Marks(Dictionary<ET, PlayerEquipSlot> worn) => Ui<EquipGroupSwitch>("EquipGroup", g =>
    {
        g.slots = new List<Image>();
        g.equipSlots = worn.Values.Select(s => s.icon).ToArray();
    });

    /// <summary>
    /// True where a worn slot's icon is red, meaning the held piece can't go in that slot.
    /// </summary>
    static bool[] Red(Dictionary<ET, PlayerEquipSlot> worn) =>
        worn.Values.Take(5).Select(s => s.icon.color == Color.red).ToArray();

    static Players Hero(Characters c)
    {
        // Adds PlayerEquips and activates the hero; the tests then read its damage, hp and
        // skeleton attachments.
        GameObject go = Scene.Hero(c);
        go.AddComponent<PlayerEquips>();
        go.SetActive(true);
        return go.GetComponent<Players>();
    }

    /// <summary>The camera switch; the upgrade screen with four feed slots and the select slot 999.</summary>
    static UIController Screens(out UpEquip up)
    {
        // A lambda can't assign an out parameter, so the screen passes through this local.
        UpEquip screen = null;
        UIController ui = Scene.Add<UIController>("UIController", u =>
        {
            u.playerSelectCamera = new GameObject("PlayerSelectCamera");
            u.uiCamera = new GameObject("UICamera");
            u.playerInfoCamera = new GameObject("CharacterScreen");
            u.upEquipCamera = new GameObject("UpEquipCamera");
            // The upgrade screen starts hidden, and opening it is checked through this object's
            // activeSelf.
            u.upEquipCamera.SetActive(false);
            u.upEquipCamera.transform.SetParent(root);
            screen = u.upEquipCamera.AddComponent<UpEquip>();
            // Fill gives UpEquip its texts and images before the feed and select slots are built
            // as further children.
            Fill(screen);
            screen.upSlots = Enumerable.Range(0, 4).Select(i =>
            {
                UpgradeSlot s = Part<UpgradeSlot>(screen, "Feed" + i);
                // slotIndex 0..3 lines up with the Up.isEmpty(i) checks the tests make.
                s.slotIndex = i;
                Fill(s, tip);
                return s;
            }).ToArray();
            UpgradeSelectSlot select = Part<UpgradeSelectSlot>(screen, "Select");
            Fill(select, tip);
            select.star.name = "999";
        });
        up = screen;
        return ui;
    }

    [Fact]
    public void GridShowsTheSortedBackpackWithEmptyCellsBadgesAndCounts()
    {
        Begin();
        AddItem("cloth_armor");
        AddItem("Strengthen1", 3);
        AddItem("iron_sword");
        // Backpack entry 0 is the cloth armor, and 10 exp lifts it to +1.
        Bag.getAllBackInfoList()[0].myEquip.addExp(10);
        InventroyCreator grid = Grid(4);

        // The order puts the sword before the armor and the stones last, whatever the add order;
        // counts show only on stacks.
        Assert.Equal(new[] { "iron_sword", "cloth_armor", "Strengthen1", "Slot" }, Stars(grid));
        Assert.Equal(new[] { "0", "+1", "0", "0" }, Models(grid.slots.Select(s => s.lvIcon)));
        Assert.Equal(new[] { "", "", "3", "" }, grid.slots.Select(s => s.numTxt.text));
    }

    [Fact]
    public void AddedPiecesStackOrGetAnEntryEachAndAreReadBackFromTheSave()
    {
        Begin();
        InventroyCreator grid = Grid(3);
        // Stones stack into one entry, 2 + 3 = 5, while the two swords become two entries of one
        // each.
        AddItem("Strengthen1", 2);
        AddItem("Strengthen1", 3);
        AddItem("iron_sword", 2);
        Assert.Equal("5", Cell(grid, "Strengthen1").numTxt.text);
        // back.key is the piece's id, used to look up its data.
        string sword = Cell(grid, "iron_sword").back.key;
        Piece(sword).addExp(7);

        // ClearAll drops the loaded data, so the next reads come from the save: three entries
        // counted 1, 1 and 5, and the sword's 7 exp.
        DataRead.getInstance().ClearAll();
        Assert.Equal(new[] { 1, 1, 5 }, Bag.getAllBackInfoList().Select(b => b.count).OrderBy(n => n));
        Assert.Equal(7, Piece(sword).upExp);
    }

    [Fact]
    public void AFullBackpackStillStacksStonesButDropsNewPieces()
    {
        Begin();
        AddItem("Strengthen1");
        // One stone entry comes first, then more swords than fit, so the grid ends with gridTotal
        // entries.
        AddItem("iron_sword", MySettings.gridTotal);
        // A further stone still stacks onto the existing entry, 1 + 2 = 3, while Strengthen2,
        // which would need a new entry, is dropped.
        AddItem("Strengthen1", 2);
        AddItem("Strengthen2");

        List<Backpack> backs = Bag.getAllBackInfoList();
        Assert.Equal(MySettings.gridTotal, backs.Count);
        Assert.Equal(3, backs.Single(b => b.myEquip.equipModel == "Strengthen1").count);
        // The saved piece list also holds gridTotal pieces, so the dropped pieces were never
        // saved.
        Assert.Equal(MySettings.gridTotal, JsonConvertor<string>.Json2ObjectGroup(AES.AESDecrypt(TactilePlayerData.GetString("myEquipList"))).Count);
    }

    [Fact]
    public void PickingUpAPieceShowsItsInfoMarksWrongSlotsAndHidesTheTutorialHand()
    {
        Begin();
        // With the equip step already finished, picking up a piece hides the tutorial hand.
        HelpManager.HasFinishedEquip = 1;
        Hero(Characters.Warrior);
        var worn = WornSlots();
        Marks(worn);
        // The box stays inactive until the displayer is filled and the infos component is added,
        // because Unity calls Awake on an inactive object's components only when it is activated.
        GameObject box = new GameObject("ItemInfos", typeof(RectTransform));
        box.SetActive(false);
        EquipDisplayer info = box.AddComponent<EquipDisplayer>();
        Fill(info);
        info.colors = Enumerable.Repeat(Color.white, 5).ToList();
        box.AddComponent<InventroyItemInfos>();
        box.SetActive(true);
        EquipTipHand hand = Ui<EquipTipHand>("Hand");
        InventroyCreator grid = Grid(1);
        AddItem("iron_sword");
        // A frame runs so the new sword is in the cell before it is picked up.
        Host.RunFrames(1);

        InventroySlot cell = grid.slots[0];
        cell.Down();
        Assert.False(hand.gameObject.activeSelf);
        Assert.Equal("铁剑", info.nameText.text);
        Assert.Equal("伤害:12 - 18\n力量:4\n暴击:2\n可转化经验:40", info.mainPropText.text);
        Assert.Equal("职业： 战士", info.classText.text);
        // Only OffHand is left unmarked, the one slot the Warrior's sword fits.
        Assert.Equal(new[] { true, false, true, true, true }, Red(worn));

        // Dragging puts the tip at the mouse, and releasing clears the marks.
        Input.mousePosition = new Vector3(3, 4, 0);
        cell.Drag();
        Assert.Equal(new Vector3(3, 4, 0), tip.transform.position);
        cell.Up();
        Assert.Equal(new bool[5], Red(worn));
    }

    [Fact]
    public void DroppingOnAWornSlotEquipsReturnsTheOldPieceAndDraggingOffUnequips()
    {
        Begin();
        Players hero = Hero(Characters.Warrior);
        var worn = WornSlots();
        PlayerEquipSlot hand = worn[ET.OffHand];
        InventroyCreator grid = Grid(2);
        AddItem("iron_sword", 2);
        Host.RunFrames(1);
        int tips = 0;
        HelpManager.FinishedEquipTip counter = () => tips++;
        HelpManager._finishedEquipTip += counter;
        string first = grid.slots[0].back.key, second = grid.slots[1].back.key;
        // A drag is Down on the source, Enter on the target, then Up on the source.
        grid.slots[0].Down(); hand.Enter(); grid.slots[0].Up();
        Assert.Equal(first, Worn(ET.OffHand).Id);
        // The minimum damage with the sword is 6 + 4 + 12 = 22: the hero's base 6 plus the 4
        // strength and 12 damage listed on the sword.
        Assert.Equal(6 + 4 + 12f, hero.player.danmage.x);
        Assert.Equal("iron_sword", hero.ani.skeleton.Attachments["offhand"]);
        Assert.Equal("iron_sword", hand.icon.sprite.name);

        // Dropping the second sword from cell 0 swaps the pieces: it is worn, and the first
        // returns to cell 0.
        grid.slots[0].Down(); hand.Enter(); grid.slots[0].Up();
        HelpManager._finishedEquipTip -= counter;
        Assert.Equal(second, Worn(ET.OffHand).Id);
        Assert.Equal(first, grid.slots[0].back.key);
        // The equip step is marked finished once, and its tip event fires once, though two equips
        // were made.
        Assert.Equal((1, 1), (HelpManager.HasFinishedEquip, tips));

        // Dragging the worn piece onto a grid cell unequips it: there are two entries again,
        // damage drops back to 6, and the slot shows its empty icon.
        hand.Donw(); grid.slots[1].Enter(); hand.Up();
        Assert.Null(Worn(ET.OffHand));
        Assert.Equal(2, Bag.getAllBackInfoList().Count);
        Assert.Equal(6f, hero.player.danmage.x);
        Assert.Equal("offhand", hand.icon.sprite.name);
    }

    [Fact]
    public void WrongClassOrTypeIsRefusedAndAnAssassinWearsSkinInTheShieldSlot()
    {
        Begin();
        Players hero = Hero(Characters.Assassin);
        hero.player.UnlockPlayer();
        var worn = WornSlots();
        Marks(worn);
        InventroyCreator grid = Grid(3);
        AddItem("hunter_bow");
        AddItem("iron_sword");
        AddItem("shadow_cloak");
        Host.RunFrames(1);

        // As the Warrior, the bow is refused in OffHand and the sword in Body, and all three
        // pieces stay in the backpack.
        InvertroyManager.SetCharacter(Characters.Warrior);
        InventroySlot bow = Cell(grid, "hunter_bow"), sword = Cell(grid, "iron_sword");
        bow.Down(); worn[ET.OffHand].Enter(); bow.Up();
        sword.Down(); worn[ET.Body].Enter(); sword.Up();
        Assert.Equal(3, Bag.getAllBackInfoList().Count);
        Assert.Null(Worn(ET.OffHand));
        Assert.Null(Worn(ET.Body));

        InvertroyManager.SetCharacter(Characters.Assassin);
        InventroySlot cloak = Cell(grid, "shadow_cloak");
        // For the Assassin the cloak marks Body, OffHand and Ring red, leaving Shield and Skin;
        // dropping it in Shield fills the shield attachment.
        cloak.Down();
        Assert.Equal(new[] { true, true, true, false, false }, Red(worn));
        worn[ET.Shield].Enter(); cloak.Up();
        Assert.Equal("shadow_cloak", Worn(ET.Shield, Characters.Assassin).equipModel);
        Assert.Equal("shadow_cloak", hero.ani.skeleton.Attachments["shield"]);
    }

    [Fact]
    public void WornSlotsShowTheWornPiecesAndTheHeroIsDressedWithTheirStats()
    {
        Begin();
        AddItem("cloth_armor");
        MyEquip cloth = Bag.getAllBackInfoList()[0].myEquip;
        cloth.addExp(10);
        // The armor is taken from the backpack and worn through the manager directly before the
        // heroes exist, so they are dressed from the saved data when built.
        Bag.takeOut(cloth.Id, 1);
        DataRead.getInstance().getPlayerEquipManager().putInEquip(Characters.Warrior, cloth.Id, ET.Body);
        Players hero = Hero(Characters.Warrior);
        Players mage = Hero(Characters.Mage);
        var worn = WornSlots();
        Host.RunFrames(1);

        Assert.Equal("cloth_armor", hero.ani.skeleton.SkinName);
        Assert.Equal(10 * (5 + 3) + 55, hero.player.hpMax);  // level 2: hp 50 and sta 2 grow 10 %, rounded up
        Assert.Equal(new[] { "cloth_armor", "offhand", "ring", "shield", "skin" }, Models(worn.Values.Take(5).Select(s => s.icon)));
        // The worn armor keeps the +1 it got from 10 exp.
        Assert.Equal("+1", worn[ET.Body].star.sprite.name);

        // Switching to the Mage scales the Ring slot to zero.
        MenuManager.OnPlayerSwitch(mage, mage.GetComponent<CharacterLocalization>());
        Assert.Equal(Vector3.zero, worn[ET.Ring].transform.localScale);
    }

    [Fact]
    public void EquipGuideShowsTheItemAndOffersBuyingOrTheFightOnceItsDropLevelIsClear()
    {
        Begin();
        Manager.difficultyLevel = 0;
        EquipGuide guide = Ui<EquipGuide>("EquipGuide", g =>
        {
            Fill(g);
            g.itemColors = Enumerable.Repeat(Color.white, 5).ToList();
        });
        Assert.Equal(("皮甲", "在1-6掉落", " 战士 弓箭手 法师 刺客", "20"), (guide.name.text, guide.from.text, guide.zhiye.text, guide.toExp.text));
        Assert.Equal((true, false, false, true), (guide.gotoBuy.activeSelf, guide.cantFight.activeSelf, guide.canFight.activeSelf, guide.weaponContent.activeSelf));

        // Item 1001 drops at level 1: until that level is cleared the guide shows cantFight, and
        // after setClear(1, 0) it shows canFight.
        guide.selectItem(1001);
        Assert.Equal((false, true, false), (guide.gotoBuy.activeSelf, guide.cantFight.activeSelf, guide.canFight.activeSelf));
        DataRead.getInstance().getPassDataManager().setClear(1, 0);
        guide.selectItem(1001);
        Assert.True(guide.canFight.activeSelf);

        LevelInfos shown = null;
        MenuManager.LevelInfoHandler handler = i => shown = i;
        MenuManager._levelInfo += handler;
        // Opening the receive panel sets level 1 and raises the level-info event with the
        // manager's level info.
        guide.OpenReceivePanel();
        MenuManager._levelInfo -= handler;
        Assert.Equal(1, Manager.levelId);
        Assert.Same(Manager.levelInfo, shown);

        // The ring tab shows its content and select button and hides the weapon content.
        guide.selectTab("ring");
        Assert.Equal((true, true, false), (guide.ringContent.activeSelf, guide.ringSelectBtn.activeSelf, guide.weaponContent.activeSelf));
        // Buying an item with no clear drop level opens its gift tab (1046: tab 3).
        Ui<UIController>("UI", u => u.giftCameraPrefab = Scene.GiftPanelPrefab());
        guide.selectItem(1046);
        guide.gotoBuy.GetComponent<Button>().onClick.Invoke();
        GiftManager gift = UnityEngine.Object.FindObjectOfType<GiftManager>();
        Assert.True(gift.giftContents[3].content.activeSelf);
        Assert.Equal(620, gift.giftContents[3].scrollContent.anchoredPosition.y);
    }

    [Fact]
    public void TheStrengthenTargetOpensTheUpgradeScreenWhereFeedIsPutInAndEveryPieceGoesBack()
    {
        Begin();
        Hero(Characters.Warrior);
        var worn = WornSlots();
        InventroyCreator grid = Grid(6);
        UIController ui = Screens(out UpEquip up);
        Scene.Add<Settings>("Settings");
        AddItem("cloth_armor");
        string cloth = grid.slots[0].back.key;
        Host.RunFrames(1);
        // The armor is worn before the rest is added, so the grid then holds the stones, the
        // sword, the leather armor and the ring.
        grid.slots[0].Down(); worn[ET.Body].Enter(); grid.slots[0].Up();
        AddItem("Strengthen1", 2);
        AddItem("iron_sword");
        AddItem("leather_armor");
        AddItem("copper_ring");

        // Dragging the worn armor onto the Strengthen slot opens the upgrade screen within the 0.3
        // s of frames and switches the mode to upgrade.
        worn[ET.Body].Donw(); worn[ET.Strengthen].Enter(); worn[ET.Body].Up();
        Host.RunSeconds(0.3f);
        Assert.Equal((true, false, OperType.upgrade), (ui.upEquipCamera.activeSelf, ui.playerInfoCamera.activeSelf, InvertroyManager.operType));
        Assert.Equal(("cloth_armor", "升级需要经验:10", "可获得经验:0"), (up.selectImage.sprite.name, up.upNeedExpTxt.text, up.expTxt.text));

        // The one-key fill puts in four feeds: the two stones, the ring and the leather armor.
        // They give 130 exp for 1300 coins, which is 10 coins per exp.
        up.OneKeyPutIn();
        Assert.Equal(new[] { "Strengthen1", "Strengthen1", "copper_ring", "leather_armor" }, Models(up.upSlots.Select(s => s.star)));
        Assert.Equal(("可获得经验:130", "1300"), (up.expTxt.text, up.costTxt.text));
        UpgradeSlot feed = up.upSlots[2];
        // Dragging feed 2 to an empty cell returns the ring and lowers the exp from 130 to 120.
        feed.Down(); grid.slots[5].Enter(); feed.Up();
        Assert.Equal(("Slot", "可获得经验:120"), (feed.star.sprite.name, up.expTxt.text));

        InventroySlot sword = Cell(grid, "iron_sword");
        // Dropping the sword on the select slot makes it the target and removes it from the grid;
        // the worn armor stays on.
        sword.Down(); up.GetComponentInChildren<UpgradeSelectSlot>().Enter(); sword.Up();
        Assert.Equal("iron_sword", Piece(Up.needUpEquipId).equipModel);
        Assert.DoesNotContain("iron_sword", Stars(grid));
        Assert.Equal(cloth, Worn(ET.Body).Id);

        // BackTo returns to the character screen and backpack mode. After a refresh every feed is
        // back in the grid, and the upgrade state is cleared to Slot with four empty feeds.
        up.BackTo();
        Assert.Equal((false, true, OperType.OperType_CaseAndPackage), (ui.upEquipCamera.activeSelf, ui.playerInfoCamera.activeSelf, InvertroyManager.operType));
        grid.allSlotsRefrash();
        Assert.Equal(new[] { "iron_sword", "leather_armor", "copper_ring", "Strengthen1", "Slot" }, Models(grid.slots.Take(5).Select(s => s.star)));
        Assert.Equal("2", grid.slots[3].numTxt.text);
        Assert.True(Up.needUpEquipId == "Slot" && Enumerable.Range(0, 4).All(Up.isEmpty));
    }

    [Fact]
    public void UpgradeNeedsTheCoinsThenConsumesTheFeedAndStopsAtTheMaxLevel()
    {
        Begin();
        Grid(4);
        UIController ui = Screens(out UpEquip up);
        AddItem("cloth_armor");
        AddItem("Strengthen1", 2);
        // Gets the ids of the armor entry and the stone stack from the backpack by item id.
        string cloth = Bag.getPropListById(ItemType.Equip, 1001)[0], stone = Bag.getPropListById(ItemType.Equip, 1501)[0];
        Bag.takeOut(cloth, 1);
        // The armor leaves the backpack and becomes the target before the screen is opened, as the
        // strengthen drag would do.
        Up.setNeedUpEquipId(cloth, 0);
        ui.showUpEquipCamera();
        Host.RunFrames(1);
        up.OneKeyPutIn();
        // 999 coins can't pay 1000 for the two stones' 100 exp, so the tip shows and the feed
        // stays.
        PlayerData.SaveCoins(999, 0);
        ResourceType? lacking = null;
        SmallTipsManager.ShowNotEnoughHandler handler = (type, open) => lacking = type;
        SmallTipsManager._showNotEnough += handler;
        up.UpgradeButton();
        SmallTipsManager._showNotEnough -= handler;
        Assert.Equal(ResourceType.Coins, lacking);
        Assert.False(Up.isEmpty(1));

        // Adding 1 makes 1000, which is spent in full: the stones are gone, and the armor holds
        // 100 exp.
        PlayerData.SaveCoins(1, 0);
        up.UpgradeButton();
        Assert.Equal(0, PlayerData.MyCoins);
        Assert.Null(MyEquip.getMyEquipData(stone));
        Assert.Equal(100, MyEquip.getMyEquipData(cloth).upExp);
        Assert.Equal(1, PlayerData.getMissionProgressByType(TaskType.Equip_Up));
        while (up.expTxt.text.StartsWith("可获得经验")) Host.RunFrames(1);
        Assert.Equal("0/10", up.expTxt.text);  // both icons have landed: the count-up starts once, from the old exp
        // After two more seconds the effect plays, and the armor shows +4 and needs 50 exp for the
        // next level.
        Host.RunSeconds(2f);
        Assert.True(up.effect.isPlaying);
        Assert.Equal(("+4", "升级需要经验:50"), (up.selectStar.sprite.name, up.upNeedExpTxt.text));

        // A Strengthen3 with enough coins takes the armor to +9, the maximum, where no more exp is
        // needed.
        AddItem("Strengthen3");
        up.OneKeyPutIn();
        PlayerData.SaveCoins(10000, 0);
        up.UpgradeButton();
        Host.RunSeconds(3f);
        Assert.Equal(("+9", "升级需要经验:0"), (up.selectStar.sprite.name, up.upNeedExpTxt.text));
        Assert.StartsWith("强化:+9(Max)", up.currentTxt.text);
    }

    [Fact]
    public void EmptySlotsAndStonesAreNotTakenAsThePieceToUpgradeOrIntoTheBackpack()
    {
        Begin();
        InventroyCreator grid = Grid(4);
        UIController ui = Screens(out UpEquip up);
        AddItem("iron_sword");
        AddItem("Strengthen1", 2);
        string sword = Cell(grid, "iron_sword").back.key, stone = Cell(grid, "Strengthen1").back.key;
        Bag.takeOut(sword, 1);
        Up.setNeedUpEquipId(sword, 0);
        ui.showUpEquipCamera();
        Host.RunFrames(1);
        Image select = up.GetComponentInChildren<UpgradeSelectSlot>().star;
        InventroySlot stones = Cell(grid, "Strengthen1");
        // Stones dropped on the select slot don't become the target.
        stones.Down(); up.GetComponentInChildren<UpgradeSelectSlot>().Enter(); stones.Up();
        // Drop calls the manager's select and target steps directly, so empty cells can be moved
        // without the Down and Up handlers.
        void Drop(Image from, Image to) { SetSelectSlot(from); SetTargetSlot(to); moveItemOver(); ClearSelectSlot(); }
        // Cell 3 is empty: dropping it on the select slot keeps the sword, and an empty feed
        // dropped on the cell adds nothing.
        Drop(grid.slots[3].star, select);
        Drop(up.upSlots[0].star, grid.slots[3].star);
        // The target is still the sword, with 2 stones and a single backpack entry, the stone
        // stack.
        Assert.Equal((sword, 2, 1), (Up.needUpEquipId, Bag.getPropCount(stone), Bag.getAllBackInfoList().Count));
    }

    [Fact]
    public void OlderUpgradePanelSlidesInAndShowsItsHowToOnlyOnce()
    {
        Begin();
        UpgradeGroup group = Ui<UpgradeGroup>("UpgradeGroup", g =>
        {
            Fill(g);
            g.inventroyGroup.SetActive(false);
            g.howToUpgrade.SetActive(false);
            // The panel starts 500 up, and a second of frames slides it down to zero.
            g.transform.localPosition = new Vector3(0, 500, 0);
        });
        Settings settings = Scene.Add<Settings>("Settings");
        Host.RunFrames(1);

        // The first open shows the how-to and saves HowToUpgrade = 1, so later opens skip it.
        settings.UpgradeButton();
        Host.RunSeconds(1f);
        Assert.Equal(Vector3.zero, group.transform.localPosition);
        Assert.True(group.inventroyGroup.activeSelf && group.howToUpgrade.activeSelf);
        Assert.Equal(1, TactilePlayerData.GetInt("HowToUpgrade"));

        group.HowToCloseButton();
        // Closing through the event hides the inventory within a second; reopening then shows
        // neither the how-to nor the upgrade button.
        MenuManager.OnShowUpgrade(false);
        Host.RunSeconds(1f);
        Assert.False(group.inventroyGroup.activeSelf);
        settings.UpgradeButton();
        Host.RunSeconds(1f);
        Assert.False(group.howToUpgrade.activeSelf || group.upgradeButton.activeSelf);
    }
}
