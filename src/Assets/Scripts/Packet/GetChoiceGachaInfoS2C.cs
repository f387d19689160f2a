/*
 * Parses the choice-gacha reply into an ArrayList of LobbyData plus a type and an id, then
 * notifies onRespond once. A missing "type" falls back to -1 and a missing "id" to string.Empty.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetChoiceGachaInfoS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Arguments are result code, item list, type and id; a missing "res" reports (-1, null, -1,
    /// string.Empty).
    /// </summary>
    public static event Action<int, ArrayList, int, string> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null, -1, string.Empty);
            return;
        }

        int res = int.Parse(param[key].ToString());
        ArrayList list = new ArrayList();

        key = "type";
        int type = param.ContainsKey(key) ? int.Parse(param[key].ToString()) : -1;

        key = "id";
        string id = param.ContainsKey(key) ? param[key].ToString() : string.Empty;

        key = "info";
        // Without "info", the type and id already read are dropped: the callback gets -1,
        // string.Empty and an empty list.
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(res, list, -1, string.Empty);
            return;
        }
        var packetList = param[key] as ArrayList;
        int index = 0;
        foreach (Hashtable tsItem in packetList)
        {
            CSRespondData.LobbyData item = new CSRespondData.LobbyData();
            // index is the item's position in the "info" array, so the first entry gets 0 and the
            // third gets 2.
            item.index = index;
            item.id = tsItem["id"].ToString();
            item.amount = int.Parse(tsItem["amount"].ToString());
            list.Add(item);
            index++;
        }
        if (onRespond != null)
            onRespond(res, list, type, id);
    }
}
