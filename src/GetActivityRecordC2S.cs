/*
 * Requests the player's activity records with an empty packet. A supplied reply table skips the
 * network and is parsed at once by GetActivityRecordS2C, which raises its onRespond synchronously.
 */
using System.Collections;

public class GetActivityRecordC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GetActivityRecordC2S).Name, param, true);
        }
        else
        {
            GetActivityRecordS2C receiver = new GetActivityRecordS2C();
            receiver.Parse(pseudo);
        }
    }
}
