/*
 * Reads payment key rows into PayKeyData by reflection, each row key naming a public field, and
 * indexes them by payId. A later row with the same payId replaces the earlier one.
 */
using UnityEngine;
using System.Collections;

public class PayKeyData
{
    public int payId;
    public string name;
    public string key;
}

public class PayKeyDataManager
{
    private System.Collections.Generic.Dictionary<int, PayKeyData> _payKeyDic;

    public PayKeyDataManager(System.Collections.Hashtable data)
    {
        _payKeyDic = new System.Collections.Generic.Dictionary<int, PayKeyData>();
        foreach (System.Collections.DictionaryEntry de in data)
        {
            object obj = de.Value;
            System.Collections.Hashtable ht = ObjectConvertor<object>.Object2Hashtable(obj);
            PayKeyData payKeyData = new PayKeyData();
            System.Type type = payKeyData.GetType();
            foreach (System.Collections.DictionaryEntry entry in ht)
            {
                type.GetField(entry.Key.ToString()).SetValue(payKeyData, entry.Value);
            }

            _payKeyDic[payKeyData.payId] = payKeyData;
        }
    }

    /// <summary>
    /// Indexes directly, so an unknown payId throws KeyNotFoundException rather than returning
    /// null.
    /// </summary>
    public PayKeyData getPayKeyData(int payId)
    {
        return _payKeyDic[payId];
    }

}
