/*
 * Sends the code under CSSharedData.CODE in a packet named after this class. A non-null pseudo
 * table skips sending and goes to CodeRedemptionS2C as the reply.
 */
using System.Collections;

public class CodeRedemptionC2S : CSCommunication.Sender
{
    public static void Send(string code, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.CODE, code);
            CSCommunication.SendPacket(typeof(CodeRedemptionC2S).Name, param, true);
        }
        else
        {
            CodeRedemptionS2C receiver = new CodeRedemptionS2C();
            receiver.Parse(pseudo);
        }
    }
}
