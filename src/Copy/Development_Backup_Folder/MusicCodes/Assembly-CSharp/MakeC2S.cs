/*
 * Sends a make request named after the class, or passes a supplied pseudo reply straight to a new
 * response parser.
 */
using UnityEngine;
using System.Collections;

public class MakeC2S : CSCommunication.Sender
{
    public static void Send(string id,int amount,Hashtable pseudo = null)
    {
        // A non-null pseudo table skips the network entirely.
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("id", id);
            param.Add("amount", amount);
            CSCommunication.SendPacket(typeof(MakeC2S).Name, param, true);
        }
        else
        {
            MakeS2C s =  new MakeS2C();
            s.Parse(pseudo);
        }
    }
}
