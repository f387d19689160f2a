/*
 * Reads the reward tiers of a rank activity and raises onRespond with them. The result is 0, or -1
 * with null when rs is missing. Each rs entry becomes a CSRank_RankInfo, with its rank bounds kept
 * as strings and its id stored as m_Index. There is no size field here, and nothing is buffered
 * between calls.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getRankRewardListS2C : Receiver
{
    public static event Action<int, ParseRankReward> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "rs";   // result
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            if (onRespond != null)
                onRespond(-1, null);
            return;
        }

        int result = 0;


        ParseRankReward ReceiveData = new ParseRankReward();
        if (param.ContainsKey(key))
        {
            int count = 0;
            foreach (Hashtable jsonRankInfo in (ArrayList)param[key])
            {
                CSRank_RankInfo rt = new CSRank_RankInfo();
                string startRank = jsonRankInfo["startRank"].ToString();
                string endRank = jsonRankInfo["endRank"].ToString();
                rt.m_startRank = startRank;
                rt.m_endRank = endRank;
                rt.m_Index = int.Parse(jsonRankInfo["id"].ToString());
                // Every key of the reward table is an item id and its value is the amount, so each
                // pair becomes one LobbyData. All of them take index 0 from ArrayIndex. A tier
                // with a missing or empty reward table leaves m_RewardItemID at its default.
                if (jsonRankInfo.Contains("reward"))
                {
                    Hashtable ht = jsonRankInfo["reward"] as Hashtable;
                    if (ht.Count > 0)
                    {
                        ArrayList RewardItemID = new ArrayList();
                        int ArrayIndex = 0;
                        foreach (string Reward in ht.Keys)
                        {
                            LobbyData x = new LobbyData();
                            x.index     = ArrayIndex;
                            x.id        = Reward;
                            x.amount    = int.Parse(ht[Reward].ToString());
                            RewardItemID.Add(x);

                        }
                        rt.m_RewardItemID = RewardItemID;
                    }
                                        
                }
                ReceiveData.reward.Add(rt);
                count++;
            }
        }

        // send respond to unityobject
        if (onRespond != null)
            onRespond(result, ReceiveData);
    }
}
