/*
 * Sends a straight-ahead chapter request with chapter id, type, times and rate, or, given a pseudo
 * table, parses it with StraightAheadChapterS2C without any network traffic.
 */
using System.Collections;

public class StraightAheadChapterC2S : CSCommunication.Sender
{
    public static void Send(string ch_id, int type, int times, ArrayList rate, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.CH_ID, ch_id);
            param.Add(CSSharedData.TYPE, type);
            // The counts go in as ints and rate as the caller's ArrayList, unchanged.
            param.Add(CSSharedData.TIMES, times);
            param.Add(CSSharedData.RATE, rate);
            CSCommunication.SendPacket(typeof(StraightAheadChapterC2S).Name, param, true);
        }
        else
        {
            StraightAheadChapterS2C receiver = new StraightAheadChapterS2C();
            receiver.Parse(pseudo);
        }
    }
}
