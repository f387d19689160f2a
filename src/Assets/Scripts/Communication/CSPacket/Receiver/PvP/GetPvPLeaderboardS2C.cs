/*
 * Converts a PvP leaderboard reply into PvpRank objects numbered by position and passes them with
 * the result code to onRespond. A missing RES yields -1 and null; a missing LIST yields an empty
 * list with the real code.
 */
using UnityEngine;
using System;
using System.Collections;
using static CSRespondData;

public class GetPvPLeaderboardS2C : CSCommunication.Receiver
{
    static public event Action<int, ArrayList> onRespond;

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
        int NetResult = int.Parse(param[key].ToString());

        ArrayList rankList = new ArrayList();

        key = CSSharedData.LIST;
        if (param.ContainsKey(key))
        {
            ArrayList list = param[key] as ArrayList;
            // Ranks come from array order, not from the data: the first entry gets 1, the third
            // gets 3.
            int ranking = 1;
            foreach (Hashtable table in list)
            {
                PvpRank rank = new PvpRank();
                // Each entry must carry AUID, NAME, RID and LV, since none is checked with
                // ContainsKey.
                rank.auid = table[CSSharedData.AUID].ToString();
                rank.name = table[CSSharedData.NAME].ToString();
                rank.rid = table[CSSharedData.RID].ToString();
                rank.lv = int.Parse(table[CSSharedData.LV].ToString());
                rank.rank = ranking;

                rankList.Add(rank);
                ranking++;
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(NetResult, rankList);
    }
};
