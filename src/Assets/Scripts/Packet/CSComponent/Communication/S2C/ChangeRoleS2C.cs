/*
 * Reads a role-change reply: the result code, plus the new role parsed by LoginS2C.ParseRole. A
 * missing result code gives (-1, null).
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class ChangeRoleS2C : CSCommunication.Receiver
{
    static public event Action<int, Role> onRespond;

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
        // The role is read whatever the code is, and subscribers get it even when ROLE is absent,
        // in which case it is null.
        int netResult = int.Parse(param[key].ToString());

        Role role = null;

        // the new active role, in the shape of the login reply's role
        key = CSSharedData.ROLE;
        if (param.ContainsKey(key))
        {
            role = LoginS2C.ParseRole(param[key] as Hashtable);
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, role);
    }
}
