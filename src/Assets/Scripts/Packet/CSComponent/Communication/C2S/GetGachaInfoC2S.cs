/// <summary>
/// Requests gacha info for the given type in a packet named after this class; a non-null pseudo
/// table skips sending and is parsed locally by GetGachaInfoS2C.
/// </summary>
public class GetGachaInfoC2S : CSCommunication.Sender {
    public static void Send(int _type, System.Collections.Hashtable pseudo = null) {
        if(null == pseudo) {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ht.Add("type", _type);
            
            CSCommunication.SendPacket(typeof(GetGachaInfoC2S).Name, ht, true);
        }
        else {
            var dummyS2C = new GetGachaInfoS2C();
            dummyS2C.Parse(pseudo);
        }
    }
}
