/*
 * Sends an empty rank info request, or, given a pseudo reply, parses it locally with
 * getRankInfoS2C instead of sending.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getRankInfoC2S : Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();

            SendPacket(typeof(getRankInfoC2S).Name, msg);
        }
        else
        {
            new getRankInfoS2C().Parse(pseudo);
        }
    }
}
