/*
 * Sends the whole teaching flag as one long, and passes false rather than true as SendPacket's
 * third argument. If a pseudo table is given, ChangeTeachingFlagS2C parses it instead.
 */
using System.Collections;

public class ChangeTeachingFlagC2S : CSCommunication.Sender
{
    public static void Send(long teaching_flag, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.TEACHING_FLAG, teaching_flag);
            CSCommunication.SendPacket(typeof(ChangeTeachingFlagC2S).Name, param, false);
        }
        else
        {
            ChangeTeachingFlagS2C receiver = new ChangeTeachingFlagS2C();
            receiver.Parse(pseudo);
        }
    }
}
