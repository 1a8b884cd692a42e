/*
 * Loads shop rows by reflection and indexes them by id. It splits them into a list of entries that
 * sell diamonds and a list of everything else, and sorts both by id once loading ends.
 */
using UnityEngine;
using System.Collections;

public class ShopData : System.IComparable
{
    public int id;
    public ItemType itemType;
    public int itemId;
    public int num;
    public ItemType priceType;
    public int price;
    public int discount;
    public string name;

    /// <summary>
    /// Orders entries by ascending id for List.Sort; obj must be a ShopData.
    /// </summary>
    public int CompareTo(object obj)
    {
        ShopData other = obj as ShopData;
        if (id >= other.id)
        {
            return 1;
        }
        else
            return -1;
    }
}

public class ShopDataManager
{
    private System.Collections.Generic.Dictionary<int, ShopData> _shopDic;

    public System.Collections.Generic.List<ShopData> diamondShop;
    public System.Collections.Generic.List<ShopData> otherShop;

    public ShopDataManager(System.Collections.Hashtable data)
    {
        _shopDic = new System.Collections.Generic.Dictionary<int, ShopData>();
        diamondShop = new System.Collections.Generic.List<ShopData>();
        otherShop = new System.Collections.Generic.List<ShopData>();
        foreach (System.Collections.DictionaryEntry de in data)
        {
            object obj = de.Value;
            System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);
            ShopData shopData = new ShopData();
            System.Type type = shopData.GetType();
            foreach (System.Collections.DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(shopData, entry.Value);
            }

            _shopDic[shopData.id] = shopData;
            // The split is by the item sold (itemType), not by the currency charged (priceType).
            if (shopData.itemType == ItemType.Diamond)
            {
                diamondShop.Add(shopData);
            }
            else
            {
                otherShop.Add(shopData);
            }
        }
        // Sorting happens after all rows are added, because Hashtable enumeration does not follow
        // id order.
        diamondShop.Sort();
        otherShop.Sort();
    }

    public ShopData getShopData(int id)
    {
        if (_shopDic.ContainsKey(id))
        {
            return _shopDic[id];
        }
        return null;
    }
}
