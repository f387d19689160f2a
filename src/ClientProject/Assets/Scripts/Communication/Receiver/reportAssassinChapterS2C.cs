/*
 * Parses the result of reporting an assassin chapter into a ReportChapterResult for onRespond
 * subscribers. A missing "rs" key reports 1000 and any result other than 0 or 1 is passed through,
 * both with null data, while results 0 and 1 are parsed fully. Rewards are read first so that the
 * "change_reward" entries after them can rewrite matching rewards in place. The remaining fields
 * are read independently: a missing key only logs a warning and leaves that field at its default.
 */
using UnityEngine;
using System.Collections;
using System;

public class reportAssassinChapterS2C : CSCommunication.Receiver
{
    /// <summary>
    /// rs 斷線  -9999 重新登入 
    /// rs 成功        
    /// change_reward 陣列儲存獎勵ＩＤ改變 change_reward[]
    ///  0    角色基礎
    ///  1    時裝基礎
    ///  2    武器基礎
    ///  3    家園
    ///  4    道具
    ///  5    刀傷
    ///  6    魔弦
    ///  7    任務
    ///  8    緋聞值
    ///  9    精力
    ///  10    銅鈿
    ///  11    金幣
    ///  12    抽卡機率
    /// progress : 字串特效關鍵字
    /// id        : 後端物品id
    /// amount    : 後端現有數量
    /// original_id        : 原始後端物品id
    /// original_amount    : 獲得原始數量
    /// 
    /// 
    /// ap  體力修改後數值
    /// apTime UTC秒
    /// player_lv 帳號等級
    /// player_exp 帳號經驗值
    /// role_lv 角色等級
    /// role_exp 角色經驗值
    /// gold[] 金幣[]
    /// </summary>
     
    public static event Action<int, CSRespondData.ReportChapterResult> onRespond; 
    public override void Parse(Hashtable param)
    {
        Hashtable parseParam = param as Hashtable;

        //* parse key check
        string key = "rs";
        if (!parseParam.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(1000, null);
            return;
        }
        int result = int.Parse(parseParam[key].ToString());
        // Result 1 is treated as success alongside 0, so subscribers must read the code to tell
        // the two apart.
        if (result != 0 && result != 1 ) 
        {
            if (onRespond != null)
                onRespond(result, null);
            return;
        }


        CSRespondData.ReportChapterResult parseData = new CSRespondData.ReportChapterResult();


        key = "reward";
        if (parseParam.ContainsKey(key))
        {
            // Every key of a reward element is an item id with its amount as value, so one element
            // can yield several Reward entries; for example, {"a":2,"b":1} adds two.
            foreach (Hashtable data in (parseParam[key] as ArrayList))
            {
                foreach (DictionaryEntry item in data)
                {
                    CSRespondData.Reward respose = new CSRespondData.Reward();
                    respose.id = item.Key.ToString();
                    respose.amount = int.Parse(item.Value.ToString());
                    parseData.reward.Add(respose);
                }
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            
        }

        key = "change_reward";
        if (parseParam.ContainsKey(key))
        {
            // Each change rewrites the first reward whose id and amount equal original_id and
            // original_amount, and the break keeps it from touching a second match. A change with
            // no match has no effect.
            foreach (Hashtable item in parseParam[key] as ArrayList)
            {
                for (int i = 0; i < parseData.reward.Count; i++)
                {
                    if (item["original_id"].ToString() == parseData.reward[i].id)
                    {
                        if (int.Parse(item["original_amount"].ToString()) == parseData.reward[i].amount)
                        {
                            // After the rewrite the reward holds the new id, so a repeated change
                            // for the same original moves on to the next reward that still holds
                            // that original.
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

        key = "progress";
        if (parseParam.ContainsKey(key))
        {
            parseData.progress = parseParam[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "ap";
        if (parseParam.ContainsKey(key))
        {
            // A value that int.Parse cannot read throws here and ends Parse before onRespond is
            // raised.
            parseData.ap = int.Parse(parseParam[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "ap_time";
        if (parseParam.ContainsKey(key))
        {
            // Integer division by 1000 drops the remainder, so 123456 is stored as 123.
            parseData.ap_time = long.Parse(parseParam[key].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "player_lv";
        if (parseParam.ContainsKey(key))
        {
            parseData.player_lv = int.Parse(parseParam[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "player_exp";
        if (parseParam.ContainsKey(key))
        {
            parseData.player_exp = int.Parse(parseParam[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "role_lv";
        if (parseParam.ContainsKey(key))
        {
            parseData.role_lv = int.Parse(parseParam[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "role_exp";
        if (parseParam.ContainsKey(key))
        {
            parseData.role_exp = int.Parse(parseParam[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "gold";
        if (parseParam.ContainsKey(key))
        {
            // Gold values are kept in packet order, one int per array element.
            foreach (var item in parseParam[key] as ArrayList)
            {
                parseData.gold.Add(int.Parse(item.ToString()));
            }
           
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }



        //* response
        if (onRespond != null)
            onRespond(result, parseData);
    }
}
