/*
 * Reads the reply to giving to friends. On success it passes the list of friend ids, each turned
 * into a string, to onRespond. A missing result code gives (-1, null); a non-success code gives
 * (code, null).
 */
using System;
using System.Collections;
using UnityEngine;

public class GiveFriendS2C : CSCommunication.Receiver
{
    public static event Action<int, ArrayList> onRespond;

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
        int res = int.Parse(param[key].ToString());
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        // 送出體力成功的好友 auid
        ArrayList list = new ArrayList();
        key = CSSharedData.LIST;
        if (param.ContainsKey(key))
        {
            // ToString makes numeric and string ids both come out as strings, so subscribers can
            // cast every element to string.
            foreach (object uid in param[key] as ArrayList)
                list.Add(uid.ToString());
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, list);
    }
}
