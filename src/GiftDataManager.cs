/*
 * Holds reward items as a type, an id and a count, and groups them into gifts read from a config
 * table. Each ItemData is keyed by a string built from its type and id, which lets callers merge
 * counts for the same item. Items serialize to JSON through their attributed properties. They map
 * to sprite names, looking up equipment and potion art through DataRead's managers.
 * GiftDataManager walks each table entry's array of rows once in its constructor. It builds an
 * ItemData per row and appends it to the list for that row's gift id, which getGiftList returns.
 */
using UnityEngine;
using System.Collections;

public class ItemData
{
    /// <summary>
    /// These attribute names are the keys that toJsonStr writes and
    /// JsonSerializer.HashtableToObject reads back, so renaming them changes the saved JSON format.
    /// </summary>
    [JsonSerializable("itemType")]
    public ItemType itemType
    {
        get;
        set;
    }

    [JsonSerializable("itemId")]
    public int itemId
    {
        get;
        set;
    }

    [JsonSerializable("num")]
    public int num
    {
        get;
        set;
    }


    public static ItemData getItem(ItemType itemType, int itemId, int num)
    {
        return new ItemData { itemType = itemType, itemId = itemId, num = num };
    }

    /// <summary>
    /// The key is the enum name, an underscore and the id; for example Gold with id 0 gives
    /// "Gold_0". Callers in TreasureData pass id 0 for Gold and Diamond, so each currency collapses
    /// to a single key.
    /// </summary>
    public static string getKey(ItemType itemType, int itemId)
    {
        return itemType.ToString() + "_" + itemId.ToString();
    }

    public string toJsonStr()
    {
        return JsonSerializer.ObjectToHashtable(this).toJson();
    }

    public string getKey()
    {
        return getKey(itemType, itemId);
    }

    /// <summary>
    /// Gold and Diamond map to fixed names and ignore itemId. Equip and Potions read the model or
    /// icon field of the config entry for itemId. Any other type gives null.
    /// </summary>
    public static string getImageName(ItemType itemType, int itemId = 0)
    {
        switch (itemType)
        {
            case ItemType.Gold:
                return "item_gold";
            case ItemType.Diamond:
                return "item_diamond";
            case ItemType.Equip:
                return DataRead.getInstance().getEquipDataManager().getEquipDataById(itemId).model;
            case ItemType.Potions:
                return DataRead.getInstance().getPotionsDataManager().getPotionsData(itemId).icon;
        }

        return null;
    }

    /// <summary>
    /// The sprite varies with the count: number 0 gives the plain icon, and larger counts pick
    /// bigger artwork by tier. For example 4000 gold gives item_gold_1_136, 6000 gives
    /// item_gold_2_136, and 50 diamonds fall in 31–68 and give item_diamond_3_136.
    /// </summary>
    public static string getUIImageName(ItemType itemType, int itemId = 0,int number = 0)
    {
        switch (itemType)
        {
            case ItemType.Gold:
                if (number == 0)
                {
                    return "item_gold";
                }
                else if (number > 0 && number <= 5000)
                {
                    return "item_gold_1_136";
                }
                else
                {
                    return "item_gold_2_136";
                }
            case ItemType.Diamond:
                if (number == 0)
                {
                    return "item_diamond";
                }
                else if (number > 0 && number <= 30)
                {
                    return "item_diamond_2_136";
                }
                else if (number >= 31 && number <= 68)
                {
                    return "item_diamond_3_136";
                }
                else if (number >= 68 && number <= 98)
                {
                    return "item_diamond_4_136";
                }
                else if (number >= 99 && number <= 328)
                {
                    return "item_diamond_5_136";
                }
                else
                {
                    return "item_diamond_6_136";
                }
                
            // Strengthen equipment is told apart by its position in the Strengthen type list, so
            // the first three entries of that list decide the art, and the third also tiers by
            // count (up to 10, 11–20, 21 and up). Other equipment uses its model name, and a
            // Strengthen item beyond the third position reaches the break and returns null.
            case ItemType.Equip:
                EquipData equip = DataRead.getInstance().getEquipDataManager().getEquipDataById(itemId);
                if (equip.equipType == EquipType.Strengthen)
                {
                    System.Collections.Generic.List<EquipData> list = DataRead.getInstance().getEquipDataManager().getEquipTypeList(EquipType.Strengthen);
                    if (equip.id == list[0].id)
                    {
                        return "Strengthen1_136";
                    }
                    else if (equip.id == list[1].id)
                    {
                        return "Strengthen2_136";
                    }
                    else if (equip.id == list[2].id)
                    {
                        if (number <= 10)
                        {
                            return "Strengthen3_1_136";
                        }
                        else if (number >= 11 && number <= 20)
                        {
                            return "Strengthen3_2_136";
                        }
                        else if (number >= 21)
                        {
                            return "Strengthen3_3_136";
                        }
                    }
                }
                else
                {
                    return equip.model;
                }
                break;
            // Potions are matched by comparing itemId with the id of the first config entry of
            // each potion type; an id matching none of the three breaks out and returns null.
            case ItemType.Potions:
                if (itemId == DataRead.getInstance().getPotionsDataManager().getPotionsData(PotionType.HpPotion).id)
                {
                    return "HpPotion_136";
                }
                else if (itemId == DataRead.getInstance().getPotionsDataManager().getPotionsData(PotionType.ResurgencePotion).id)
                {
                    return "CrossPotion_136";
                }
                else if (itemId == DataRead.getInstance().getPotionsDataManager().getPotionsData(PotionType.SpPotion).id)
                {
                    return "skillPotion_136";
                }
                break;
        }

        return null;
    }

    public string getImageName()
    {
        return getImageName(itemType, itemId);
    }
    /// <summary>
    /// Passes this item's own num, so the chosen art reflects the stored count.
    /// </summary>
    public string getUIImageName()
    {
        return getUIImageName(itemType, itemId,num);
    }

}

public class GiftDataManager
{
    /// <summary>
    /// Maps a gift id to its items in row order; rows with the same gift id under different table
    /// entries are merged into one list.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ItemData>> _giftDic;
    public GiftDataManager(System.Collections.Hashtable data)
    {
        _giftDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ItemData>>();
        // Each table value is expected to be an array of row objects. Each row carries its own
        // giftId, so the outer table key is never read.
        foreach (System.Collections.DictionaryEntry de in data)
        {
            object[] objs = de.Value as object[];
            int l = objs.Length;
            for (int i = 0; i < l; i++)
            {
                object obj = objs[i];
                System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);

                ItemData item = new ItemData();
                item.itemType = (ItemType)System.Convert.ToInt32(ht["itemType"]);
                item.itemId = System.Convert.ToInt32(ht["itemId"]);
                item.num = System.Convert.ToInt32(ht["num"]);

                int giftId = System.Convert.ToInt32(ht["giftId"]);
                // The first row seen for a gift id creates its list, and later rows append to it.
                if (!_giftDic.ContainsKey(giftId))
                {
                    _giftDic[giftId] = new System.Collections.Generic.List<ItemData>();
                }

                _giftDic[giftId].Add(item);
            }
        }
    }


    /// <summary>
    /// Indexes the dictionary directly, so an unknown gift id throws KeyNotFoundException instead
    /// of returning null.
    /// </summary>
    public System.Collections.Generic.List<ItemData> getGiftList(int giftId)
    {
        return _giftDic[giftId];
    }

}
