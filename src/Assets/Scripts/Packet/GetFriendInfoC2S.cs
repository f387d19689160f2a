/*
 * Asks for a player's info by sending type, and the uid under "auid"; a pseudo table goes to
 * GetFriendInfoS2C.Parse instead of the server.
 */
using System.Collections;
using UnityEngine;

public class GetFriendInfoC2S : CSCommunication.Sender
{
    public static void Send(int type, string UID, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("type", type);
            param.Add("auid", UID);
            CSCommunication.SendPacket(typeof (GetFriendInfoC2S).Name, param, true);
        }
        else
        {
            new GetFriendInfoS2C().Parse(pseudo);
        }
    }
}
