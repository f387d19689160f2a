/*
 * Parses a gacha draw reply into a StartGachaResult for onRespond subscribers: the drawn rewards,
 * the remaining counts for each gacha kind, the coin, two times and the server time. Only a
 * missing result code gives (-1, null). Otherwise the whole result is built and sent whatever the
 * code is, with each missing field logged. ParseReward is public and static so that
 * DesignateChoiceGachaRewardS2C builds its single reward the same way.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class StartGachaS2C : CSCommunication.Receiver
{
    static public event Action<int, StartGachaResult> onRespond;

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

        StartGachaResult result = new StartGachaResult();

        // change_reward lists every drawn reward with what it was turned into; reward only the drawn ids
        key = CSSharedData.CHANGE_REWARD;
        // If CHANGE_REWARD is absent, the code falls back to REWARD. When neither is present, the
        // warning names the REWARD key, because key was reassigned.
        if (!param.ContainsKey(key))
        {
            key = CSSharedData.REWARD;
        }
        if (param.ContainsKey(key))
        {
            // Each list element must be a Hashtable with the fields that ParseReward reads; the
            // order of the list is kept in result.reward.
            foreach (Hashtable table in param[key] as ArrayList)
            {
                result.reward.Add(ParseReward(table));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        result.normal_times = ParseValue(param, CSSharedData.NORMAL_TIMES);
        result.virtual_times = ParseValue(param, CSSharedData.VIRTUAL_TIMES);
        result.choice_times = ParseValue(param, CSSharedData.CHOICE_TIMES);
        result.cosplay_times = ParseValue(param, CSSharedData.COSPLAY_TIMES);
        result.coin = ParseValue(param, CSSharedData.COIN);

        // times in ms on the wire, seconds in the client
        result.normal_flag = ParseMilliseconds(param, CSSharedData.NORMAL_FLAG);
        result.virtual_flag = ParseMilliseconds(param, CSSharedData.VIRTUAL_FLAG);
        result.server_time = ParseMilliseconds(param, CSSharedData.SERVER_TIME);

        if (onRespond != null)
            onRespond(netResult, result);
    }

    /// <summary>
    /// Adds a warning for a missing key, then leaves the value itself to the inherited ParseInt.
    /// </summary>
    int ParseValue(Hashtable param, string key)
    {
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        return ParseInt(param, key);
    }

    /// <summary>
    /// Divides the ParseLong value by 1000 with integer division, so 90500 ms becomes 90 s. The
    /// remainder is dropped, never rounded.
    /// </summary>
    long ParseMilliseconds(Hashtable param, string key)
    {
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        return ParseLong(param, key) / 1000;
    }

    // A reward entry: { id, amount } and, when the drawn item was turned into another, original_id / original_amount.
    public static Reward ParseReward(Hashtable table)
    {
        Reward reward = new Reward();

        string key = CSSharedData.ID;
        if (table.ContainsKey(key))
        {
            reward.id = table[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.AMOUNT;
        if (table.ContainsKey(key))
        {
            reward.amount = int.Parse(table[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // The original fields are optional and set only when present, with no warning when absent.
        key = CSSharedData.ORIGINAL_ID;
        if (table.ContainsKey(key))
        {
            reward.original_id = table[key].ToString();
        }

        key = CSSharedData.ORIGINAL_AMOUNT;
        if (table.ContainsKey(key))
        {
            reward.original_amount = int.Parse(table[key].ToString());
        }

        return reward;
    }
}
