/// <summary>
/// Sends an empty-bodied request named after this class; a non-null pseudo table bypasses the
/// network and is parsed by GetPvPBattleRecordS2C.
/// </summary>
public class GetPvPBattleRecordC2S : CSCommunication.Sender {
    public static void Send(System.Collections.Hashtable pseudo = null) {
        if(null == pseudo) {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();

            CSCommunication.SendPacket(typeof(GetPvPBattleRecordC2S).Name, ht, true);
        }
        else {
            var dummyS2C = new GetPvPBattleRecordS2C();
            dummyS2C.Parse(pseudo);
        }
    }
}
