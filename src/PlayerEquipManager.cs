using System.Collections.Generic;

/// <summary>
/// Worn equipment of every character. Worn slots are addressed by EquipType or by their shared
/// slot index (see BackpackManager); an empty slot holds "Slot".
/// </summary>
public class PlayerEquipManager
{
    private Dictionary<Characters, PlayerEquipData> _playerEquipDic;

    public PlayerEquipManager()
    {
        _playerEquipDic = new Dictionary<Characters, PlayerEquipData>();
        foreach (Characters character in System.Enum.GetValues(typeof(Characters)))
        {
            if (character != Characters.None)
            {
                _playerEquipDic[character] = new PlayerEquipData(character);
            }
        }
    }

    /// <summary>
    /// The Spine slot of that equipment type, also the sprite of the empty slot and the name of
    /// the PlayerEquipSlot object: the type name in lower case ("body", "offhand", ...).
    /// </summary>
    public static string getEquipSlotName(EquipType equipType)
    {
        return equipType.ToString().ToLower();
    }

    /// <summary>
    /// Null when nothing is worn in that slot.
    /// </summary>
    public MyEquip getMyEquipByEquipType(Characters character, EquipType equipType)
    {
        string equipId = _playerEquipDic[character].getEquipId(equipType);
        if (equipId == MySettings.emptyGridName)
        {
            return null;
        }
        return DataRead.getInstance().getEquipDataManager().getMyEquip(equipId);
    }

    public MyEquip getMyEquipByIndex(Characters character, int wearIndex)
    {
        return getMyEquipByEquipType(character, BackpackManager.getPlayerWearEquipTypeByIndex(wearIndex));
    }

    public bool HasEquip(Characters character, int wearIndex)
    {
        return getMyEquipByIndex(character, wearIndex) != null;
    }

    /// <summary>
    /// Empties the slot and returns the Id that was worn there.
    /// </summary>
    public string takeOutEquip(Characters character, int wearIndex)
    {
        EquipType equipType = BackpackManager.getPlayerWearEquipTypeByIndex(wearIndex);
        string equipId = _playerEquipDic[character].getEquipId(equipType);
        _playerEquipDic[character].setEquipId(equipType, MySettings.emptyGridName);
        return equipId;
    }

    /// <summary>
    /// Wears equipId in that slot and returns the Id worn there before, or "Slot" if it was empty.
    /// </summary>
    public string putInEquip(Characters character, string equipId, EquipType equipType)
    {
        string oldEquipId = _playerEquipDic[character].getEquipId(equipType);
        _playerEquipDic[character].setEquipId(equipType, equipId);
        return oldEquipId;
    }

    /// <summary>
    /// Every equipment Id worn by any character; the backpack holds the owned pieces not in here.
    /// </summary>
    public List<string> getAllWearEquipIds()
    {
        List<string> ids = new List<string>();
        foreach (PlayerEquipData playerEquipData in _playerEquipDic.Values)
        {
            foreach (EquipType equipType in PlayerEquipData.getEquipTypes())
            {
                string equipId = playerEquipData.getEquipId(equipType);
                if (equipId != MySettings.emptyGridName)
                {
                    ids.Add(equipId);
                }
            }
        }
        return ids;
    }
}
