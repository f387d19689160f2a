/*
 * Sends a restart-chapter request for one chapter id, or, when a pseudo table is given, parses it
 * locally with RestartChapterS2C as if it had come back.
 */
using System.Collections;

public class RestartChapterC2S : CSCommunication.Sender
{
    public static void Send(string ch_id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.CH_ID, ch_id);
            CSCommunication.SendPacket(typeof(RestartChapterC2S).Name, param, true);
        }
        else
        {
            RestartChapterS2C receiver = new RestartChapterS2C();
            receiver.Parse(pseudo);
        }
    }
}
