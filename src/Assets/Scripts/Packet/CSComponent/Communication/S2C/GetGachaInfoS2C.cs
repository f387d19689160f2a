/// <summary>
/// Turns a gacha info packet into one GachaData, and each exit path raises onRespond once. "res"
/// and "type" are required; "id" then supplies event ids, optional "coin" supplies cost tiers, and
/// "info" supplies the items. A missing res, type or id reports -1 with empty data. A missing info
/// reports the server code with empty data, dropping the ids and costs already parsed.
/// </summary>
public class GetGachaInfoS2C : CSCommunication.Receiver {
    public static event System.Action<int, CSRespondData.GachaData> onRespond;

    public override void Parse(System.Collections.Hashtable param) {
        const string resultKey = "res";
        if(!param.ContainsKey(resultKey)) {
            UnityEngine.Debug.LogWarning("packet key: " + resultKey + " is not exist!");

            if(null != onRespond)
                onRespond(-1, new CSRespondData.GachaData());

            return;
        }

        int errorCode = int.Parse(param[resultKey].ToString());
        var gachaData = new CSRespondData.GachaData();

        const string typeKey = "type";
        if(param.ContainsKey(typeKey)) {
            gachaData.gachatype = int.Parse(param[typeKey].ToString());

            const string eventKey = "id";
            if(!param.ContainsKey(eventKey)) {
                UnityEngine.Debug.LogWarning("packet key: " + eventKey + " is not exist!");

                if(null != onRespond)
                    onRespond(-1, new CSRespondData.GachaData());

                return;
            }

            foreach(string eid in param[eventKey] as System.Collections.ArrayList)
                gachaData.eventid.Add(eid);

            if(param.Contains("coin")) {
                var costList = param["coin"] as System.Collections.ArrayList;

                for(var i = 0; i < costList.Count; i++) {
                    var costInfo = new CSRespondData.GachaCost();
                    // The tier type is the 1-based position, so the first coin entry becomes type
                    // 1 and the second becomes type 2.
                    costInfo.type = i + 1;

                    var cost = costList[i] as System.Collections.ArrayList;
                    costInfo.coin1 = int.Parse(cost[0].ToString());

                    // The second price is optional; an entry like [100] sets only coin1 and leaves
                    // coin2 at its default.
                    if(cost.Count > 1)
                        costInfo.coin2 = int.Parse(cost[1].ToString());

                    gachaData.cost.Add(costInfo);
                }
            }

            const string dataKey = "info";
            if(!param.ContainsKey(dataKey)) {
                UnityEngine.Debug.LogWarning("packet key: " + dataKey + " is not exist!");

                if(null != onRespond)
                    onRespond(errorCode, new CSRespondData.GachaData());   

                return;
            }

            var dataList = param[dataKey] as System.Collections.ArrayList;
            int index = 0;
            foreach(System.Collections.Hashtable ht in dataList) {
                var lobbyItem = new CSRespondData.LobbyData();

                // Index records the item's 0-based position in the info list.
                lobbyItem.index = index;
                // Each info item must carry id and amount, since neither key is checked before it
                // is read.
                lobbyItem.id = ht["id"].ToString();
                lobbyItem.amount = int.Parse(ht["amount"].ToString());

                gachaData.info.Add(lobbyItem);

                ++index;
            }

            if(null != onRespond)
                onRespond(errorCode, gachaData);
        }
        else {
            UnityEngine.Debug.LogWarning("packet key: " + typeKey + " is not exist!");

            if(null != onRespond)
                onRespond(-1, new CSRespondData.GachaData());   
        }
    }
}
