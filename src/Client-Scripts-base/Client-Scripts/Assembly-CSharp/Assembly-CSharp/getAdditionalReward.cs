/*
 * Turns a reward-list reply into Reward objects and raises onRespond once with the list. Each
 * entry under "rewadList" (the key is matched exactly as spelled) becomes one reward. If the key
 * is missing, a warning is logged and an empty list is still delivered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// packet from server to client
// name : getAdditionalReward
// time : 2018/10/19 下午 03:47:00 (GMT+8:00)
// see document for more detail, auto-generated.
public class getAdditionalReward : CSCommunication.Receiver
{
    public static event Action<List<CSRespondData.Reward>> onRespond;

    public override void Parse(Hashtable param)
    {
        List<CSRespondData.Reward> rewardlist = new List<CSRespondData.Reward>();
        string key;
        key = "rewadList";
        if (param.ContainsKey(key))
        {
            // Every element must be a Hashtable, or the foreach cast throws.
            foreach (Hashtable ht in (param[key] as ArrayList))
            {
                CSRespondData.Reward reward = new CSRespondData.Reward();
                // An entry with a non-empty "changeReward" table takes its id and amount from that
                // table and also records original_id and original_amount. Otherwise, including
                // when changeReward is empty, the entry's own itemID and amount are used, with an
                // empty original id and amount 0.
                if (ht.Contains("changeReward"))
                {
                    Hashtable changeReward = ht["changeReward"] as Hashtable;

                    if (changeReward.Count > 0)
                    {
                        reward.id = changeReward["id"].ToString();
                        reward.amount = int.Parse(changeReward["amount"].ToString());
                        reward.original_id = changeReward["original_id"].ToString();
                        reward.original_amount = int.Parse(changeReward["original_amount"].ToString());
                    }
                    else
                    {
                        reward.id = ht["itemID"].ToString();
                        reward.amount = int.Parse(ht["amount"].ToString());
                        reward.original_id = string.Empty;
                        reward.original_amount = 0;
                    }
                }
                else
                {
                    reward.id = ht["itemID"].ToString();
                    reward.amount = int.Parse(ht["amount"].ToString());
                    reward.original_id = string.Empty;
                    reward.original_amount = 0;
                }
                
                rewardlist.Add(reward);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // Listeners can't tell a missing list from an empty one, because both arrive as an empty
        // list.
        if (onRespond != null) onRespond(rewardlist);
    }
}
