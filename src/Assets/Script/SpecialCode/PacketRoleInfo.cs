/*
 * Holds one owned fighter, copied from a reply's role: ids, level, training points in a
 * CSPropertyValue, and fixed-size equipment, logistics and finisher slot arrays. Body appearance
 * ids come from the role table's defaults, not from the reply. The parameterless constructor
 * leaves empty slot arrays of the same sizes.
 */
using System.Collections.Generic;

// 玩家擁有的角色(拳手): filled from a role of the login / change-role / other-roles replies, kept by CSDataCenter
public class PacketRoleInfo
{
    public string UID;
    public string RoleID;
    public int LV;
    public int Exp;
    public CSPropertyValue PT = new CSPropertyValue();      // 訓練配點
    public string[] EquipIn = new string[6];                // 穿著裝備, 以 CSDatabase.EquipOrder 為索引
    public string[] Logistics = new string[5];              // 後勤, 以 CSDatabase.LogisticsType - 1 為索引
    public string[] Nirvana_Use = new string[2];            // 必殺技
    public string PassiveSkill;
    public int EliteHP;
    public int EliteRage;
    public string PVP_AIType;
    public string BodyFaceId;
    public string BodySkinId;
    public string BodyBreastId;

    public PacketRoleInfo()
    {
    }

    public PacketRoleInfo(CSRespondData.Role role)
    {
        UID = role.auid;
        RoleID = role.rid;
        LV = role.lv;
        Exp = role.exp;

        // The reply's integer points become floats, as AddAttribute takes them.
        Dictionary<string, float> points = new Dictionary<string, float>();
        foreach (KeyValuePair<string, int> pair in role.pt)
        {
            points.Add(pair.Key, pair.Value);
        }
        PT.AddAttribute(points);

        // Slots keeps the arrays at 6 and 5 entries whatever length the reply lists have.
        EquipIn = Slots(role.equip_in, EquipIn.Length);
        Logistics = Slots(role.logistics, Logistics.Length);
        // role.skill needs at least two entries, or this throws.
        Nirvana_Use[0] = role.skill[0];
        Nirvana_Use[1] = role.skill[1];
        PassiveSkill = role.passiveSkill;
        EliteHP = role.elite_battle_hp;
        EliteRage = role.elite_battle_anger;
        PVP_AIType = role.pvp_ai_type;

        // 身體外觀用角色表的預設值
        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(RoleID);
        // An unknown RoleID leaves the three body ids null.
        if (roleInfo != null)
        {
            BodyFaceId = roleInfo.m_defaultFace;
            BodySkinId = roleInfo.m_defaultSkin;
            BodyBreastId = roleInfo.m_defaultBreast;
        }
    }

    /// <summary>
    /// The index is not checked; a value outside 0-5 throws.
    /// </summary>
    public void SetEquipIn(int index, string id)
    {
        EquipIn[index] = id;
    }

    public void SetLogistics(int index, string id)
    {
        Logistics[index] = id;
    }

    public string GetUID()
    {
        return UID;
    }

    static string[] Slots(List<string> ids, int count)
    {
        string[] slots = new string[count];
        for (int i = 0; i < count; i++)
        {
            // With 4 ids and a count of 6, slots 4 and 5 get empty strings; ids past the count are
            // dropped.
            slots[i] = i < ids.Count ? ids[i] : string.Empty;
        }
        return slots;
    }
}
