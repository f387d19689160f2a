/*
 * Builds the ranked player list for an activity from one or more replies and raises onRespond when
 * the final part arrives. Each Parse appends the players from the rs array to the shared static
 * s_RoleList. Only a reply with size 0, or with no size key, delivers the list and then swaps in a
 * new one. The result is always 0, while a reply without rs reports -1 and null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getRankListS2C : Receiver
{
    /// <summary>
    /// Shared across Parse calls until delivery; after that a new list replaces it, and this class
    /// adds nothing more to the delivered one.
    /// </summary>
    public static List<CSRank_PlayerData> s_RoleList = new List<CSRank_PlayerData>();

    public static event Action<int, List<CSRank_PlayerData>> onRespond;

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
            foreach (Hashtable jsonRole in (ArrayList)param[key])
            {
                CSRank_PlayerData rt = new CSRank_PlayerData();
                rt.m_RoleRank           = int.Parse(jsonRole["rank"].ToString());
                rt.m_UserUID            = jsonRole["auid"].ToString();
                rt.m_RoleID             = jsonRole["role"].ToString();
                rt.m_RoleName           = jsonRole["name"].ToString();
                rt.m_HomeLv             = int.Parse(jsonRole["lv"].ToString());
                rt.m_ItemValue          = int.Parse(jsonRole["itemCount"].ToString());
                rt.m_CollectItemID      = jsonRole["itemId"].ToString();
                Hashtable rankRange = jsonRole["rankRange"] as Hashtable;
                // When rankRange has no startRank, both bounds become the string "0". endRank is
                // read only together with startRank.
                if (rankRange.ContainsKey("startRank"))
                {
                    rt.m_startRank      = rankRange["startRank"].ToString();
                    rt.m_endRank        = rankRange["endRank"].ToString();
                }
                else
                {
                    rt.m_startRank      = "0";
                    rt.m_endRank        = "0";
                }

                s_RoleList.Add(rt);
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");


        // A nonzero size means more parts follow, so players stay buffered and no event fires.
        if (size == 0)
        {
            // send respond to unityobject
            if (onRespond != null)
                onRespond(result, s_RoleList);

            s_RoleList = new List<CSRank_PlayerData>();
        }
    }
}
