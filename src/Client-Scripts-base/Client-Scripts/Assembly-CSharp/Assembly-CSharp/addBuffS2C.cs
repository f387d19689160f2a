/*
 * Reads the reply to adding a buff to equipment into an AddBuffData and raises onRespond. A
 * missing "res" gives -1, and a failure code gives that code, both with null data. On success, the
 * coin list, the new properties and the course of this buff are each read only when their key is
 * present; a missing key is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class addBuffS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.AddBuffData> onRespond;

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
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        CSRespondData.AddBuffData data = new CSRespondData.AddBuffData();

        // 加值後的金幣: 一般, 虛擬, PVP, 菁英
        key = CSSharedData.COIN;
        if (param.ContainsKey(key))
        {
            // Coins are appended in packet order as integers. The value must be an ArrayList of
            // whole-number entries for the loop to run.
            foreach (object coin in param[key] as ArrayList)
                data.coin.Add(int.Parse(coin.ToString()));
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // 裝備加值後的屬性, 以 CSDatabase.PropertyCode 為 key
        key = CSSharedData.BUFF;
        if (param.ContainsKey(key))
        {
            // float.Parse uses the current culture, which CSSceneManager.Awake sets to invariant,
            // so "1.5" reads as one and a half on any device.
            Dictionary<string, float> buff = new Dictionary<string, float>();
            foreach (DictionaryEntry item in param[key] as Hashtable)
                buff.Add(item.Key.ToString(), float.Parse(item.Value.ToString()));
            data.prop.AddAttribute(buff);
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // 這次加值的過程
        key = CSSharedData.BUFF_COURSE;
        if (param.ContainsKey(key))
        {
            // Each key is parsed as an int and its ArrayList as floats in order. For example, "24"
            // with [10, 12.5] becomes course[24] = {10, 12.5}.
            foreach (DictionaryEntry item in param[key] as Hashtable)
            {
                List<float> course = new List<float>();
                foreach (object amount in item.Value as ArrayList)
                    course.Add(float.Parse(amount.ToString()));
                data.course.Add(int.Parse(item.Key.ToString()), course);
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // Reached only on success, so res is the success code here.
        if (onRespond != null)
            onRespond(res, data);
    }
}
