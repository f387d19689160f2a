/*
 * Sends an empty-body request named after this class, or, with a pseudo table, parses it locally
 * through GetTodayOpenChapterS2C instead of contacting the server.
 */
using LitJson;
using System.Collections;
using static CSCommunication;

public class GetTodayOpenChapterC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GetTodayOpenChapterC2S).Name, param, true);
        }
        else
        {
            GetTodayOpenChapterS2C receiver = new GetTodayOpenChapterS2C();
            receiver.Parse(pseudo);
        }
    }
}
