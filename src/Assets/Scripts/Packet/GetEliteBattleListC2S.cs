/*
 * Requests the elite battle list with an empty packet named after this class, or parses a given
 * pseudo table locally through GetEliteBattleListS2C.
 */
using System.Collections;
using UnityEngine;

public class GetEliteBattleListC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof (GetEliteBattleListC2S).Name, param, true);
        }
        else
        {
            new GetEliteBattleListS2C().Parse(pseudo);
        }
    }
}
