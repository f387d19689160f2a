/*
 * Lists every owned role as a selectable row and registers the chosen one as the PVP contestant.
 * Start builds one row per entry from GetAllRoleData, 145 units apart, and hands each row this
 * panel so that its click calls ClickItem. ClickItem remembers the role and sends the
 * registration. SetRoleResult, subscribed in OnEnable, either shows a localized error or stores
 * the returned rank, passes the new role to CSInterfacePVP and refreshes every row's selection.
 * Closing hides the tip popups, fades the panel, destroys it and asks CSInterfacePVP to recheck
 * its prompt.
 */
using UnityEngine;
using System.Collections;
/***************************************
 * 名称：角色選擇介面
 * 功能：管理角色選擇介面
 * 摘要：管理角色選擇介面
***************************************/
public class CSInterfacePVP_SettingRole : MonoBehaviour
{
    // Variable
    //--UI
    [SerializeField]
    private UIPanel m_Panel = null;             // Panel
    [SerializeField]
    private GameObject m_ItemPrefab = null;     // 選擇角色
    [SerializeField]
    private UIScrollView m_ItemScrollView = null;  // 可以上下拉動的視窗

    /// <summary>
    /// Row objects; the count sets the next row's vertical position.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();        // 角色物件陣列
    /// <summary>
    /// Row scripts, kept so that a successful registration can refresh every row.
    /// </summary>
    private ArrayList m_ScriptArray = new ArrayList();      // 角色Script陣列
    /// <summary>
    /// Set in ClickItem and read in SetRoleResult, so each response is applied to the most recently
    /// clicked role.
    /// </summary>
    private PacketRoleInfo m_SelectRoleData = null;         // 選擇角色



    // Function
    //--Unity
    // 開始
    void Start()
    {
        // 顯示角色資料
        Show();
    }

    //--Event
    private void OnEnable()
    {
        // Removed again in OnDisable, so only an active panel handles registration responses.
        RegisterPvPContestantS2C.onRespond += SetRoleResult;
    }

    private void OnDisable()
    {
        RegisterPvPContestantS2C.onRespond -= SetRoleResult;
    }

    // 顯示
    public void Show()
    {
        // 生成角色列表
        foreach (var Data in CSDataCenter.s_instance.GetAllRoleData())
        {
            // 產生
            GameObject ItemObj = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            ItemObj.transform.parent = m_ItemScrollView.transform;
            ItemObj.transform.localScale = Vector3.one;
            // The first row sits at 0, the second at -145 and the third at -290.
            ItemObj.transform.localPosition = new Vector3(0, -145 * m_ItemArray.Count, 0);
            m_ItemArray.Add(ItemObj);

            // 設定
            CSInterfacePVP_SettingRoleItem Script = ItemObj.gameObject.GetComponentInChildren<CSInterfacePVP_SettingRoleItem>();
            // Each entry's Value is the role data passed to the row.
            Script.SetData(this, Data.Value);
            m_ScriptArray.Add(Script);
        }

        // 教學
        CSTutorialManager.Instance.DoTutorial();
    }

    // 點擊關閉按鈕
    public void ClickClose()
    {
        //教學
        CSTutorialManager.Instance.Click();
        // Click is followed by DoTutorial, as in the role AI panel's close.
        CSTutorialManager.Instance.DoTutorial();

        // 關閉tips
        CSMessageEquipInfo.s_instance.OnMessageHide();
        // Every tip popup that could be open over this panel is hidden before the fade.
        CSMessageRolePVP.s_instance.OnMessageHide();
        CSMessageSkillInfo.s_instance.OnMessageHide();
        CSMessageDisplay.s_instance.OnMessageHide();

        // Panel Disappear
        CSUIsManager.s_PanelEffect(m_Panel, false, ClickCloseFinish);
    }
    // 結束淡出視窗
    public void ClickCloseFinish()
    {
        // 刪除視窗
        Destroy(gameObject);

        // 物件設定
        CSUIsManager.s_SetChildList(gameObject, false);

        // 檢查排行榜提示
        CSInterfacePVP.s_instance.SetPromptPVP();
    }
    // 點擊設定角色
    public void ClickItem(PacketRoleInfo Data)
    {
        // 教學
        // 教學
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            // An active tutorial is ended before the registration is sent.
            CSTutorialManager.Instance.TutorialEnd(false);
        }

        // 等待Server回應
        CSMessageWaitServer.s_instance.SetVisible(true);

        // 教學
        CSTutorialManager.Instance.Click();

        // 要設定的角色
        m_SelectRoleData = Data;

        // 送Server
        Hashtable Data1 = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            Data1 = new Hashtable();

            // 成功
            Data1.Add("res", "0");
            // Without a connection, the local response reports success with a rank of 10.
            Data1.Add("rank", 10);
        }
        // Sends the role's ID along with its current AI type.
        RegisterPvPContestantC2S.Send(m_SelectRoleData.RoleID, m_SelectRoleData.PVP_AIType, Data1);
    }
    // 設定角色
    public void SetRoleResult(int Error, int Rank)
    {
        // 等待Server回應結束
        CSMessageWaitServer.s_instance.SetVisible(false);

        // 失敗
        if (Error != 0)
        {
            // 顯示訊息
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RegisterPvPContestant_" + Error.ToString()), 3.0f);
        }
        // 成功
        else
        {
            // 設定自己的PVP排名
            CSDataCenter.s_instance.m_PVP_Rank = Rank;

            // 設定角色
            CSInterfacePVP.s_instance.SetPVP_Role(m_SelectRoleData.RoleID);

            // 設定選擇角色
            foreach (CSInterfacePVP_SettingRoleItem Script in m_ScriptArray)
            {
                // Each row updates its selected state, so the newly registered role is marked.
                Script.UpdateSelect();
            }

            // 教學
            CSTutorialManager.Instance.DoTutorial();
        }
    }
}
