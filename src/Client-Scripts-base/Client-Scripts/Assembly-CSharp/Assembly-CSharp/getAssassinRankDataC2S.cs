/*
 * Requests a ranking list of the given type under "type"; a pseudo table is parsed locally by
 * getAssassinRankDataS2C instead.
 */
using System.Collections;

// packet form client to server
// name : getAssassinRankDataC2S
// time : 2018/10/17 下午 05:11:01 (GMT+8:00)

public class getAssassinRankDataC2S : CSCommunication.Sender
{
    public static void Send(int _type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable send = new Hashtable();
            send.Add("type", _type);
            CSCommunication.SendPacket(typeof(getAssassinRankDataC2S).Name, send, true);
        }
        else
        {
            (new getAssassinRankDataS2C()).Parse(pseudo);
        }
    }
}
