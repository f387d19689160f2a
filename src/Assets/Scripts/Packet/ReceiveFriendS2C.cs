/*
 * Turns the reply to collecting friend gifts into a ReceiveFriendData and raises onRespond with
 * it. When "res" is missing, subscribers get -1 and no data. Any other failure code comes with
 * null data. On success, each field is filled only when its key is present; a missing key is
 * logged and its field is left as the new object has it.
 */
using System;
using System.Collections;
using UnityEngine;

public class ReceiveFriendS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.ReceiveFriendData> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        // int.Parse throws on text that is not a whole number, so a malformed code stops the parse
        // before any subscriber is called.
        int res = int.Parse(param[key].ToString());
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        CSRespondData.ReceiveFriendData data = new CSRespondData.ReceiveFriendData();

        // 領取後的體力
        key = CSSharedData.AP;
        if (param.ContainsKey(key))
            data.ap = int.Parse(param[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = CSSharedData.AP_TIME;
        if (param.ContainsKey(key))
            data.ap_time = long.Parse(param[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // 領取成功的好友 auid
        key = CSSharedData.LIST;
        if (param.ContainsKey(key))
        {
            // The list value is read as an ArrayList, and each entry is appended in packet order
            // as its string form, so a numeric id arrives as its decimal text.
            foreach (object uid in param[key] as ArrayList)
                data.succestList.Add(uid.ToString());
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // Reached only on success, so res here is always the success code.
        if (onRespond != null)
            onRespond(res, data);
    }
}
