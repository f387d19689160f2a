using System.Collections;

/// <summary>
/// 排行榜顯示資料
/// </summary>
public class CSRank_PlayerData
{
    public int m_Index; //序號

    public string m_UserUID; //角色ID

    public int m_RoleRank; //分數

    public int m_RoleLv; //角色等級

    public int m_HomeLv; //家園等級

    public string m_RoleID; //角色UID

    public string m_RoleName; //角色名稱

    public int m_ItemValue; //道具數量

    public string m_CollectItemID; //領取Item

    /// <summary>
    /// Rank bounds are held as strings, so they must be parsed before comparing or ordering.
    /// </summary>
    public string m_startRank; //start rank

    public string m_endRank; //end rank

    public ArrayList m_RewardItemID; //領取獎勵的Item
}
