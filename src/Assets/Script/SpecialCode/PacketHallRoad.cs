/*
 * Holds the player's gym profile, copied from a login reply's player, and keeps a local clock that
 * runs on from the last server time. Setting ServerTime resets the seconds counted since then.
 * GetNowTime adds them to the server time. Each UpdateTime call advances that count by Unity's
 * unscaled frame time, then tops up AP and training points through Recover against their caps.
 */
using System.Collections.Generic;

// 玩家(拳館)資料: filled from the login reply's player, kept by CSDataCenter.m_PKHallRoad
public class PacketHallRoad
{
    public string Name;
    public int LV;
    public int Exp;
    public int AP;
    public long APLastAddTime;                  // 上次回復體力的時間(秒)
    public int PT_Amount;
    public long PT_Time;                        // 上次回復訓練點的時間(秒)
    public int Coin_General;
    public int Coin_Virtual;
    public int Coin_PVP;
    public int Coin_Elite;
    public int ChapterLevel_General;
    public int ChapterLevel_EliteBattle;
    public List<int> ChapterLevel_Status = new List<int>();
    public string Last_Use;
    public Dictionary<string, int> m_ownRoles = new Dictionary<string, int>();

    long m_ServerTime;
    double m_PassTime;                          // 收到伺服器時間後經過的秒數

    public PacketHallRoad(CSRespondData.Player player)
    {
        Name = player.name;
        LV = player.lv;
        Exp = player.exp;
        AP = player.ap;
        APLastAddTime = player.ap_time;
        Coin_General = player.coin[0];
        Coin_Virtual = player.coin[1];
        Coin_PVP = player.coin[2];
        Coin_Elite = player.coin[3];
        // TryParse writes 0 when ch_progress is not a number.
        int.TryParse(player.ch_progress, out ChapterLevel_General);
        int stages;                                 // the elite stages won, kept as CSGameManager keeps a report's
        // A non-numeric eb_progress leaves ChapterLevel_EliteBattle at 0; otherwise, with a first
        // elite chapter id of 2001 and 3 stages won, it becomes 2004.
        if (int.TryParse(player.eb_progress, out stages))
        {
            ChapterLevel_EliteBattle = CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID + stages;
        }
        Last_Use = player.last_use;
    }

    public long ServerTime
    {
        get { return m_ServerTime; }
        set
        {
            m_ServerTime = value;
            // The new server time already includes the time passed, so the count starts again from
            // zero.
            m_PassTime = 0;
        }
    }

    // 技能強化等級不可超過拳館等級
    public int SkillLvMax
    {
        get { return LV; }
    }

    public long GetNowTime()
    {
        // The cast drops fractional seconds.
        return m_ServerTime + (long)m_PassTime;
    }

    public void UpdateTime()
    {
        m_PassTime += UnityEngine.Time.unscaledDeltaTime;
        long now = GetNowTime();

        int maxAP = CSDatabase.instance.GetMaxAP(LV);
        Recover(ref AP, ref APLastAddTime, maxAP, CSDataCenter.s_RecoveryAPTime, now);

        int maxPT = CSGlobalScript.s_MaxBaseTrainPoint;
        // When VIP data is present, its training-point cap replaces the base cap.
        if (CSDataCenter.s_instance.m_VIP != null)
        {
            maxPT = CSDataCenter.s_instance.m_VIP.m_TrainingPointMax;
        }
        Recover(ref PT_Amount, ref PT_Time, maxPT, CSDataCenter.s_RecoveryPointTime, now);
    }

    // 每經過一個週期回復一點，滿了就從現在重新計時
    static void Recover(ref int amount, ref long lastAddTime, int max, int period, long now)
    {
        // Resetting the timer while full keeps time spent at the cap from counting toward the next
        // point.
        if (amount >= max)
        {
            lastAddTime = now;
            return;
        }

        // With period 300, lastAddTime 1000, now 1750, amount 3 and max 10, two points are added
        // and lastAddTime becomes 1600; the leftover 150 seconds count toward the next point.
        while (amount < max && now - lastAddTime >= period)
        {
            amount++;
            lastAddTime += period;
        }
    }
}
