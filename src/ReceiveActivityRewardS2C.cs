/*
 * Reads the reply to a reward claim: the result code, four coin amounts and the reward entries,
 * each converted by StartGachaS2C.ParseReward, then raises onRespond once. A missing result key
 * yields (-1, null) and nothing else is read. A missing reward list only logs, and the data is
 * still sent.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class ReceiveActivityRewardS2C : CSCommunication.Receiver
{
    static public event Action<int, ReceiveActivityReward> onRespond;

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

        ReceiveActivityReward data = new ReceiveActivityReward();

        // coins not given are left out
        data.gcoin = ParseInt(param, CSSharedData.GCOIN);
        data.vcoin = ParseInt(param, CSSharedData.VCOIN);
        data.pcoin = ParseInt(param, CSSharedData.PCOIN);
        data.ecoin = ParseInt(param, CSSharedData.ECOIN);

        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            // Each reward entry must be a Hashtable, and entries are added in server order.
            foreach (Hashtable table in param[key] as ArrayList)
            {
                data.reward.Add(StartGachaS2C.ParseReward(table));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, data);
    }
}
