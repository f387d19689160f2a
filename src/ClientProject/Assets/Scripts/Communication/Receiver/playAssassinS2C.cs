/*
 * Reads the "rs" result of an assassin play response and forwards it to onRespond, reporting -1
 * when the key is missing.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// rs : 結果編號
/// -9999通訊id掉失
/// 0成功
/// 1擊殺頭子, 戰鬥結束
/// </summary>
public class playAssassinS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Carries only the result code; no other field of the packet is read.
    /// </summary>
    public static event Action<int> onRespond;

    public override void Parse(Hashtable param)
    {
        Hashtable parseParam = param as Hashtable;

        //* parse
        string key = "rs";
        if (!parseParam.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1);
            return;
        }
        int result = int.Parse(parseParam[key].ToString());
        //* response
        if (onRespond != null)
            onRespond(result);
    }
}
