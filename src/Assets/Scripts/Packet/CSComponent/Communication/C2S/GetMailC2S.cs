/// <summary>
/// Sends the long mail serial under "serial" in a packet named after this class, or parses a given
/// pseudo table locally with GetMailS2C.
/// </summary>
public class GetMailC2S : CSCommunication.Sender {
    public static void Send(long serial, System.Collections.Hashtable pseudo = null) {
        if(null == pseudo) {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ht.Add("serial", serial);

            CSCommunication.SendPacket(typeof(GetMailC2S).Name, ht, true);
        }
        else {
            var dummyS2C = new GetMailS2C();
            dummyS2C.Parse(pseudo);
        }
    }
}
