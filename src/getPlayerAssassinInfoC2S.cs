/*
 * Sends an empty request for the player's assassin info, or, given a pseudo reply, parses it
 * locally with getPlayerAssassinInfoS2C instead of sending.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getPlayerAssassinInfoC2S : Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();

            SendPacket(typeof(getPlayerAssassinInfoC2S).Name, msg);
        }
        else
        {
            new getPlayerAssassinInfoS2C().Parse(pseudo);
        }
    }
}
