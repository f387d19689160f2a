/*
 * Collects rank definitions that may be split over several replies and raises onRespond when the
 * last part arrives. Each Parse appends to the shared static s_RankList. Only a reply whose size
 * is 0 or missing fires the event and starts a fresh list, so parts must be parsed in order. Here
 * rs holds the entry array, and the reported result is always 0.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getRankInfoS2C : Receiver
{
    /// <summary>
    /// Holds entries gathered across partial replies. It is replaced after each delivery, so the
    /// delivered instance gets no further entries from this class.
    /// </summary>
    public static ParseRankReward s_RankList = new ParseRankReward();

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
        int size = 0;
        key = "size";
        if (!param.ContainsKey(key))
            Debug.LogWarning("packet key: " + key + " is not exist!");
        else
            size = int.Parse(param[key].ToString());

        key = "rs";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable jsonRankInfo in (ArrayList)param[key])
            {
                CSRank_RankInfo rt = new CSRank_RankInfo();
                int RankType = int.Parse(jsonRankInfo["type"].ToString());
                // Types 700 to 799 read id and type directly and set m_RankOver false. Types 800
                // to 899 read them from the nested rule table and set it true. Any other type
                // keeps defaults for these three fields but still gets name, item and times.
                if (RankType >= 700 && RankType <= 799)
                {
                    rt.m_RankUID    = jsonRankInfo["id"].ToString();
                    rt.m_RankType   = int.Parse(jsonRankInfo["type"].ToString());
                    rt.m_RankOver   = false;
                }
                else if (RankType >= 800 && RankType <= 899)
                {
                    Hashtable rule = jsonRankInfo["rule"] as Hashtable;
                    rt.m_RankUID    = rule["id"].ToString();
                    rt.m_RankType   = int.Parse(rule["type"].ToString());
                    rt.m_RankOver   = true;
                }
                rt.m_RankName           = jsonRankInfo["title"].ToString();
                rt.m_CollectItemID      = jsonRankInfo["note"].ToString();
                rt.m_StartTime          = long.Parse(jsonRankInfo["stime"].ToString());
                rt.m_EndTime            = long.Parse(jsonRankInfo["etime"].ToString());

                s_RankList.reward.Add(rt);
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");


        if (size == 0)
        {
            // send respond to unityobject
            if (onRespond != null)
                onRespond(result, s_RankList);

            s_RankList = new ParseRankReward();
        }
    }
}
