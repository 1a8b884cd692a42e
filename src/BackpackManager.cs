using System.Collections.Generic;

/// <summary>
/// The backpack, and the slot numbering shared by every slot Image (each named by its index):
/// backpack cells 0..99 (MySettings.gridTotal), worn slots 100 + EquipType (Body 100, OffHand 101,
/// Ring 102, Shield 103, Skin 104), the strengthen target of the character screen 105, the upgrade
/// feed slots 200..203 (UpEquipDataManager) and the upgrade select slot 999.
/// The backpack holds every owned equipment piece ("myEquipList") that no character wears; a
/// stack's count is saved under "myEquipCount_&lt;Id&gt;" when it is not 1.
/// </summary>
public class BackpackManager
{
    public const int wearIndexStart = 100;

    private List<Backpack> _backs;

    public BackpackManager()
    {
        _backs = new List<Backpack>();
        EquipDataManager equipDataManager = DataRead.getInstance().getEquipDataManager();
        List<string> wearIds = DataRead.getInstance().getPlayerEquipManager().getAllWearEquipIds();
        string json = TactilePlayerData.GetString("myEquipList", null);
        if (json == null || json.Length == 0)
        {
            return;
        }
        List<string> myEquipList = JsonConvertor<string>.Json2ObjectGroup(AES.AESDecrypt(json));
        foreach (string equipId in myEquipList)
        {
            MyEquip myEquip = equipDataManager.getMyEquip(equipId);
            if (myEquip != null && !wearIds.Contains(equipId))
            {
                Backpack back = new Backpack();
                back.key = equipId;
                back.id = myEquip.getEquipData().id;
                back.itemType = ItemType.Equip;
                back.count = TactilePlayerData.GetInt(getCountKey(equipId), 1);
                _backs.Add(back);
            }
        }
    }

    #region slot numbering

    public static bool isInBackpack(int index)
    {
        return index >= 0 && index < MySettings.gridTotal;
    }

    /// <summary>
    /// The strengthen target (105) is not a worn slot.
    /// </summary>
    public static bool isPlayerWearEquipIndex(int index)
    {
        return index >= wearIndexStart && index < getStrengthenEquipIndex();
    }

    public static EquipType getPlayerWearEquipTypeByIndex(int index)
    {
        return (EquipType)(index - wearIndexStart);
    }

    public static int getPlayerWearEquipIndex(EquipType equipType)
    {
        return wearIndexStart + (int)equipType;
    }

    public static int getStrengthenEquipIndex()
    {
        return getPlayerWearEquipIndex(EquipType.Strengthen);
    }

    #endregion

    /// <summary>
    /// A copy of the entries, in the order they were put in.
    /// </summary>
    public List<Backpack> getAllBackInfoList()
    {
        return new List<Backpack>(_backs);
    }

    /// <summary>
    /// Keys of the entries holding that table id.
    /// </summary>
    public List<string> getPropListById(ItemType itemType, int tableId)
    {
        List<string> keys = new List<string>();
        foreach (Backpack back in _backs)
        {
            if (back.itemType == itemType && back.id == tableId)
            {
                keys.Add(back.key);
            }
        }
        return keys;
    }

    /// <summary>
    /// Adds count to the entry under key, or makes a new entry; tableId -1 takes the id from the
    /// equipment piece. There is no room check: the callers check hasEmpty where it matters.
    /// </summary>
    public void putIn(string key, int tableId, int count, ItemType itemType)
    {
        Backpack back = getBack(key);
        if (back == null)
        {
            back = new Backpack();
            back.key = key;
            back.id = tableId != -1 ? tableId : DataRead.getInstance().getEquipDataManager().getMyEquip(key).getEquipData().id;
            back.itemType = itemType;
            _backs.Add(back);
        }
        back.count += count;
        saveCount(back);
    }

    /// <summary>
    /// Removes up to count from the entry under key (the entry goes when it reaches 0) and
    /// returns how many were taken.
    /// </summary>
    public int takeOut(string key, int count)
    {
        Backpack back = getBack(key);
        if (back == null)
        {
            return 0;
        }
        if (count > back.count)
        {
            count = back.count;
        }
        back.count -= count;
        if (back.count == 0)
        {
            _backs.Remove(back);
        }
        saveCount(back);
        return count;
    }

    public bool hasEmpty()
    {
        return _backs.Count < MySettings.gridTotal;
    }

    public bool isEmpty()
    {
        return _backs.Count == 0;
    }

    public int getPropCount(string key)
    {
        Backpack back = getBack(key);
        if (back == null)
        {
            return 0;
        }
        return back.count;
    }

    private Backpack getBack(string key)
    {
        foreach (Backpack back in _backs)
        {
            if (back.key == key)
            {
                return back;
            }
        }
        return null;
    }

    /// <summary>
    /// Only counts other than 1 are saved; an emptied stack loses its key, so a piece that left
    /// the backpack without being deleted (e.g. on the upgrade screen when the game quits) comes
    /// back as one.
    /// </summary>
    private void saveCount(Backpack back)
    {
        if (back.count == 1 || back.count == 0)
        {
            TactilePlayerData.DeleteKey(getCountKey(back.key));
        }
        else
        {
            TactilePlayerData.SetInt(getCountKey(back.key), back.count);
        }
    }

    private static string getCountKey(string key)
    {
        return "myEquipCount_" + key;
    }
}
