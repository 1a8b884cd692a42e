/*
 * Groups pay package rows, filled by reflection from field-named keys, into lists keyed by packId
 * and index joined with an underscore. Rows sharing both values form one list in table enumeration
 * order. getPayPackageList rebuilds the same key to find that list.
 */
using UnityEngine;
using System.Collections;

public class PayPackageData
{
    public int id;
    public int packId;
    public int index;
    public ItemType itemType;
    public int itemId;
    public int num;
    public int payNum;
}

public class PayPackageDataManager
{
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<PayPackageData>> _packsDic;

    public PayPackageDataManager(System.Collections.Hashtable data)
    {
        _packsDic = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<PayPackageData>>();
        foreach (System.Collections.DictionaryEntry de in data)
        {
            object obj = de.Value;
            System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);
            PayPackageData payPackageData = new PayPackageData();
            System.Type type = payPackageData.GetType();
            foreach (System.Collections.DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(payPackageData, entry.Value);
            }

            // For example, packId 3 with index 1 gives the key "3_1". This format must match the
            // key built in getPayPackageList.
            string packId = payPackageData.packId.ToString() + "_" + payPackageData.index.ToString();

            if (!_packsDic.ContainsKey(packId))
            {
                _packsDic[packId] = new System.Collections.Generic.List<PayPackageData>();
            }

            _packsDic[packId].Add(payPackageData);
        }
    }

    /// <summary>
    /// Returns null for an unknown pair. Otherwise it returns the stored list itself, so changes to
    /// it persist across calls.
    /// </summary>
    public System.Collections.Generic.List<PayPackageData> getPayPackageList(int packId, int index)
    {
        string key = packId.ToString() + "_" + index.ToString();
        if(_packsDic.ContainsKey(key))
        {
            return _packsDic[key];
        }
        return null;
    }

}
