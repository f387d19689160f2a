/*
 * Fills one leaderboard row from a player's ranking data, or from
 * CSInterfaceRank.s_instance.m_SelfRankData when given null. Most widgets are null-checked, so one
 * script serves row layouts that lack some of them. Ranks up to 3 get a numbered background and a
 * crown. Higher ranks get a shared background and plain rank text. OpenRoleInfo passes the row's
 * m_Index to the rank data panel.
 */
using UnityEngine;

public class CSInterfaceRank_RankItem : MonoBehaviour {

    public int m_Index;
    [SerializeField]
    UISprite m_RoleIcon;
    [SerializeField]
    UILabel m_RoleLv;
    [SerializeField]
    UILabel m_RoleName;
    [SerializeField]
    UISprite m_BG;
    [SerializeField]
    UISprite m_CrownIcon;
    [SerializeField]
    UISprite m_RankIcon;
    [SerializeField]
    UILabel m_RankValue;
    [SerializeField]
    UISprite[] m_RankNumber;
    [SerializeField]
    UILabel m_ItemValue;
    [SerializeField]
    UILabel m_RoleRankValue;
    [SerializeField]
    UILabel m_RoleRankPercent;
    [SerializeField]
    UILabel m_Total;
    public CSRank_PlayerData m_Data;
    public void SetData(CSRank_PlayerData _Data = null) 
    {
        if (_Data == null) {
            m_Data = CSInterfaceRank.s_instance.m_SelfRankData;
        } else {
            m_Data = _Data;
        }
        if (m_RoleIcon != null) {
            m_RoleIcon.spriteName = "head_" + m_Data.m_RoleID;
        }
        if (m_RoleLv != null) {
            m_RoleLv.text = Localization.Get ("LvText")+m_Data.m_RoleLv.ToString ();
        }
        if (m_RoleName != null) {
            m_RoleName.text = m_Data.m_RoleName;
        }
        if (m_ItemValue != null) {
            m_ItemValue.text =Localization.Get("RankHaveItemNumber")+" "+ m_Data.m_ItemValue.ToString ();
        }
        // Bracket text follows the same rule as the self-rank panel: a start rank of "0" leaves it
        // empty.
        if (m_RoleRankPercent != null) {
            if (string.Equals (m_Data.m_startRank, "0")) {
                m_RoleRankPercent.text = string.Empty;
            } else {
                string t_percent =CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle (m_Data.m_startRank ,m_Data.m_endRank);
                m_RoleRankPercent.text = "("+Localization.Get("RankUserRank")+" "+ t_percent +")";
            }
        }
        // Rank 2 sets the background to "bar_1100002" and a crown, with empty rank text. Rank 12
        // sets "bar_1100007", blanks both sprites and shows "12". Any rank up to 3, including 0,
        // takes the crown branch.
        if (m_CrownIcon != null) {
            if (m_Data.m_RoleRank > 3) {
                if (m_BG != null) {
                    m_BG.spriteName = "bar_1100007";
                }
                m_CrownIcon.spriteName = "Null";
                m_RankIcon.spriteName = "Null";
                m_RankValue.text = m_Data.m_RoleRank.ToString ();
            } else {
                if (m_BG != null) {
                    m_BG.spriteName = "bar_110000" + m_Data.m_RoleRank.ToString ();
                }
                CSCommonFunctionScript.SetCrownIcon (m_CrownIcon, m_RankIcon, m_Data.m_RoleRank);
                m_RankValue.text =string.Empty;
            }
        } 
        // Digit sprites are filled whenever the array has entries, whether or not the crown branch
        // ran.
        if (m_RankNumber.Length != 0) {
            CSCommonFunctionScript.SetNumber (m_RankNumber, m_Data.m_RoleRank, "UI00_NumT2_");
        }
        // SetData reactivates only the row's own GameObject, not the icon objects that Hide turns
        // off.
        if (!gameObject.activeSelf) {
            gameObject.SetActive (true);
        }
    }

    public void Hide()
    {
        m_RoleIcon.gameObject.SetActive (false);
        m_RankIcon.gameObject.SetActive (false);
        m_CrownIcon.gameObject.SetActive (false);
        m_RankValue.text = string.Empty;
        m_RoleName.text = string.Empty;
    }
    void IconPress 	( ) {
    }
    void IconRelease ( ) {
    }
    /// <summary>
    /// m_Index is passed unchanged. This script never assigns it, so it holds whatever the creator
    /// of the row set.
    /// </summary>
    public void OpenRoleInfo()
    {
        CSInterfaceRank.s_instance.m_RankDataPanel.ResetRoleInfo (m_Index);
    }
}
