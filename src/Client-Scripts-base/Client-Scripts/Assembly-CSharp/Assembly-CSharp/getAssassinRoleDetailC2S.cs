/*
 * Requests role details for the given type and id string under "type" and "auid"; a pseudo table
 * is parsed locally by getAssassinRoleDetailS2C instead.
 */
using System.Collections;

// packet form client to server
// name : getAssassinRoleDetailC2S
// time : 2018/10/17 下午 05:15:56 (GMT+8:00)

public class getAssassinRoleDetailC2S : CSCommunication.Sender
{
    public static void Send(int _type, string _auid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable send = new Hashtable();
            send.Add("type", _type);
            send.Add("auid", _auid);
            CSCommunication.SendPacket(typeof(getAssassinRoleDetailC2S).Name, send, true);
        }
        else
        {
            (new getAssassinRoleDetailS2C()).Parse(pseudo);
        }
    }
}
