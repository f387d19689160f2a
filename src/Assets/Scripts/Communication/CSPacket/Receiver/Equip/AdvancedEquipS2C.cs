/*
 * Reads the server's reply to raising an equipment's grade (升品) and passes the coins spent and the
 * new property table to onRespond with the result code. A missing result key sends -1, 0 and null,
 * and any code other than SUCCESS sends that code with 0 and null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvancedEquipS2C : CSCommunication.Receiver
{
    public static event Action<int, int, Dictionary<string, float>> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, 0, null);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, 0, null);
            return;
        }

        // 升品花費的金幣
        int coin = 0;
        key = CSSharedData.COIN;
        if (param.ContainsKey(key))
            coin = int.Parse(param[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // 升品後的裝備屬性
        Dictionary<string, float> prop = new Dictionary<string, float>();
        key = CSSharedData.PROP;
        if (param.ContainsKey(key))
        {
            // Keys become strings and values are parsed as floats, so 5 under "atk" becomes "atk"
            // with 5f; when PROP is absent the dictionary is empty, not null.
            foreach (DictionaryEntry item in param[key] as Hashtable)
                prop.Add(item.Key.ToString(), float.Parse(item.Value.ToString()));
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, coin, prop);
    }
}
