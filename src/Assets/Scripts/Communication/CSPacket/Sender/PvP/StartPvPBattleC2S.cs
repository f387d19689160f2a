/*
 * Sends one integer index under CSSharedData.INDEX in a packet named after this class. If a pseudo
 * table is given, StartPvPBattleS2C parses it and nothing is sent.
 */
using System.Collections;

public class StartPvPBattleC2S : CSCommunication.Sender
{
    public static void Send(int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.INDEX, index);
            CSCommunication.SendPacket(typeof(StartPvPBattleC2S).Name, param, true);
        }
        else
        {
            StartPvPBattleS2C receiver = new StartPvPBattleS2C();
            receiver.Parse(pseudo);
        }
    }
}
