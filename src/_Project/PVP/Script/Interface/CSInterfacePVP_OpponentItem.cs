/*
 * Shows one opponent slot on the PVP screen from a CSPVP_PlayerData and forwards a battle click to
 * the CSInterfacePVP assigned in the inspector. SetData re-activates m_Object and fills the
 * avatar, level, name, a background sprite keyed by role ID, the rank digits through SetNumber and
 * the crown or rank icon through SetCrownIcon. Hide deactivates m_Object, so a slot can be reused
 * by calling SetData again. Pressing the icon shows a player-info popup at a fixed offset, and
 * releasing hides it.
 */
using UnityEngine;
/***************************************
 * 名称：場上角色訊息選擇
 * 功能：管理場上角色選擇的顯示
 * 摘要：管理場上角色選擇的顯示
***************************************/
public class CSInterfacePVP_OpponentItem : MonoBehaviour
{
    // Variable
    //--UI
    [SerializeField]
    private CSInterfacePVP m_InterfacePVP = null;      // 角色選擇
    [SerializeField]
    private GameObject m_Object = null;                // 物件
    [SerializeField]
    private UISprite m_RoleIcon = null;                // 角色頭像
    [SerializeField]
    private UILabel m_RoleLv = null;                   // 角色等級
    [SerializeField]
    private UISprite m_RoleBG = null;                  // 角色背景
    [SerializeField]
    private UILabel m_RoleName = null;                 // 角色名稱
    [SerializeField]
    private UISprite[] m_RankNumber = null;            // 角色編號
    [SerializeField]
    private UISprite m_CrownIcon = null;          // 王冠
    [SerializeField]
    private UISprite m_RankIcon = null;           // 排名
    //--private
    private CSPVP_PlayerData m_Data = null;                        // 角色資料



    // Interface
    //--Display
    // 設定資料
    public void SetData(CSPVP_PlayerData Data)
    {
        // Active
        m_Object.gameObject.SetActive(true);

        // 設定變數
        m_Data = Data;

        // 角色頭像
        m_RoleIcon.spriteName = "head_" + m_Data.m_RoleID;

        // 角色等級
        m_RoleLv.text = Localization.Get("LvText") + m_Data.m_RoleLv.ToString();

        // 角色名稱
        m_RoleName.text = m_Data.m_RoleName;

        // 角色背景
        m_RoleBG.spriteName = "bar_" + m_Data.m_RoleID;

        // Rank
        CSCommonFunctionScript.SetNumber(m_RankNumber, m_Data.m_RoleRank, "UI00_NumT2_", false);

        // 設定姓氏背景
        CSCommonFunctionScript.SetCrownIcon(m_CrownIcon, m_RankIcon, m_Data.m_RoleRank);
    }

    // 隱藏
    public void Hide()
    {
        // Active
        m_Object.gameObject.SetActive(false);
    }


    // Event
    //--Click
    // 點擊復仇
    public void ClickBattle()
    {
        // The return value of ClickBattle is not used here, so nothing on this slot changes
        // whatever the outcome.
        m_InterfacePVP.ClickBattle(m_Data);
    }
    //--Press
    // 點擊圖示
    private void IconPress()
    {
        // 顯示選手資訊
        CSMessageRolePVP.s_instance.OnMessageDisplay(m_Data, new Vector3(-100, 100, 0), false);
    }
    //--Release
    // 停止點擊圖示
    private void IconRelease()
    {
        // Hides the popup that IconPress opened for this slot.
        CSMessageRolePVP.s_instance.OnMessageHide();
    }
}
