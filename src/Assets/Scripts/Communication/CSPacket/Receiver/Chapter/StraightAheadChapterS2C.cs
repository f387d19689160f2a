/*
 * Reads the server's reply to a straight-ahead chapter into a StraightAheadChapterResult: action
 * points and their timer, player level and experience, experience gained, gold and rewards. The
 * result code gates everything, and a missing key (sent as -1) or any non-zero code goes to
 * onRespond with null. On success absent keys are only logged, and the result is raised with code
 * 0.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class StraightAheadChapterS2C : CSCommunication.Receiver
{
    static public event Action<int, StraightAheadChapterResult> onRespond;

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
        int netResult = int.Parse(param[key].ToString());
        if (netResult != 0)
        {
            if (onRespond != null)
                onRespond(netResult, null);
            return;
        }

        StraightAheadChapterResult result = new StraightAheadChapterResult();

        key = CSSharedData.AP;
        if (param.ContainsKey(key))
        {
            result.ap = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.AP_TIME;
        if (param.ContainsKey(key))
        {
            // Milliseconds on the wire, seconds in the result; 2999 ms truncates to 2.
            result.ap_time = long.Parse(param[key].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.PLAYER_LV;
        if (param.ContainsKey(key))
        {
            result.player_lv = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.PLAYER_EXP;
        if (param.ContainsKey(key))
        {
            result.player_exp = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.GET_PLAYER_EXP;
        if (param.ContainsKey(key))
        {
            // The gained experience comes under the GET_PLAYER_EXP key but is stored as add_exp.
            result.add_exp = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.GOLD;
        if (param.ContainsKey(key))
        {
            // Gold here is a single int, whereas the chapter report reply sends a list.
            result.gold = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            // Each reward is a two-item list, id first and amount second; an entry like ["x", 5]
            // adds one Reward with amount 5, and the list order is kept.
            foreach (ArrayList data in param[key] as ArrayList)
            {
                Reward reward = new Reward();
                reward.id = data[0].ToString();
                reward.amount = int.Parse(data[1].ToString());
                result.reward.Add(reward);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, result);
    }
};
