/*
 * Claims an activity's reward by sending its activity type to the server. Passing a reply table
 * instead parses it at once with ReceiveActivityRewardS2C, so subscribers get the result
 * synchronously.
 */
using System.Collections;

public class ReceiveActivityRewardC2S : CSCommunication.Sender
{
    public static void Send(int activity_type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.ACTIVITY_TYPE, activity_type);
            CSCommunication.SendPacket(typeof(ReceiveActivityRewardC2S).Name, param, true);
        }
        else
        {
            ReceiveActivityRewardS2C receiver = new ReceiveActivityRewardS2C();
            receiver.Parse(pseudo);
        }
    }
}
