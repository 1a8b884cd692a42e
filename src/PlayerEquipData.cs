using System.Collections.Generic;

/// <summary>
/// The equipment one character wears: an equipment Id per worn slot, saved under
/// "&lt;Character&gt;&lt;slot name&gt;" (e.g. "Warriorbody"), beside the "&lt;Character&gt;&lt;slot name&gt;Star"
/// key of PlayerEquipSlot.
/// </summary>
public class PlayerEquipData
{
    private static EquipType[] _equipTypes = new EquipType[]
    {
        EquipType.Body, EquipType.OffHand, EquipType.Ring, EquipType.Shield, EquipType.Skin
    };

    /// <summary>
    /// The worn slot types in dressing order; Body comes first because it sets the whole skin,
    /// which the other slots' attachments then change.
    /// </summary>
    public static EquipType[] getEquipTypes()
    {
        return _equipTypes;
    }

    private Characters _character;
    private Dictionary<EquipType, string> _equipIds;

    public PlayerEquipData(Characters character)
    {
        _character = character;
        _equipIds = new Dictionary<EquipType, string>();
        foreach (EquipType equipType in _equipTypes)
        {
            _equipIds[equipType] = TactilePlayerData.GetString(getKey(equipType), MySettings.emptyGridName);
        }
    }

    /// <summary>
    /// "Slot" when nothing is worn there.
    /// </summary>
    public string getEquipId(EquipType equipType)
    {
        return _equipIds[equipType];
    }

    public void setEquipId(EquipType equipType, string equipId)
    {
        _equipIds[equipType] = equipId;
        TactilePlayerData.SetString(getKey(equipType), equipId);
    }

    private string getKey(EquipType equipType)
    {
        return _character.ToString() + PlayerEquipManager.getEquipSlotName(equipType);
    }
}
