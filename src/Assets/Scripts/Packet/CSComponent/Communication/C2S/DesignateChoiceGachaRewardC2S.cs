/*
 * Sends the chosen reward's index under CSSharedData.INDEX in a packet named after this class. If
 * a pseudo table is given, DesignateChoiceGachaRewardS2C parses it and nothing is sent.
 */
using System.Collections;

public class DesignateChoiceGachaRewardC2S : CSCommunication.Sender
{
    public static void Send(int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.INDEX, index);
            CSCommunication.SendPacket(typeof(DesignateChoiceGachaRewardC2S).Name, param, true);
        }
        else
        {
            DesignateChoiceGachaRewardS2C receiver = new DesignateChoiceGachaRewardS2C();
            receiver.Parse(pseudo);
        }
    }
}
