/*
 * Fills one battle-log row from a CSPVP_PlayerData: avatar sprite from the role ID, level, name,
 * the time elapsed since the battle, and either a win badge or a loss badge with the point change.
 * A positive m_Change shows the win badge with that value. Zero or a negative change shows the
 * loss badge with the value negated, so a change of -15 displays "15". The owning log panel is
 * kept so a successful battle click can close it. SetData must run before ClickBattle or ShowTime,
 * since both read m_Data.
 */
using UnityEngine;
/***************************************
 * 名称：場上角色訊息選擇
 * 功能：管理場上角色選擇的顯示
 * 摘要：管理場上角色選擇的顯示
***************************************/
public class CSInterfacePVP_LogItem : MonoBehaviour
{
    // Variable
    //--UI
    [SerializeField]
    private UISprite m_RoleIcon = null;            // 角色頭像
    [SerializeField]
    private UILabel m_RoleLv = null;               // 角色等級
    [SerializeField]
    private UILabel m_RoleTime = null;             // 比賽時間
    [SerializeField]
    private UILabel m_RoleName = null;             // 角色名稱
    [SerializeField]
    private GameObject m_WinIcon = null;           // 勝利標頭
    [SerializeField]
    private GameObject m_LoseIcon = null;          // 喪失標頭
    [SerializeField]
    private UILabel m_WinValue = null;             // 勝利分數
    [SerializeField]
    private UILabel m_LostVlue = null;             // 喪失分數
    //--private
    private CSInterfacePVP_Log m_InterfacePVP_Log = null;  // 記事介面
    private CSPVP_PlayerData m_Data = null;                // 角色資料


    // Interface
    //--Display
    // 設定資料
    public void SetData(CSInterfacePVP_Log InterfacePVP_Log, CSPVP_PlayerData Data)
    {
        // 設定變數
        m_InterfacePVP_Log = InterfacePVP_Log;
        m_Data = Data;

        // 角色頭像
        m_RoleIcon.spriteName = "head_" + m_Data.m_RoleID;

        // 角色等級
        m_RoleLv.text = Localization.Get("LvText") + m_Data.m_RoleLv.ToString();

        // 角色名稱
        m_RoleName.text = m_Data.m_RoleName;

        // 輸贏分數
        if (m_Data.m_Change > 0)
        {
            // 勝利標頭
            m_WinIcon.gameObject.SetActive(true);
            // 喪失標頭
            m_LoseIcon.gameObject.SetActive(false);
            // 勝利分數
            m_WinValue.text = m_Data.m_Change.ToString();
        }
        else
        {
            // 勝利標頭
            m_WinIcon.gameObject.SetActive(false);
            // 喪失標頭
            m_LoseIcon.gameObject.SetActive(true);
            // 喪失分數
            m_LostVlue.text = (-m_Data.m_Change).ToString();
        }

        // 顯示時間
        ShowTime();
    }

    // 顯示時間
    private void ShowTime()
    {
        // 距離現在時間
        long Now = CSDataCenter.s_instance.GetNowTime();
        // m_BattleTime is taken as the same kind of timestamp that GetNowTime returns, so the two
        // can be subtracted.
        long Past = m_Data.m_BattleTime;
        // Elapsed span, e.g. Now 1000 and Past 400 give 600, which TimeLongToShowString turns into
        // the displayed text.
        long Change = Now - Past;
        string TimeText = CSCommonFunctionScript.TimeLongToShowString(Change);

        // 比賽時間
        m_RoleTime.text = TimeText;
    }


    // Event
    //--Click
    // 點擊復仇
    public void ClickBattle()
    {
        // The log panel closes only when CSInterfacePVP accepts the battle request and returns
        // true; otherwise the log stays open.
        if (CSInterfacePVP.s_instance.ClickBattle(m_Data) == true)
        {
            // 關閉記事
            m_InterfacePVP_Log.ClickClose();
        }
    }
    //--Press
    // 點擊圖示
    private void IconPress()
    {
    }
    //--Release
    // 停止點擊圖示
    private void IconRelease()
    {
        // Releasing always hides the player-info popup, although pressing opens nothing from this
        // row.
        CSMessageRolePVP.s_instance.OnMessageHide();
    }
}
