/*
 * Turns the server's settlement of a chapter into a ReportChapterResult: progress, action points
 * and their timer, player and role level and experience, the gold list and the rewards. The result
 * key is checked first, and a missing key (sent as -1) or any non-zero code goes to onRespond with
 * null. On success every later key is optional and only logs a warning when absent, and the filled
 * result is sent with code 0.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class ReportChapterS2C : CSCommunication.Receiver
{
    static public event Action<int, ReportChapterResult> onRespond;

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

        ReportChapterResult result = new ReportChapterResult();

        key = CSSharedData.PROGRESS;
        if (param.ContainsKey(key))
        {
            // Progress is kept as the raw text, not parsed.
            result.progress = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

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
            // The time arrives in milliseconds and is stored in seconds; integer division
            // truncates, so 90500 becomes 90.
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

        key = CSSharedData.ROLE_LV;
        if (param.ContainsKey(key))
        {
            result.role_lv = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.ROLE_EXP;
        if (param.ContainsKey(key))
        {
            result.role_exp = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.GOLD;
        if (param.ContainsKey(key))
        {
            // Each gold entry is parsed to an int and appended in the order it arrives.
            foreach (var gold in param[key] as ArrayList)
            {
                result.gold.Add(int.Parse(gold.ToString()));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            // Every reward entry must itself be a list with the id first and the amount second, so
            // ["a", 3] adds one Reward with id "a" and amount 3.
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

        // Reached only when the code is 0, so handlers get 0 together with a non-null result.
        if (onRespond != null)
            onRespond(netResult, result);
    }
};
