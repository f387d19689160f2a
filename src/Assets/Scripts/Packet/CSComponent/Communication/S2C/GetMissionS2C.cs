/// <summary>
/// Parses mission packets into MissionData entries with id, status and progress, building them up
/// in a static list across packets. When a packet's size is 0 or absent, onRespond gets the result
/// code and the list, which is then cleared. A packet without "res" gives -1 and null.
/// </summary>
public class GetMissionS2C: CSCommunication.Receiver {
    /// <summary>
    /// The same list instance is handed to handlers and then cleared, so a handler that stores the
    /// reference later finds it empty.
    /// </summary>
    public static System.Collections.Generic.List<CSRespondData.MissionData> s_MissionData = new System.Collections.Generic.List<CSRespondData.MissionData>();
    
    public static event System.Action<int, System.Collections.Generic.List<CSRespondData.MissionData>> onRespond;
    
    public override void Parse(System.Collections.Hashtable param) {
        const string resultKey = "res";
        if(!param.ContainsKey(resultKey))
        {
            UnityEngine.Debug.LogWarning("packet key: " + resultKey + " is not exist!");
            if(GetMissionS2C.onRespond != null)
                GetMissionS2C.onRespond(-1, null);
            return;
        }
        int errorCode = int.Parse(param[resultKey].ToString());
        
        const string listKey = "list";
        if (param.ContainsKey(listKey))
        {
            foreach (System.Collections.Hashtable ht in param[listKey] as System.Collections.ArrayList)
            {
                // A missing id, status or progress only logs a warning; the entry is still added
                // with defaults for those fields.
                CSRespondData.MissionData _missiondata = new CSRespondData.MissionData();

                const string idKey = "id";
                if(ht.ContainsKey(idKey))
                    _missiondata.id = ht[idKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + idKey + " is not exist!");

                const string statusKey = "status";
                if(ht.ContainsKey(statusKey))
                    _missiondata.status = int.Parse(ht[statusKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + statusKey + " is not exist!");

                const string progressKey = "progress";
                if(ht.ContainsKey(progressKey))
                    _missiondata.progress = int.Parse(ht[progressKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + progressKey + " is not exist!");

                s_MissionData.Add(_missiondata);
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
        
        // A nonzero size keeps the collected entries for the next packet without raising
        // onRespond. For example, size 3 followed by size 0 delivers both packets' entries
        // together.
        if (size == 0)
        {   
            if(GetMissionS2C.onRespond != null)
                GetMissionS2C.onRespond(errorCode, s_MissionData);         
            s_MissionData.Clear();
        }
    }
}
