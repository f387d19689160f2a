/*
 * Builds a login result from server packets that may arrive as several steps, and reports it
 * through a static event once the last step arrives. Each Parse call first needs the "res", "step"
 * and "size" keys. A missing key or a non-success code raises onRespond at once with a null
 * result. Otherwise the step picks which part of the packet is read, and that part is merged into
 * the shared static s_loginResult. The result is handed over only when an EQUIP step arrives with
 * size 0. The private helpers each turn one nested Hashtable into a record, logging a warning for
 * every missing key and leaving that field as the new object had it.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Parse is the only override; all its output goes through the two statics, so every instance of
/// this receiver reads into and reports the same accumulator.
/// </summary>
public class LoginS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Shared accumulator across Parse calls: list steps append rather than replace, so several
    /// packets of the same step add up. It is replaced with a fresh object only after a successful
    /// hand-off.
    /// </summary>
    public static CSRespondData.LoginResult s_loginResult = new CSRespondData.LoginResult();
    /// <summary>
    /// Subscribers get the result code and the filled result. On any failure path the code is -1
    /// for a missing header key, or the server's own code, and the result is null.
    /// </summary>
    public static event Action<int, CSRespondData.LoginResult> onRespond;

    public override void Parse(Hashtable param)
    {
        // The "res" key is checked first; without it nothing else in the packet is read.
        string key = "res";
        if (param.ContainsKey(key) == false)
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        // int.Parse throws on a non-numeric value, so a malformed "res" ends Parse with an
        // exception instead of an event.
        int res = int.Parse(param[key].ToString());
        // Any non-success code is passed on as is with a null result, and returns before reading
        // the step. Data already gathered in s_loginResult from earlier steps is kept.
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        // Both "step" and "size" must be present even for steps whose content is ignored; a
        // missing one is reported like a missing "res".
        key = "step";
        if (param.ContainsKey(key) == false)
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int step = int.Parse(param[key].ToString());

        key = "size";
        if (param.ContainsKey(key) == false)
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int size = int.Parse(param[key].ToString());

        // An unknown step falls to default and adds nothing, but the completion check below still
        // runs.
        switch (step)
        {
            case (int)CSCommunication.Login.Step.SCORE:
                key = "score";
                if (param.ContainsKey(key) == true)
                {
                    // The value must be an ArrayList whose elements are Hashtables; otherwise the
                    // casts throw. Each parsed score is appended to the shared list.
                    ArrayList list = (ArrayList)param[key];
                    foreach (Hashtable scoreParam in list)
                        s_loginResult.scoreList.Add(ParseScore(scoreParam));
                }
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                break;
            // The PLAYER step carries several independent keys; a missing one only logs a warning
            // and the rest are still read.
            case (int)CSCommunication.Login.Step.PLAYER:
                key = "player";
                if (param.ContainsKey(key) == true)
                {
                    Hashtable playerParam = (Hashtable)param[key];
                    // Player and role are assigned, not appended, so a repeated PLAYER step
                    // overwrites the earlier values.
                    s_loginResult.player = ParsePlayer(playerParam);
                }
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "role";
                if (param.ContainsKey(key) == true)
                {
                    Hashtable roleParam = (Hashtable)param[key];
                    s_loginResult.role = ParseRole(roleParam);
                }
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "session_key";
                if (param.ContainsKey(key) == true)
                    s_loginResult.sessionKey = param[key].ToString();
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "server_time";
                if (param.ContainsKey(key) == true)
                {
                    // The stored server time is divided by 1000 with integer division, so 12345678
                    // becomes 12345.
                    s_loginResult.server_time = long.Parse(param[key].ToString());
                    s_loginResult.server_time /= 1000;
                    // The packet-time setter receives the raw value, parsed again from the packet,
                    // not the divided one kept in s_loginResult.
                    CSDataCenter.SetPacketTime(long.Parse(param[key].ToString()));
                }
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                break;
            case (int)CSCommunication.Login.Step.SKILL:
                key = "skill";
                if (param.ContainsKey(key) == true)
                {
                    // Same pattern as scores: an ArrayList of Hashtables, each appended to the
                    // shared skill list.
                    ArrayList list = (ArrayList)param[key];
                    foreach (Hashtable skillParam in list)
                        s_loginResult.skillList.Add(ParseSkill(skillParam));
                }
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                break;
            case (int)CSCommunication.Login.Step.ITEM:
                key = "item";
                if (param.ContainsKey(key) == true)
                {
                    ArrayList list = (ArrayList)param[key];
                    foreach (Hashtable itemParam in list)
                        s_loginResult.itemList.Add(ParseItem(itemParam));
                }
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                break;
            case (int)CSCommunication.Login.Step.EQUIP:
                key = "equip";
                if (param.ContainsKey(key) == true)
                {
                    ArrayList list = (ArrayList)param[key];
                    foreach (Hashtable equipParam in list)
                        s_loginResult.equipList.Add(ParseEquip(equipParam));
                }
                else
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                break;
            default:
                break;
        }

        // Completion needs both conditions: an EQUIP step with size 3 only appends equips, while
        // an EQUIP step with size 0 delivers everything gathered so far.
        if (step == (int)CSCommunication.Login.Step.EQUIP && size == 0)
        {
            if (onRespond != null)
            {
                // The event gets the current object, and the next line swaps in a new one.
                // Handlers that keep the reference therefore keep a result that later packets will
                // not change.
                onRespond(res, s_loginResult);
                // The swap sits inside the null check, so with no subscriber the old object stays
                // and the next login keeps appending to it.
                s_loginResult = new CSRespondData.LoginResult();
            }
        }

    }

    /// <summary>
    /// Builds one score record: string ch_id, a list of ints, and two counters. Each key is
    /// optional and only logs a warning when absent.
    /// </summary>
    CSRespondData.Score ParseScore(Hashtable ht)
    {
        CSRespondData.Score score = new CSRespondData.Score();
        string key = "ch_id";
        if (ht.ContainsKey(key) == true)
            score.ch_id = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "score";
        if (ht.ContainsKey(key) == true)
        {
            // Every element is turned into text and parsed as an int, so elements may arrive as
            // numbers or numeric strings.
            ArrayList list = (ArrayList)ht[key];
            foreach (object data in list)
                score.score.Add(int.Parse(data.ToString()));
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "times";
        if (ht.ContainsKey(key) == true)
            score.times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "refresh_times";
        if (ht.ContainsKey(key) == true)
            score.refresh_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        return score;
    }

    /// <summary>
    /// Reads the player record key by key in a fixed order. Each key is independent, but int.Parse
    /// and long.Parse throw on a present, malformed value and stop the whole method.
    /// </summary>
    CSRespondData.Player ParsePlayer(Hashtable ht)
    {
        CSRespondData.Player player = new CSRespondData.Player();
        string key = "status";
        if (ht.ContainsKey(key) == true)
            player.status = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "name";
        if (ht.ContainsKey(key) == true)
            player.name = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "vcoin_tal";
        if (ht.ContainsKey(key) == true)
            player.vcoin_tal = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "vip";
        if (ht.ContainsKey(key) == true)
            player.vip = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "lv";
        if (ht.ContainsKey(key) == true)
            player.lv = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "coin";
        if (ht.ContainsKey(key) == true)
        {
            ArrayList list = (ArrayList)ht[key];
            foreach (object data in list)
                player.coin.Add(int.Parse(data.ToString()));
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "exp";
        if (ht.ContainsKey(key) == true)
            player.exp = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "last_use";
        if (ht.ContainsKey(key) == true)
            player.last_use = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "ap";
        if (ht.ContainsKey(key) == true)
            player.ap = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "ap_time";
        // Time-like values here, such as ap_time, tp_time and the gacha and pvp flags, are divided
        // by 1000 with truncation. teaching_flag below is not.
        if (ht.ContainsKey(key) == true)
            player.ap_time = long.Parse(ht[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "ch_progress";
        if (ht.ContainsKey(key) == true)
            player.ch_progress = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "ech_progress";
		if (ht.ContainsKey(key) == true)
			player.ech_progress = ht[key].ToString();
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "eb_progress";
		if (ht.ContainsKey(key) == true)
			player.eb_progress = ht[key].ToString();
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "ch_outer_times";
        if (ht.ContainsKey(key) == true)
        {
            // A leading 0 is placed before the server's values, so server entries start at index
            // 1: [3,5] becomes [0,3,5].
            player.ch_outer_times.Add(0);
            ArrayList list = (ArrayList)ht[key];
            foreach (object data in list)
                player.ch_outer_times.Add(int.Parse(data.ToString()));
        }
        else
        {
            // Without the key, three zeros are added (i = 0, 1, 2), giving indices 0 to 2.
            for (int i = 0; i <= 2; i++)
                player.ch_outer_times.Add(0);
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "ch_special_times";
        if (ht.ContainsKey(key) == true)
        {
            // Same scheme as ch_outer_times: a leading 0, then the server's values from index 1.
            player.ch_special_times.Add(0);
            ArrayList list = (ArrayList)ht[key];
            foreach (object data in list)
                player.ch_special_times.Add(int.Parse(data.ToString()));
        }
        else
        {
            // Without the key, five zeros are added (i = 0 to 4).
            for (int i = 0; i <= 4; i++)
                player.ch_special_times.Add(0);
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "gacha_cosplay_times";
        if (ht.ContainsKey(key) == true)
            player.gacha_cosplay_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "gacha_choice_times";
		if (ht.ContainsKey(key) == true)
			player.gacha_choice_times = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "gacha_normal_times";
        if (ht.ContainsKey(key) == true)
            player.gacha_normal_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "gacha_normal_flag";
        if (ht.ContainsKey(key) == true)
            player.gacha_normal_flag = long.Parse(ht[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "gacha_virtual_times";
        if (ht.ContainsKey(key) == true)
            player.gacha_virtual_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "gacha_virtual_flag";
        if (ht.ContainsKey(key) == true)
            player.gacha_virtual_flag = long.Parse(ht[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "gold_finger_times";
        if (ht.ContainsKey(key) == true)
            player.gold_finger_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "buy_ap_times";
        if (ht.ContainsKey(key) == true)
            player.buy_ap_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "buy_tp_times";
        if (ht.ContainsKey(key) == true)
            player.buy_pt_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "tp";
        if (ht.ContainsKey(key) == true)
            player.tp = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "tp_time";
        if (ht.ContainsKey(key) == true)
            player.tp_time = long.Parse(ht[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "passers_times";
        if (ht.ContainsKey(key) == true)
            player.passers_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pvp_times";
        if (ht.ContainsKey(key) == true)
            player.pvp_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pvp_flag";
        if (ht.ContainsKey(key) == true)
            player.pvp_flag = long.Parse(ht[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pvp_rank";
        if (ht.ContainsKey(key) == true)
            player.pvp_rank = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "pvp_role";
		if (ht.ContainsKey(key) == true)
			player.pvp_role = ht[key].ToString();
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pvp_victory";
        if (ht.ContainsKey(key) == true)
            player.pvp_victory = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pvp_fail";
        if (ht.ContainsKey(key) == true)
            player.pvp_fail = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "buy_pvp_times";
        if (ht.ContainsKey(key) == true)
            player.buy_pvp_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "refresh_pvp_times";
        if (ht.ContainsKey(key) == true)
            player.refresh_pvp_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "teaching_flag";
        // Stored as the full long value, with no division by 1000.
        if (ht.ContainsKey(key) == true)
            player.teaching_flag = long.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "signin_times";
        if (ht.ContainsKey(key) == true)
            player.signin_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "signin_flag";
        if (ht.ContainsKey(key) == true)
            player.signin_flag = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "buy_blood_times";
        if (ht.ContainsKey(key) == true)
            player.buy_blood_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "frist_buy_iapb";
		if (ht.ContainsKey(key) == true)
        {
            // The value may be a single item or an ArrayList, told apart by runtime type name. A
            // single value becomes a one-entry list.
            if (ht[key].GetType().Name == "ArrayList")
            {
                // The foreach casts each element to string, so a non-string element in the list
                // throws.
                foreach (string iapb in ht[key] as ArrayList)
                    player.frist_buy_iapb.Add(iapb);
            }
            else
                player.frist_buy_iapb.Add(ht[key].ToString());
        }
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "vip_times";
		if (ht.ContainsKey(key) == true)
			player.vip_times = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "entertain_times";
		if (ht.ContainsKey(key) == true)
			player.entertain_times = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "entertain_flag";
		if (ht.ContainsKey(key) == true)
			player.entertain_flag = ht[key].ToString();
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "eb_re_times";
		if (ht.ContainsKey(key) == true)
			player.eb_re_times = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "friend_times";
		if (ht.ContainsKey(key) == true)
			player.friend_times = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		return player;
    }

    /// <summary>
    /// Public and static, unlike the other helpers, so it can build a role from any Hashtable of
    /// the same shape without touching s_loginResult.
    /// </summary>
    public static CSRespondData.Role ParseRole(Hashtable ht)
    {
        CSRespondData.Role role = new CSRespondData.Role();
        string key = "auid";
        if (ht.ContainsKey(key) == true)
            role.auid = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "rid";
        if (ht.ContainsKey(key) == true)
            role.rid = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "lv";
        if (ht.ContainsKey(key) == true)
            role.lv = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "exp";
        if (ht.ContainsKey(key) == true)
            role.exp = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "prop";
        if (ht.ContainsKey(key) == true)
        {
            // "prop" must be a Hashtable. Each entry is copied into pt with its key as text and
            // its value parsed as an int, and Add throws if pt already holds that key.
            Hashtable list = (Hashtable)ht[key];
            foreach (DictionaryEntry item in list)
                role.pt.Add(item.Key.ToString(), int.Parse(item.Value.ToString()));
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // skill2 is written to index 1 and skill to index 0. Writing by index needs role.skill to
        // already have at least two slots.
        key = "skill2";
        if (ht.ContainsKey(key) == true)
            role.skill[1] = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "skill";
        if (ht.ContainsKey(key) == true)
            role.skill[0] = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "passive_skill";
        if (ht.ContainsKey(key) == true)
            role.passiveSkill = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "equip_in";
        if (ht.ContainsKey(key) == true)
        {
            ArrayList list = (ArrayList)ht[key];
            // Entries are stored as text in server order; no count is enforced.
            foreach (object str in list)
                role.equip_in.Add(str.ToString());
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "logistics";
        if (ht.ContainsKey(key) == true)
        {
            ArrayList list = (ArrayList)ht[key];
            foreach (object str in list)
                role.logistics.Add(str.ToString());
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "elite_battle_hp";
		if (ht.ContainsKey(key) == true)
			role.elite_battle_hp = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "elite_battle_anger";
		if (ht.ContainsKey(key) == true)
			role.elite_battle_anger = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "pvp_ai_type";
		if (ht.ContainsKey(key) == true)
			role.pvp_ai_type = ht[key].ToString();
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

        return role;
    }

    CSRespondData.Skill ParseSkill(Hashtable ht)
    {
        // Only the id and the list of strengthen values come from the packet.
        CSRespondData.Skill skill = new CSRespondData.Skill();
        string key = "id";
        if (ht.ContainsKey(key) == true)
            skill.id = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "strengthen_prop";
        if (ht.ContainsKey(key) == true)
        {
            ArrayList list = (ArrayList)ht[key];
            foreach (object data in list)
                skill.strengthen_prop.Add(int.Parse(data.ToString()));
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        // The level is always set to 1, whatever the packet holds.
        skill.lv = 1;

        return skill;
    }

    /// <summary>
    /// An item is just an id and an amount; a missing amount leaves the value the new Item started
    /// with.
    /// </summary>
    CSRespondData.Item ParseItem(Hashtable ht)
    {
        CSRespondData.Item item = new CSRespondData.Item();
        string key = "id";
        if (ht.ContainsKey(key) == true)
            item.id = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "amount";
        if (ht.ContainsKey(key) == true)
            item.amount = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        return item;
    }

    /// <summary>
    /// Builds one equip record: id, level and quality, a slot list padded to six, a float property
    /// map, typed buff values and a buff slot list.
    /// </summary>
    CSRespondData.Equip ParseEquip(Hashtable ht)
    {
        CSRespondData.Equip equip = new CSRespondData.Equip();
        string key = "id";
        if (ht.ContainsKey(key) == true)
            equip.id = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "lv";
        if (ht.ContainsKey(key) == true)
            equip.lv = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "quality";
		if (ht.ContainsKey(key) == true)
			equip.quality = int.Parse(ht[key].ToString());
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "slot";
        if (ht.ContainsKey(key) == true)
        {
            ArrayList list = (ArrayList)ht[key];
            foreach (object data in list)
                equip.slot.Add(data.ToString());
            // The slot list is filled up to six entries with empty strings: two server slots give
            // four padding entries. A longer list is kept as is, and nothing is padded when the
            // key is absent.
            while (equip.slot.Count < 6)
                equip.slot.Add(string.Empty);
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "prop";
		if (ht.ContainsKey(key) == true)
		{
			// float.Parse uses the current culture, so the decimal separator it accepts depends on
			// the device settings.
			Hashtable list = (Hashtable)ht[key];
			foreach (DictionaryEntry item in list)
				equip.prop.Add(item.Key.ToString(), float.Parse(item.Value.ToString()));
		}
		else
			Debug.LogWarning("packet key: " + key + " is not exist!");

		key = "buff";
		// A buff value whose text is empty counts as absent. Any other value must be a Hashtable,
		// or the cast below throws.
		if (ht.ContainsKey(key) == true && string.IsNullOrEmpty(ht[key].ToString()) == false)
		{
			Hashtable list = (Hashtable)ht[key];
			foreach (DictionaryEntry item in list)
			{
				int type = -1;
				// The key is the numeric value of an eBuffProperty member. int.TryParse writes 0
				// on failure, so a non-numeric key is handled as type 0 rather than the -1 it
				// started with.
				int.TryParse(item.Key.ToString(), out type);
				switch ((eBuffProperty)type)
				{
				case eBuffProperty.jab:
					// float.TryParse writes the parsed value straight into the buff field, and
					// writes 0 when the text is not a number.
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Jab);
					break;
				case eBuffProperty.hook:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Hook);
					break;
				case eBuffProperty.upper:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Upper);
					break;
				case eBuffProperty.spirit:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Spirit);
					break;
				case eBuffProperty.vigor:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Vigor);
					break;
				case eBuffProperty.defense_jab:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Defense_Jab);
					break;
				case eBuffProperty.defense_hook:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Defense_Hook);
					break;
				case eBuffProperty.defense_upper:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Defense_Upper);
					break;
				case eBuffProperty.speed_jab:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Speed_Jab);
					break;
				case eBuffProperty.speed_hook:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Speed_Hook);
					break;
				case eBuffProperty.speed_upper:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.Speed_Upper);
					break;
				case eBuffProperty.critLV:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.CritLV);
					break;
				case eBuffProperty.bloodReply:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.BloodReply);
					break;
				case eBuffProperty.critDamage:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.CritDamage);
					break;
				case eBuffProperty.bloodAddition:
					float.TryParse(item.Value.ToString(), out equip.buffProperty.BloodAddition);
					break;
				// Buff types with no case here are skipped without a warning.
				default:
					break;
				}
			}
		}
		key = "buff_item";
		// Like "buff", an empty value is treated as absent. Otherwise each entry becomes text in
		// buffSlot, with no padding, unlike slot.
		if (ht.ContainsKey(key) == true && string.IsNullOrEmpty(ht[key].ToString()) == false)
		{
			ArrayList list = (ArrayList)ht[key];
			for (int i = 0; i < list.Count; i++)
			{
				equip.buffSlot.Add(list[i].ToString());
			}
		}
		// Missing buff keys log no warning, unlike every other key read in this method.
		return equip;
    }
}
