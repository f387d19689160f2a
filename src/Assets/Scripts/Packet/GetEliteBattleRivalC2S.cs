/*
 * Asks the server for the elite rival at the given index, sent under "index"; a pseudo table skips
 * sending and feeds GetEliteBattleRivalS2C.Parse.
 */
using System.Collections;
using UnityEngine;

public class GetEliteBattleRivalC2S : CSCommunication.Sender
{
    public static void Send(int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("index", index);
            CSCommunication.SendPacket(typeof (GetEliteBattleRivalC2S).Name, param, true);
        }
        else
        {
            new GetEliteBattleRivalS2C().Parse(pseudo);
        }
    }
}
