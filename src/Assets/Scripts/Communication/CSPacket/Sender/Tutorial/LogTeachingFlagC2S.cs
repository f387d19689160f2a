/*
 * Sends a type and a stage as two integers, and passes false as SendPacket's third argument. If a
 * pseudo table is given, it goes to LogTeachingFlagS2C and nothing is sent.
 */
using System.Collections;

public class LogTeachingFlagC2S : CSCommunication.Sender
{
    public static void Send(int type, int stage, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.TYPE, type);
            param.Add(CSSharedData.STAGE, stage);
            CSCommunication.SendPacket(typeof(LogTeachingFlagC2S).Name, param, false);
        }
        else
        {
            LogTeachingFlagS2C receiver = new LogTeachingFlagS2C();
            receiver.Parse(pseudo);
        }
    }
}
