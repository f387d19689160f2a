/*
 * Turns a ranking response into one CSRank_PlayerData, wraps it in a ParseRankUserData and hands
 * it to onRespond subscribers. Only the first entry of the "rs" array is read. A missing "rs" key
 * reports -1 and an empty array reports 1001, both with null data. Otherwise the code is 0, with
 * the player's fields, rank range and reward list filled in.
 */
using UnityEngine;
using System.Collections;
using System;

public class getUserRankDataS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Subscribers get a status code and the parsed data, which is null whenever the code is not 0.
    /// </summary>
    public static event Action<int, CSRespondData.ParseRankUserData> onRespond;

    public override void Parse(Hashtable param)
    {
        Hashtable parseParam = param as Hashtable;

        //* parse key check
        string key = "rs";
        if (!parseParam.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int result = 0;
        CSRespondData.ParseRankUserData parseData = new CSRespondData.ParseRankUserData();

        if (parseParam.ContainsKey(key))
        {
            ArrayList reward = parseParam[key] as ArrayList;
            if (reward.Count <= 0)
            {
                Debug.LogWarning("packet key: " + key + " is empty");

                if (onRespond != null)
                    onRespond(1001, null);

                return;
            }
            Hashtable reward_ = reward[0] as Hashtable;

            CSRank_PlayerData reward_Data = new CSRank_PlayerData();
            // Each field must be present and the numeric ones must parse: a missing key yields
            // null and ToString on it throws, and int.Parse throws on non-numeric text.
            reward_Data.m_RoleRank = int.Parse(reward_["rank"].ToString());
            reward_Data.m_UserUID = reward_["auid"].ToString();
            reward_Data.m_RoleID = reward_["role"].ToString();
            reward_Data.m_RoleName = reward_["name"].ToString();
            reward_Data.m_HomeLv = int.Parse(reward_["lv"].ToString());
            reward_Data.m_ItemValue = int.Parse(reward_["itemCount"].ToString());
            reward_Data.m_CollectItemID = reward_["itemId"].ToString();
            // An entry with rank 0 or below keeps the default start and end rank. A ranked entry
            // without startRank gets "0" for both.
            if (reward_Data.m_RoleRank > 0)
            {
                Hashtable rankRange = reward_["rankRange"] as Hashtable;
                if (rankRange.ContainsKey("startRank"))
                {
                    reward_Data.m_startRank = rankRange["startRank"].ToString();
                    reward_Data.m_endRank = rankRange["endRank"].ToString();
                }
                else
                {
                    reward_Data.m_startRank = "0";
                    reward_Data.m_endRank = "0";
                }
            }

            // Each key of the reward table is an item id and its value the amount, so {"x":3}
            // becomes one LobbyData with id "x" and amount 3.
            Hashtable tem = reward_["reward"] as Hashtable;
            if (tem != null)
            {
                ArrayList TopData = new ArrayList();
                int index = 0;
                foreach (string tem_key in tem.Keys)
                {
                    CSRespondData.LobbyData topData = new CSRespondData.LobbyData();
                    topData.index = index;
                    topData.id = tem_key.ToString();
                    topData.amount = int.Parse(tem[tem_key].ToString());

                    TopData.Add(topData);
                }

                reward_Data.m_RewardItemID = TopData;

            }

            parseData.reward = reward_Data;


        }
   

        if (onRespond != null)
            onRespond(result, parseData);

    }
}
