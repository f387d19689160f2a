/*
 * Sends a report-passers request for one chapter id, or, when a pseudo table is given, parses that
 * table with ReportPassersS2C instead of sending.
 */
using System.Collections;

public class ReportPassersC2S : CSCommunication.Sender
{
    public static void Send(string ch_id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.CH_ID, ch_id);
            CSCommunication.SendPacket(typeof(ReportPassersC2S).Name, param, true);
        }
        else
        {
            ReportPassersS2C receiver = new ReportPassersS2C();
            receiver.Parse(pseudo);
        }
    }
}
