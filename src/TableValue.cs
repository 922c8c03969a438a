/*
 * Holds CSV rows as LineValue objects keyed by row name and refuses duplicate keys. AddLine and
 * the indexer setter both write the key into lineName, and they log instead of replacing when the
 * key already exists. The getter logs and returns null for a missing key, and enumeration yields
 * only the LineValue objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 从  CSV 数据表获取  值  数组
/// </summary>
public class TableValue : IEnumerable
{
    Dictionary<string, LineValue> dataValue = new Dictionary<string, LineValue>();

    public void AddLine(string key, LineValue value)
    {
        if (dataValue.ContainsKey(key))
        {
            Debug.LogError(key + "  is a  same key");
        }
        else
        {
            value.lineName = key;
            dataValue.Add(key, value);
        }
    }

    public LineValue this[string key]
    {
        get
        {
            if (dataValue.ContainsKey(key))
            { 
                return dataValue[key];
            }
            Debug.LogError(key + " is not exist");
            return null;
        }
        set
        {
            this.AddLine(key, value);
        }
    }

    public IEnumerator GetEnumerator()
    {
        foreach (KeyValuePair<string,LineValue>  item in dataValue)
        {
            yield return item.Value;
        }
    }
}
