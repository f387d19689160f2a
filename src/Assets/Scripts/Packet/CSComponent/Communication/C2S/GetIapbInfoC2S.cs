/// <summary>
/// Sends the type under "type" in a packet named after this class; passing a pseudo table instead
/// feeds it straight to GetIapbInfoS2C.Parse.
/// </summary>
public class GetIapbInfoC2S : CSCommunication.Sender {
    public static void Send(int type, System.Collections.Hashtable pseudo = null) {
        if(null == pseudo) {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ht.Add("type", type);

            CSCommunication.SendPacket(typeof(GetIapbInfoC2S).Name, ht, true);
        }
        else {
            var dummyS2C = new GetIapbInfoS2C();
            dummyS2C.Parse(pseudo);
        }
    }
}
