using System.Collections;

/// <summary>
/// 排行榜資訊
/// </summary>
public class CSRank_RankInfo
{
    /// <summary>
    /// 排行榜UID
    /// </summary>
    public string m_RankUID;

    /// <summary>
    /// 排行榜類型(1.世界,2.好友,3.家園,4.PVP)
    /// </summary>
    public int m_RankType;

    /// <summary>
    /// 排行榜是否結束
    /// </summary>
    public bool m_RankOver;

    /// <summary>
    /// 序號
    /// </summary>
    public int m_Index;

    /// <summary>
    /// 排行榜名稱
    /// </summary>
    public string m_RankName;

    /// <summary>
    /// 排行榜範圍
    /// </summary>
    public string m_RankRange;

    /// <summary>
    /// start rank
    /// </summary>
    public string m_startRank;

    /// <summary>
    /// end rank
    /// </summary>
    public string m_endRank;

    /// <summary>
    /// 總數
    /// </summary>
    public long m_Total;

    /// <summary>
    /// 排行榜開始時間
    /// </summary>
    public long m_StartTime;

    /// <summary>
    /// 排行榜結束時間
    /// </summary>
    public long m_EndTime;

    /// <summary>
    /// 領取Item
    /// </summary>
    public string m_CollectItemID;

    /// <summary>
    /// 領取獎勵的Item
    /// </summary>
    public ArrayList m_RewardItemID;
}
