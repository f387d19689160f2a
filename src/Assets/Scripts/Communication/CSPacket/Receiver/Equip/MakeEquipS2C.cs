/*
 * Reads the server's reply to making equipment and raises onRespond with the result code and the
 * id of the item made. A missing result key sends -1 and any other failure sends its code; both of
 * these, and a success reply without the id, send an empty string.
 */
using System;
using System.Collections;
using UnityEngine;

public class MakeEquipS2C : CSCommunication.Receiver
{
    public static event Action<int, string> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, string.Empty);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, string.Empty);
            return;
        }

        // 做出來的裝備
        string eid = string.Empty;
        key = CSSharedData.ID;
        if (param.ContainsKey(key))
            eid = param[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, eid);
    }
}
