/*
 * Turns the server's reply to an activity reward exchange into an ExchangeActivityReward and
 * raises onRespond with it. The result code under "rs" is read first. A reply without it raises
 * onRespond with -1 and null, and nothing else is parsed. Each entry of "rewadList" becomes one
 * Reward. The Reward takes the converted item from a non-empty "changeReward" table when there is
 * one, and otherwise the plain itemID and amount.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getItemActivityRewardS2C : Receiver
{

    /// <summary>
    /// Raised once per Parse with the result code and the parsed rewards; the data is null only
    /// when "rs" is missing.
    /// </summary>
    public static event Action<int, ExchangeActivityReward> onRespond;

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

        int result = int.Parse(param[key].ToString());


        ExchangeActivityReward ReceiveData = new ExchangeActivityReward();
        key = "rewadList";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in (ArrayList)param[key])
            {
                Reward rt = new Reward();

                // A non-empty changeReward table gives both the item received and the original
                // item it replaced. An empty or missing table falls back to itemID and amount,
                // with no original.
                if (ht.Contains("changeReward"))
                {
                    Hashtable item = ht["changeReward"] as Hashtable;
                    if (item.Count > 0)
                    {
                        rt.id = item["id"].ToString();
                        rt.amount = int.Parse(item["amount"].ToString());
                        rt.original_id = item["original_id"].ToString();
                        rt.original_amount = int.Parse(item["original_amount"].ToString());
                    }
                    else
                    {
                        rt.id = ht["itemID"].ToString();
                        rt.amount = int.Parse(ht["amount"].ToString());
                        rt.original_id = string.Empty;
                        rt.original_amount = 0;
                    }


                }
                else
                {
                    rt.id = ht["itemID"].ToString();
                    rt.amount = int.Parse(ht["amount"].ToString());
                    rt.original_id = string.Empty;
                    rt.original_amount = 0;

                }

                ReceiveData.reward.Add(rt);
            }
        }


        // send respond to unityobject
        if (onRespond != null)
            onRespond(result, ReceiveData);
    }
}
