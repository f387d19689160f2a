/// <summary>
/// Parses friend list packets into FriendData entries and gathers them in a static list that is
/// shared across packets. Once a packet reports a size of 0, or no size at all, it raises onRespond
/// with the result code and the list. A packet without "res" raises onRespond with -1 and null and
/// collects nothing.
/// </summary>
public class GetFriendS2C: CSCommunication.Receiver {
    /// <summary>
    /// Entries pile up here across packets until a size of 0 arrives. The list is cleared right
    /// after the handlers run, so a handler must copy it to keep the entries.
    /// </summary>
    public static System.Collections.Generic.List<CSRespondData.FriendData> s_FriendData = new System.Collections.Generic.List<CSRespondData.FriendData>();
    
    public static event System.Action<int, System.Collections.Generic.List<CSRespondData.FriendData>> onRespond;
    
    public override void Parse(System.Collections.Hashtable param) {
        const string resultKey = "res";
        if(!param.ContainsKey(resultKey))
        {
            UnityEngine.Debug.LogWarning("packet key: " + resultKey + " is not exist!");
            if(GetFriendS2C.onRespond != null)
                GetFriendS2C.onRespond(-1, null);
            return;
        }
        
        int errorCode = int.Parse(param[resultKey].ToString());
        
        const string listKey = "list";
        if (param.ContainsKey(listKey))
        {
            foreach (System.Collections.Hashtable ht in param[listKey] as System.Collections.ArrayList)
            {
                if(ht.Count == 0) continue;

                CSRespondData.FriendData friend = new CSRespondData.FriendData();

                friend.uid = ParseString(ht , "f_auid");
                friend.name = ParseString(ht , "f_name");
                friend.lv = ParseInt(ht , "f_lv");
                // Integer division: an f_ltime of 1999 becomes 1.
                friend.ltime = ParseLong(ht , "f_ltime") / 1000;
                friend.rid = ParseString(ht , "f_rid");
                friend.give_flag = ParseInt(ht , "give_flag");
                friend.receive_flag = ParseInt(ht , "receive_flag");
                
                s_FriendData.Add(friend);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + listKey + " is not exist!");

        int size = 0;
        const string sizeKey = "size";
        if(!param.ContainsKey(sizeKey))
            UnityEngine.Debug.LogWarning("packet key: " + sizeKey + " is not exist!");
        else
            size = int.Parse(param[sizeKey].ToString());
        
        // A nonzero size leaves the entries in the list for the next packet and raises nothing. A
        // missing size counts as 0.
        if (size == 0)
        {
            if(GetFriendS2C.onRespond != null)
                GetFriendS2C.onRespond(errorCode, s_FriendData);

            s_FriendData.Clear();
        }
    }
}
