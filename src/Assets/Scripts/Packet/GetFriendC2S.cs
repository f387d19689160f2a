/*
 * Requests the friend list with an empty packet named after this class; a pseudo table is parsed
 * locally by GetFriendS2C instead.
 */
using System.Collections;
using UnityEngine;

public class GetFriendC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof (GetFriendC2S).Name, param, true);
        }
        else
        {
            new GetFriendS2C().Parse(pseudo);
        }
    }
}
