/// <summary>
/// Parses a packet listing roles into a fresh Role list and raises onRespond with it. A missing
/// "res" gives -1 and null, and a nonzero result code is passed on with null before the list is
/// read. On code 0, each list entry goes through ParseRole, and a missing list yields an empty
/// list. ParseRole is public and static and fills one Role from one entry table, warning for every
/// absent key.
/// </summary>
public class GetOtherRolesS2C: CSCommunication.Receiver {
    public static event System.Action<int, System.Collections.Generic.List<CSRespondData.Role>> onRespond;
    
    public override void Parse(System.Collections.Hashtable param) {
        const string resultKey = "res";
        if(!param.ContainsKey(resultKey))
        {
            UnityEngine.Debug.LogWarning("packet key: " + resultKey + " is not exist!");
            if(GetOtherRolesS2C.onRespond != null)
                GetOtherRolesS2C.onRespond(-1, null);
            return;
        }
        int errorCode = int.Parse(param[resultKey].ToString());

        // Only code 0 reaches the list; every other code is delivered with a null list.
        if(errorCode != 0)
        {
            if(GetOtherRolesS2C.onRespond != null)
                GetOtherRolesS2C.onRespond(errorCode, null);

            return;
        }

        // Each packet gets a new list, so each handler call receives its own instance.
        System.Collections.Generic.List<CSRespondData.Role> r = new System.Collections.Generic.List<CSRespondData.Role>();

        const string listKey = "list";
        if(param.ContainsKey(listKey))
        {
            foreach (var item in (System.Collections.ArrayList)param[listKey])
            {
                r.Add(ParseRole(item as System.Collections.Hashtable));
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + listKey + " is not exist!");
        
        if(GetOtherRolesS2C.onRespond != null)
            GetOtherRolesS2C.onRespond(errorCode, r);
    }

    /// <summary>
    /// Builds one Role from an entry table. Absent keys keep the values the new Role starts with,
    /// and every present numeric field must parse as an int.
    /// </summary>
    public static CSRespondData.Role ParseRole(System.Collections.Hashtable ht)
    {
        var data = new CSRespondData.Role();

        const string auidKey = "auid";
        if(ht.ContainsKey(auidKey))
            data.auid = ht[auidKey].ToString();
        else
            UnityEngine.Debug.LogWarning("packet key: " + auidKey + " is not exist!");

        const string ridKey = "rid";
        if(ht.ContainsKey(ridKey))
            data.rid = ht[ridKey].ToString();
        else
            UnityEngine.Debug.LogWarning("packet key: " + ridKey + " is not exist!");

        const string lvKey = "lv";
        if(ht.ContainsKey(lvKey))
            data.lv = int.Parse(ht[lvKey].ToString());
        else
            UnityEngine.Debug.LogWarning("packet key: " + lvKey + " is not exist!");

        const string expKey = "exp";
        if(ht.ContainsKey(expKey))
            data.exp = int.Parse(ht[expKey].ToString());
        else
            UnityEngine.Debug.LogWarning("packet key: " + expKey + " is not exist!");

        const string propKey = "prop";
        if(ht.ContainsKey(propKey))
        {
            // The props are cleared before filling, so only the packet's props remain. Each key is
            // stored as text and each value as an int, so {"hp": 50} adds hp → 50.
            data.pt.Clear();
            foreach(System.Collections.DictionaryEntry pro in (System.Collections.Hashtable)ht[propKey])
            {
                data.pt.Add(pro.Key.ToString(), int.Parse(pro.Value.ToString()));
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + propKey + " is not exist!");

        const string skill2Key = "skill2";
        // skill2 goes to slot 1 and skill to slot 0 of the existing skill collection, so the new
        // Role must already hold at least two slots. The order of these two blocks does not
        // matter.
        if(ht.ContainsKey(skill2Key))
            data.skill[1] = ht[skill2Key].ToString();
        else
            UnityEngine.Debug.LogWarning("packet key: " + skill2Key + " is not exist!");

        const string skillKey = "skill";
        if(ht.ContainsKey(skillKey))
            data.skill[0] = ht[skillKey].ToString();
        else
            UnityEngine.Debug.LogWarning("packet key: " + skillKey + " is not exist!");

        const string equipInKey = "equip_in";
        if(ht.ContainsKey(equipInKey))
        {
            // The list is cleared before adding, so the role's equip_in ids match the packet's
            // list exactly, in order, each converted to text. Logistics below follows the same
            // pattern.
            data.equip_in.Clear();

            foreach(var itr in (System.Collections.ArrayList)ht[equipInKey])
            {
                data.equip_in.Add(itr.ToString());
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + equipInKey + " is not exist!");

        const string logisticsKey = "logistics";
        if(ht.ContainsKey(logisticsKey))
        {
            data.logistics.Clear();

            foreach(var itr in (System.Collections.ArrayList)ht[logisticsKey])
            {
                data.logistics.Add(itr.ToString());
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + logisticsKey + " is not exist!");

        const string eliteHpKey = "elite_battle_hp";
        // Elite battle hp and anger are ints, while pvp_ai_type is kept as text.
        if(ht.ContainsKey(eliteHpKey))
            data.elite_battle_hp = int.Parse(ht[eliteHpKey].ToString());
        else
            UnityEngine.Debug.LogWarning("packet key: " + eliteHpKey + " is not exist!");

        const string eliteAngerKey = "elite_battle_anger";
        if(ht.ContainsKey(eliteAngerKey))
            data.elite_battle_anger = int.Parse(ht[eliteAngerKey].ToString());
        else
            UnityEngine.Debug.LogWarning("packet key: " + eliteAngerKey + " is not exist!");

        const string pvpAIKey = "pvp_ai_type";
        if(ht.ContainsKey(pvpAIKey))
            data.pvp_ai_type = ht[pvpAIKey].ToString();
        else
            UnityEngine.Debug.LogWarning("packet key: " + pvpAIKey + " is not exist!");

        return data;
    }
}
