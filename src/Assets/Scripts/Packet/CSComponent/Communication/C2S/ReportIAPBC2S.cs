using System.Collections;

// Tells the game server an order was credited; it has no reply.
public class ReportIAPBC2S : CSCommunication.Sender
{
    public static void Send(string pay_order, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.PAY_ORDER, pay_order);
            CSCommunication.SendPacket(typeof(ReportIAPBC2S).Name, param, false);
        }
    }
}
