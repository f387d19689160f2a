/*
 * Requests choice-gacha info with an empty packet named after this class; a non-null pseudo table
 * skips sending and goes to GetChoiceGachaInfoS2C.Parse.
 */
using System.Collections;
using UnityEngine;

public class GetChoiceGachaInfoC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof (GetChoiceGachaInfoC2S).Name, param, true);
        }
        else
        {
            new GetChoiceGachaInfoS2C().Parse(pseudo);
        }
    }
}
