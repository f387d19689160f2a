/*
 * Plain data holders for a friend entry and that friend's equipment, with no behaviour. m_Equip
 * starts as an empty list, while the collections and buff value of CSFriendEquip stay null until
 * something assigns them.
 */
using System.Collections.Generic;

/// <summary>
/// 好友資訊
/// </summary>
public class CSFriendData
{
    public string m_UID;
    public string m_Name;
    public int m_Lv;
    public long m_LoginTime;
    public string m_RoleIcon;
    public GiveState m_GiveState;
    public GetState m_GetState;
    public List<CSFriendEquip> m_Equip = new List<CSFriendEquip>();

    public enum GiveState
    {
        CanGive,
        CanNotGive,
    }

    public enum GetState
    {
        CanNotGat,
        CanGet,
        HasGet
    }
}

/// <summary>
/// 好友裝備
/// </summary>
public class CSFriendEquip
{
    public int m_Lv;
    public int m_Quality;
    public string m_ID;
    public List<string> m_Slot;
    public Dictionary<string, float> m_Prop;
    public List<string> m_BuffSlot;
    public CSPropertyValue m_BuffProp;
}
