/*
 * Shows the player's own ranking summary. A stored role rank of 0 switches to the m_None_Data
 * object and calls ResetRankReward(-1). Any other rank finds the reward bracket whose m_startRank
 * matches the player's and copies its reward items into the shared self-rank data. It then fills
 * the icon, bracket text, total and rank digits, shows itself and calls ResetRankReward(0). The
 * reward panel reads the no-data object's activeSelf to decide whether to show its own reward row.
 */
using UnityEngine;

public class CSInterfaceRankSelfRank : MonoBehaviour {

    [SerializeField]
    UIPanel m_Panel;
    [SerializeField]
    UISprite m_RoleIcon;
    [SerializeField]
    UILabel m_RoleRankValue;
    [SerializeField]
    UISprite[] m_RankNumber;
    [SerializeField]
    UILabel m_RoleRankPercent;
    [SerializeField]
    UILabel m_Total;

    CSRank_PlayerData m_SelfRankData = new CSRank_PlayerData();

    public GameObject m_None_Data;
	void Start ()
    {
       
	}

    public void SetData() 
    {
        if (CSInterfaceRank.s_instance.m_SelfRankData.m_RoleRank == 0) {
            noRank();
            return;
        }
        // Brackets match by string equality of m_startRank, and when several match the last one
        // wins. Because this writes into shared data, the reward row built from m_SelfRankData
        // later sees these items.
        foreach (CSRank_RankInfo data in CSInterfaceRank.s_instance.m_RankRewardArray) {
            if (string.Equals (data.m_startRank, CSInterfaceRank.s_instance.m_SelfRankData.m_startRank)) {
                CSInterfaceRank.s_instance.m_SelfRankData.m_RewardItemID = data.m_RewardItemID;
            }
        }
        // Replaces the field's initial object with the shared instance, so later edits through
        // either name affect the same data.
        m_SelfRankData = CSInterfaceRank.s_instance.m_SelfRankData;
        m_RoleIcon.spriteName = "head_" + m_SelfRankData.m_RoleID;
        // A start rank of "0" clears the bracket text and leaves m_Total unchanged.
        if (string.Equals (m_SelfRankData.m_startRank, "0")) {
            m_RoleRankPercent.text = string.Empty;

        } else {
            string t_percent = CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle (m_SelfRankData.m_startRank,m_SelfRankData.m_endRank);
            m_RoleRankPercent.text = "("+Localization.Get("RankUserRank")+" "+t_percent+")";
            m_Total.text = Localization.Get("RankTotalPlayer")+" "+CSInterfaceRank.s_instance.m_NowRankInfo.m_Total.ToString();
        }
        // The rank digits are drawn only when digit sprites are assigned.
        if (m_RankNumber.Length != 0) {
            CSCommonFunctionScript.SetNumber (m_RankNumber, m_SelfRankData.m_RoleRank, "UI00_NumT2_");
        }


        gameObject.SetActive (true);
        m_None_Data.SetActive (false);
        CSInterfaceRank.s_instance.m_RankDataPanel.ResetRankReward (0);
    }

    public void noRank()
    {
        CSInterfaceRank.s_instance.m_RankDataPanel.ResetRankReward (-1);
        gameObject.SetActive (false);
        m_None_Data.SetActive (true);
    }
}
