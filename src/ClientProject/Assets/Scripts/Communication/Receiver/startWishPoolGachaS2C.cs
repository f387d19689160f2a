/*
 * Parses a wish pool draw result into a StartWishPoolGacha and raises onRespond. A missing "res"
 * key reports -1 and any nonzero result is passed through, both with null data. Rewards are read
 * first with empty original fields, then "change_reward" entries rewrite the matching rewards in
 * place.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// res :　狀態碼
/// 0成功
/// -9999錯誤
/// 103 不符合開啟條件
/// 106 活動未開啟
/// 
/// reward 獎品[] id, amount
/// change_reward 獎品改變[] id, amount, original_id, original_amount
/// </summary>

public class startWishPoolGachaS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.StartWishPoolGacha> onRespond; 
    public override void Parse(Hashtable param)
    {
        Hashtable parseParam = param as Hashtable;

        //* parse key check
        string key = "res";
        if (!parseParam.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        
        //* parse rs
        int result = int.Parse(parseParam[key].ToString());
        if (result != 0) //* 錯誤
        {
            if (onRespond != null)
                onRespond(result, null);
            return;
        }

        CSRespondData.StartWishPoolGacha parseData = new CSRespondData.StartWishPoolGacha();

        //* parse reward array
        key = "reward";
        // The list is cleared before filling, so it holds only this packet's rewards.
        parseData.reward.Clear();
        if (parseParam.ContainsKey(key))
        {
            foreach (Hashtable item in (parseParam[key] as ArrayList))
            {
                CSRespondData.Reward respose = new CSRespondData.Reward();
                respose.id = item["id"].ToString();
                respose.amount = int.Parse(item["amount"].ToString());
                // Unchanged rewards keep an empty original_id and a zero original_amount, unlike
                // converted rewards, whose original fields are filled below.
                respose.original_id = String.Empty;
                respose.original_amount = 0;
                parseData.reward.Add(respose);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "change_reward";
        if (parseParam.ContainsKey(key))
        {
            foreach (Hashtable item in parseParam[key] as ArrayList)
            {
                for (int i = 0; i < parseData.reward.Count; i++)
                {
                    // For example, reward {id "A", amount 5} with change {original_id "A",
                    // original_amount 5, id "B", amount 1} becomes B with 1, keeping A and 5 as
                    // its originals. Only the first reward matching both id and amount is
                    // rewritten.
                    if (item["original_id"].ToString() == parseData.reward[i].id)
                    {
                        if (int.Parse(item["original_amount"].ToString()) == parseData.reward[i].amount)
                        {
                            parseData.reward[i].id = item["id"].ToString();
                            parseData.reward[i].amount = int.Parse(item["amount"].ToString());
                            parseData.reward[i].original_id = item["original_id"].ToString();
                            parseData.reward[i].original_amount = int.Parse(item["original_amount"].ToString());
                            break;
                        }
                    }
                }
            }
        }

        //* response
        if (onRespond != null)
            onRespond(result, parseData);
    }
}
