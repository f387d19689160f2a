/*
 * Sends a play-chapter request with the chapter id, or, given a pseudo table, parses it with
 * PlayChapterS2C locally instead.
 */
using System.Collections;

public class PlayChapterC2S : CSCommunication.Sender
{
    public static void Send(string ch_id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.CH_ID, ch_id);
            // The packet name is typeof(PlayChapterC2S).Name, so renaming the class changes the
            // name sent.
            CSCommunication.SendPacket(typeof(PlayChapterC2S).Name, param, true);
        }
        else
        {
            PlayChapterS2C receiver = new PlayChapterS2C();
            receiver.Parse(pseudo);
        }
    }
}
