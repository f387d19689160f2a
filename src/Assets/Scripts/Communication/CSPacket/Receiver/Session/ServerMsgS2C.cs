/*
 * Reads a server message packet and raises onRespond with its result code and the list of message
 * codes, or -1 and null when the result key is missing.
 */
using System;
using System.Collections;
using UnityEngine;

// Server messages (reply and push): the list of message codes CSDataCenter.ServerMessageEvent handles.
public class ServerMsgS2C : CSCommunication.Receiver
{
    static public event Action<int, ArrayList> onRespond;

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

        // The list is built and passed for any result code, and stays empty when the list key is
        // absent.
        ArrayList msgList = new ArrayList();
        key = CSSharedData.MSG_TYPE_LIST;
        if (param.ContainsKey(key))
        {
            foreach (object msg in param[key] as ArrayList)
            {
                // Each code is parsed into a double and stored boxed, so listeners read doubles
                // from the ArrayList, e.g. "3" arrives as 3.0.
                msgList.Add(double.Parse(msg.ToString()));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, msgList);
    }
}
