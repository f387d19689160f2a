/*
 * Turns the server's reply about pending friend requests into a list of FriendData and passes it,
 * with the result code, to each onRespond subscriber. A missing "res" yields (-1, null); otherwise
 * the list passed on is never null, only possibly empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetAskAddFriendS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Raised once per Parse call, whichever path Parse takes.
    /// </summary>
    public static event Action<int, List<CSRespondData.FriendData>> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }

        int res = int.Parse(param[key].ToString());
        List<CSRespondData.FriendData> list = new List<CSRespondData.FriendData>();

        key = "list";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable info in param[key] as ArrayList)
            {
                // Empty hashtables in the array are skipped rather than becoming blank entries.
                if (info.Count > 0)
                {
                    CSRespondData.FriendData data = new CSRespondData.FriendData();
                    data.uid = ParseString(info, "f_auid");
                    data.name = ParseString(info, "f_name");
                    data.lv = ParseInt(info, "f_lv");
                    // Integer division by 1000, e.g. 1500999 becomes 1500.
                    data.ltime = ParseLong(info, "f_ltime") / 1000;
                    data.rid = ParseString(info, "f_rid");
                    data.give_flag = ParseInt(info, "give_flag");

                    list.Add(data);
                }
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(res, list);
    }
}
