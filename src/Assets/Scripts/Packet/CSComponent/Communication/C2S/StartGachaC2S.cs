/*
 * Sends the gacha type, the number of draws and the free flag as three integers under their
 * CSSharedData keys. If a pseudo table is given, StartGachaS2C parses it instead of the network.
 */
using System.Collections;

public class StartGachaC2S : CSCommunication.Sender
{
    public static void Send(int type, int times, int free, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.TYPE, type);
            param.Add(CSSharedData.TIMES, times);
            param.Add(CSSharedData.FREE, free);
            CSCommunication.SendPacket(typeof(StartGachaC2S).Name, param, true);
        }
        else
        {
            StartGachaS2C receiver = new StartGachaS2C();
            receiver.Parse(pseudo);
        }
    }
}
