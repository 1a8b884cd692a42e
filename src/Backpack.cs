using System;

/// <summary>
/// One backpack entry: an owned equipment piece, or a stack of Strengthen items sharing one
/// equipment Id. Sorted by quality (highest first), then table id, then experience (highest first).
/// </summary>
public class Backpack : IComparable<Backpack>
{
    public string key;
    public int id;
    public ItemType itemType;
    public int count;

    /// <summary>
    /// The owned piece under key; null for an empty cell or a non-equipment entry.
    /// </summary>
    public MyEquip myEquip
    {
        get { return DataRead.getInstance().getEquipDataManager().getMyEquip(key); }
    }

    /// <summary>
    /// The entry shown in a grid cell past the end of the backpack.
    /// </summary>
    public static Backpack getEmptyBack()
    {
        return new Backpack() { key = MySettings.emptyGridName, id = -1, itemType = ItemType.Equip, count = 0 };
    }

    public int CompareTo(Backpack other)
    {
        if (itemType != ItemType.Equip || other.itemType != ItemType.Equip)
        {
            return id.CompareTo(other.id);
        }
        MyEquip equip = myEquip;
        MyEquip otherEquip = other.myEquip;
        int quality = equip.getEquipData().quality;
        int otherQuality = otherEquip.getEquipData().quality;
        if (quality != otherQuality)
        {
            return otherQuality.CompareTo(quality);
        }
        if (id != other.id)
        {
            return id.CompareTo(other.id);
        }
        return otherEquip.upExp.CompareTo(equip.upExp);
    }
}
