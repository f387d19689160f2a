/// <summary>
/// Sends an empty-bodied packet named after this class, or, given a pseudo table, runs
/// GetMissionS2C.Parse on it without sending.
/// </summary>
public class GetMissionC2S : CSCommunication.Sender {
    public static void Send(System.Collections.Hashtable pseudo = null) {
        if(null == pseudo) {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();

            CSCommunication.SendPacket(typeof(GetMissionC2S).Name, ht, true);
        }
        else {
            var dummyS2C = new GetMissionS2C();
            dummyS2C.Parse(pseudo);
        }
    }
}
