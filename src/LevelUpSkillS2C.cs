/*
 * Turns a server reply into an integer result for onRespond subscribers: the "res" entry is parsed
 * with int.Parse, and -1 is raised instead when that key is absent.
 */
using UnityEngine;
using System.Collections;
using System;
using static CSCommunication;

public class LevelUpSkillS2C : Receiver {
    public static event Action<int> onRespond;

    public override void Parse(Hashtable param) {

        string res = "res";
        if(!param.ContainsKey(res)) {
            Debug.LogWarning("packet key: " + res + " is not exist!");
            if(onRespond != null)
                onRespond(-1);
            return;
        }

        int result = int.Parse(param[res].ToString());
        if(onRespond != null)
            onRespond(result);

    }
}
