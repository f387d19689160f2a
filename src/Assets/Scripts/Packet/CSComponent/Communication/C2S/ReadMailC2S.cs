/*
 * Sends the mail's serial as a long under CSSharedData.SERIAL. If a pseudo table is given, a new
 * ReadMailS2C parses it instead of anything being sent.
 */
using System.Collections;

public class ReadMailC2S : CSCommunication.Sender
{
    public static void Send(long serial, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.SERIAL, serial);
            CSCommunication.SendPacket(typeof(ReadMailC2S).Name, param, true);
        }
        else
        {
            new ReadMailS2C().Parse(pseudo);
        }
    }
}
