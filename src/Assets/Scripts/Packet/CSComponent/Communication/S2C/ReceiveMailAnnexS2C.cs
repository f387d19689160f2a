/*
 * Reads the reply to claiming a mail attachment. On success, the four coin amounts and the item
 * list go into one GetMailItemData for onRespond. A missing result code gives -1, and any other
 * non-success code is passed on with null data.
 */
using System;
using System.Collections;
using UnityEngine;

public class ReceiveMailAnnexS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.GetMailItemData> onRespond;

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
        int res = int.Parse(param[key].ToString());
        // Attachments are read only after SUCCESS, so failed claims never reach the coin and item
        // parsing below.
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        CSRespondData.GetMailItemData data = new CSRespondData.GetMailItemData();

        // 附件的錢幣 (沒有就是 0)
        data.gcoin = ParseInt(param, CSSharedData.GCOIN);
        data.vcoin = ParseInt(param, CSSharedData.VCOIN);
        data.pcoin = ParseInt(param, CSSharedData.PCOIN);
        data.ecoin = ParseInt(param, CSSharedData.ECOIN);

        // 附件的道具: [id, amount]
        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            // Each entry is a positional list: index 0 is the item id and index 1 its amount,
            // which is turned to text and then parsed as an int. For example, an entry whose
            // second element is 3 adds a Reward with amount 3.
            foreach (ArrayList item in param[key] as ArrayList)
            {
                CSRespondData.Reward reward = new CSRespondData.Reward();
                reward.id = item[0].ToString();
                reward.amount = int.Parse(item[1].ToString());
                data.reward.Add(reward);
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, data);
    }
}
