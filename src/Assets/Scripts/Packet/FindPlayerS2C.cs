/*
 * Parses a reply holding a list of players into FriendData entries and passes the list, with the
 * result code, to a handler. Parse passes this class's own onRespond; RandomPlayerS2C calls
 * ParsePlayers with its event, so both packets share one parser. A missing result code gives (-1,
 * null) and any non-success code gives (code, null). On success, the list is non-null even if LIST
 * is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FindPlayerS2C : CSCommunication.Receiver
{
    public static event Action<int, List<CSRespondData.FriendData>> onRespond;

    public override void Parse(Hashtable param)
    {
        // Passes the static event's current delegate value, so ParsePlayers calls whatever
        // handlers are subscribed at this moment.
        ParsePlayers(param, onRespond);
    }

    // The list of players of a FindPlayer or RandomPlayer reply, handed to the packet's handler.
    public void ParsePlayers(Hashtable param, Action<int, List<CSRespondData.FriendData>> onRespond)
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

        List<CSRespondData.FriendData> list = new List<CSRespondData.FriendData>();
        key = CSSharedData.LIST;
        if (param.ContainsKey(key))
        {
            foreach (Hashtable info in param[key] as ArrayList)
            {
                // Empty entries are skipped rather than turned into blank players.
                if (info.Count == 0)
                    continue;

                CSRespondData.FriendData data = new CSRespondData.FriendData();
                data.uid = ParseString(info, CSSharedData.F_AUID);
                data.name = ParseString(info, CSSharedData.F_NAME);
                data.lv = ParseInt(info, CSSharedData.F_LV);
                // The last login time comes in milliseconds and is stored in seconds by integer
                // division, so 61500 becomes 61.
                data.ltime = ParseLong(info, CSSharedData.F_LTIME) / 1000;
                data.rid = ParseString(info, CSSharedData.F_RID);
                data.give_flag = ParseInt(info, CSSharedData.GIVE_FLAG);
                data.receive_flag = ParseInt(info, CSSharedData.RECEIVE_FLAG);
                list.Add(data);
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, list);
    }
}
