/*
 * Fills one leaderboard row from a CSPVP_PlayerData. Ranks above 3 get a shared background, crown
 * and rank sprites set to "Null", and the rank shown as text. Any rank of 3 or less gets a
 * background built from the rank number and icons from SetCrownIcon, with the rank text left
 * blank. Hide blanks the texts and deactivates the icons; the rank panel uses it for the player's
 * own row when no PVP role exists.
 */
using UnityEngine;
/***************************************
 * 名称：場上角色訊息選擇
 * 功能：管理場上角色選擇的顯示
 * 摘要：管理場上角色選擇的顯示
***************************************/
public class CSInterfacePVP_RankItem : MonoBehaviour
{
    // Variable
    //--UI
    [SerializeField]
    private UISprite m_RoleIcon = null;                // 角色頭像
    [SerializeField]
    private UILabel m_RoleLv = null;                   // 角色等級
    [SerializeField]
    private UILabel m_RoleName = null;                 // 角色名稱
    [SerializeField]
    private UISprite m_BG = null;                       // 背景
    [SerializeField]
    private UISprite m_CrownIcon = null;           // 王冠
    [SerializeField]
    private UISprite m_RankIcon = null;            // 排名
    [SerializeField]
    private UILabel m_RankValue = null;                   // 排名值

    //--private
    private CSPVP_PlayerData m_Data = null;                        // 角色資料


    // Interface
    //--Display
    // 設定資料
    public void SetData(CSPVP_PlayerData Data)
    {
        // 設定變數
        m_Data = Data;

        // 角色頭像
        m_RoleIcon.spriteName = "head_" + m_Data.m_RoleID;

        // 角色等級
        m_RoleLv.text = Localization.Get("LvText") + m_Data.m_RoleLv.ToString();

        // 角色名稱
        m_RoleName.text = m_Data.m_RoleName;

        // 排名
        if (m_Data.m_RoleRank > 3)
        {
            // 背景
            if (m_BG != null)
            {
                // Every rank from 4 up uses this one background.
                m_BG.spriteName = "bar_1100007";
            }

            // 設定姓氏背景
            m_CrownIcon.spriteName = "Null";

            // 設定姓氏背景
            m_RankIcon.spriteName = "Null";

            // 排名
            m_RankValue.text = m_Data.m_RoleRank.ToString();

        }
        else
        {
            // 背景
            if (m_BG != null)
            {
                // The rank is appended to the prefix, so rank 2 gives "bar_1100002".
                m_BG.spriteName = "bar_110000" + m_Data.m_RoleRank.ToString();
            }

            // 設定姓氏背景
            CSCommonFunctionScript.SetCrownIcon(m_CrownIcon, m_RankIcon, m_Data.m_RoleRank);

            // 隱藏
            m_RankValue.text = string.Empty;
        }
    }

    // 隱藏
    public void Hide()
    {
        // Deactivates the icons; SetData never re-activates them.
        m_RoleIcon.gameObject.SetActive(false);
        m_RankIcon.gameObject.SetActive(false);
        m_CrownIcon.gameObject.SetActive(false);
        m_RankValue.text = string.Empty;
        m_RoleName.text = string.Empty;
        m_RoleLv.text = string.Empty;
    }


    // Event
    //--Press
    // 點擊圖示
    private void IconPress()
    {
    }
    //--Release
    // 停止點擊圖示
    private void IconRelease()
    {

    }
}
