/// <summary>
/// Parses an in-app purchase listing packet into one IapAllData whose list holds an IapData per
/// entry, then raises onRespond with the server's result code. Only a missing "res" changes the
/// outcome, giving -1 and null. A missing list yields an empty IapAllData. A missing field in an
/// entry only logs a warning and keeps that field's default.
/// </summary>
public class GetIapbInfoS2C : CSCommunication.Receiver {
    public static event System.Action<int, CSRespondData.IapAllData> onRespond;
    
    public override void Parse(System.Collections.Hashtable param) {
        const string resultKey = "res";
        if(!param.ContainsKey(resultKey)) {
            UnityEngine.Debug.LogWarning("packet key: " + resultKey + " is not exist!");

            if(null != onRespond)
                onRespond(-1, null); 

            return;
        }

        // The result code is passed on as it is; nonzero codes still go through the list parsing
        // below.
        int errorCode = int.Parse(param[resultKey].ToString());

        var iapData = new CSRespondData.IapAllData();

        const string listKey = "list";
        if(param.ContainsKey(listKey)) {
            // Every element of the list must be a Hashtable, since the foreach casts each one.
            var iaps = param[listKey] as System.Collections.ArrayList;

            foreach(System.Collections.Hashtable ht in iaps) {

                CSRespondData.IapData iap = new CSRespondData.IapData();

                const string idKey = "id";
                // The id, name, note and icon fields are copied with ToString, so a value of any
                // type is accepted.
                if(ht.ContainsKey(idKey))
                    iap.id = ht[idKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + idKey + " is not exist!");

                const string nameKey = "name";
                if(ht.ContainsKey(nameKey))
                    iap.name = ht[nameKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + nameKey + " is not exist!");

                const string noteKey = "note";
                if(ht.ContainsKey(noteKey))
                    iap.note = ht[noteKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + noteKey + " is not exist!");

                const string coinKey = "coin";
                // Numeric fields are parsed from their string form, so both 120 and "120" give
                // 120, while a non-numeric value makes int.Parse throw.
                if(ht.ContainsKey(coinKey))
                    iap.coin = int.Parse(ht[coinKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + coinKey + " is not exist!");

                const string firstCoinKey = "first_coin";
                if(ht.ContainsKey(firstCoinKey))
                    iap.first_coin = int.Parse(ht[firstCoinKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + firstCoinKey + " is not exist!");

                const string firstPercentageKey = "first_percentage";
                if(ht.ContainsKey(firstPercentageKey))
                    iap.first_percentage = int.Parse(ht[firstPercentageKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + firstPercentageKey + " is not exist!");

                const string iconKey = "icon";
                if(ht.ContainsKey(iconKey))
                    iap.icon = ht[iconKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + iconKey + " is not exist!");

                const string vipKey = "vip";
                if(ht.ContainsKey(vipKey))
                    iap.vip = int.Parse(ht[vipKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + vipKey + " is not exist!");

                const string hidenKey = "hiden";
                if(ht.ContainsKey(hidenKey))
                    iap.hiden = int.Parse(ht[hidenKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + hidenKey + " is not exist!");

                const string preferentialKey = "preferential";
                if(ht.ContainsKey(preferentialKey))
                    iap.preferential = int.Parse(ht[preferentialKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + preferentialKey + " is not exist!");

                const string activity_coinKey = "activity_coin";
                if(ht.ContainsKey(activity_coinKey))
                    iap.activity_coin = int.Parse(ht[activity_coinKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + activity_coinKey + " is not exist!");

                const string priceKey = "price";
                // Price is the only field parsed as a float, so a value such as 4.99 keeps its
                // fraction.
                if(ht.ContainsKey(priceKey))
                    iap.price = float.Parse(ht[priceKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + priceKey + " is not exist!");

                // The entry is added in list order whether or not any of its keys were found.
                iapData.list.Add(iap);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + listKey + " is not exist!");

        // This runs whether or not the list key was present, so handlers must check both the code
        // and the list contents.
        if(null != onRespond)
            onRespond(errorCode, iapData);
    }
}
