/*
 * Panel where the player picks the AI fight mode and fist type for a PVP role. Show loads the
 * role's name, portrait and face textures, then decodes the role's stored AI type, or the
 * CSDataCenter default when it is empty, into m_FightMode and m_FistType; when decoding yields
 * NONE it falls back to ATTACK and JAB. Each click handler updates one of the two fields and moves
 * the matching highlight under the chosen button. On close, SetFightAIType re-encodes the pair. If
 * the value is unchanged the panel fades out at once; otherwise it stores the new value on the
 * role and sends it, and the response handler subscribed in OnEnable fades the panel out. Some
 * clicks also drive the tutorial.
 */
using UnityEngine;
using System.Collections;
/***************************************
 * 名稱：角色戰鬥模式設定
 * 功能：角色戰鬥模式設定
 * 摘要：角色戰鬥模式設定
 * 日期：2015/2/10
***************************************/
public class CSInterfacePVP_RoleAI : MonoBehaviour
{
    // Variable
    //--UI
    [SerializeField]
    private UIPanel m_Panel = null;                     // Panel
    [SerializeField]
    private CSTexture m_RoleTexture = null;             // 角色
    [SerializeField]
    private CSTexture m_FaceTexture = null;             // 角色
    [SerializeField]
    private Vector2[] m_RoleOffset = null;              // 角色位置
    [SerializeField]
    private UILabel m_RoleName = null;                  // 角色名稱
    [SerializeField]
    private GameObject m_ChooseMode = null;             // 選擇模式
    [SerializeField]
    private GameObject m_ChooseFist = null;             // 選擇拳種
    [SerializeField]
    private GameObject[] m_Mode = null;                 // 模式
    [SerializeField]
    private GameObject[] m_Fist = null;                 // 拳種
    [SerializeField]
    private GameObject m_Rule = null;                   // 規則

    //--private
    private PacketRoleInfo m_Data = null;                         // 角色資料  
    /// <summary>
    /// Current selection; ChooseMode turns it into an index into m_Mode.
    /// </summary>
    private CSDatabase.FIGHTMODE m_FightMode = CSDatabase.FIGHTMODE.NONE;           // 戰鬥模式
    /// <summary>
    /// Current selection; ChooseFist turns it into an index into m_Fist.
    /// </summary>
    private CSDatabase.FISTTYPE m_FistType = CSDatabase.FISTTYPE.NONE;              // 拳種型態



    // Function
    //--Unity
    // 開始
    private void Start()
    {
        // The rule sub-panel starts hidden and only Click_Rule opens it.
        m_Rule.SetActive(false);
    }

    //--Event
    private void OnEnable()
    {
        SetPvPRoleAITypeS2C.onRespond += OnRespond_SetPvPRoleAIType;
    }

    private void OnDisable()
    {
        SetPvPRoleAITypeS2C.onRespond -= OnRespond_SetPvPRoleAIType;
    }

    // 顯示
    public void Show(PacketRoleInfo role)
    {
        // 角色資料
        m_Data = role;

        // 角色名稱
        CSDatabase.RoleInfo RoleData = CSDatabase.instance.GetRoleInfoById(role.RoleID);
        // RoleData is used without a null check, so an unknown role ID throws here.
        m_RoleName.text = RoleData.m_name;

        // 角色
        CSRoleSettingData.CSRoleData Temp = CSRoleSettingData.GetRoleDataByID(role.RoleID);
        // Without setting data for the role, no texture is sized, placed or loaded.
        if (Temp != null)
        {
            // 角色表情
            m_FaceTexture.m_Texture.width = (int)Temp.m_FaceSize.x;
            m_FaceTexture.m_Texture.height = (int)Temp.m_FaceSize.y;
            m_FaceTexture.transform.localPosition = new Vector3(Temp.m_FaceOffset.x, Temp.m_FaceOffset.y, 0);

            // 角色
            int Index = int.Parse(role.RoleID) - 1100001;
            // Role IDs are counted from 1100001, so "1100003" gives Index 2 and uses
            // m_RoleOffset[2]. A non-numeric ID throws FormatException, and an ID outside the
            // array's range throws IndexOutOfRangeException.
            m_RoleTexture.transform.localPosition = new Vector3(m_RoleOffset[Index].x, m_RoleOffset[Index].y, 0);
            m_RoleTexture.m_Texture.width = (int)Temp.m_RoleSize.x;
            m_RoleTexture.m_Texture.height = (int)Temp.m_RoleSize.y;
            m_RoleTexture.SetTexture("Role_Normal", "Texture/Character/" + role.RoleID);

            // 要替換的表情
            m_FaceTexture.SetTexture(Temp.m_FaceDefault, "Texture/Character/Face");
        }

        // 角色Ai預設模式
        int AIMode = CSDataCenter.s_instance.m_AITypeInit_PVP; //初始化傳入預設的戰術設定
        if (!string.IsNullOrEmpty(role.PVP_AIType))
        {
            // If parsing fails, TryParse sets AIMode to 0 and does not keep the default.
            int.TryParse(role.PVP_AIType, out AIMode);
        }
        // 戰鬥模式
        m_FightMode = CSGlobalScript.s_FightAIMode(AIMode);
        if (m_FightMode == CSDatabase.FIGHTMODE.NONE)
        {
            // An AI value that decodes to no mode falls back to attack.
            m_FightMode = CSDatabase.FIGHTMODE.ATTACK;
        }
        // 拳種型態
        m_FistType = CSGlobalScript.s_FightAIFist(AIMode);
        if (m_FistType == CSDatabase.FISTTYPE.NONE)
        {
            // An AI value that decodes to no fist type falls back to jab.
            m_FistType = CSDatabase.FISTTYPE.JAB;
        }

        // 選擇模式
        ChooseMode();
        // 選擇拳種
        ChooseFist();
    }

    //--Mode
    // 點擊防守
    private void Click_Defense()
    {
        m_FightMode = CSDatabase.FIGHTMODE.DEFENSE;
        ChooseMode();
    }
    // 點擊迴避
    private void Click_Dodge()
    {
        m_FightMode = CSDatabase.FIGHTMODE.DODGE;
        ChooseMode();
    }
    // 點擊攻擊
    private void Click_Attack()
    {
        // Unlike defense and dodge, choosing attack also advances the tutorial.
        m_FightMode = CSDatabase.FIGHTMODE.ATTACK;
        ChooseMode();

        // 教學
        CSTutorialManager.Instance.DoTutorial();
        CSTutorialManager.Instance.Click();
    }

    //--Fist
    // 點擊刺拳
    private void Click_Jab()
    {
        // Of the fist choices, only jab advances the tutorial.
        m_FistType = CSDatabase.FISTTYPE.JAB;
        ChooseFist();

        // 教學
        CSTutorialManager.Instance.DoTutorial();
        CSTutorialManager.Instance.Click();
    }
    // 點擊鉤拳
    private void Click_Hook()
    {
        m_FistType = CSDatabase.FISTTYPE.HOOK;
        ChooseFist();
    }
    // 點擊上鉤拳
    private void Click_Upper()
    {
        m_FistType = CSDatabase.FISTTYPE.UPPER;
        ChooseFist();
    }


    //--Close
    // 點擊關閉按鈕
    public void Click_Close()
    {
        // 教學
        CSTutorialManager.Instance.Click();
        // Here Click runs before DoTutorial, the reverse of the order used in the attack and jab
        // handlers.
        CSTutorialManager.Instance.DoTutorial();

        // 設定戰鬥類型
        SetFightAIType();
    }
    // 點擊後關閉
    private void CloseFinish()
    {
        // 刪除視窗
        Destroy(gameObject);

        // 物件設定
        CSUIsManager.s_SetChildList(gameObject, false);

        // 釋放未使用資源
        Resources.UnloadUnusedAssets();
    }

    //--Rule
    // 點擊規則
    public void Click_Rule()
    {
        // 規則
        m_Rule.SetActive(true);
        // The rule panel is registered in the UI child list when it opens and removed again in
        // Click_CloseRule.
        CSUIsManager.s_SetChildList(m_Rule, true);

        // 教學
        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
    }
    // 點擊關閉
    private void Click_CloseRule()
    {
        // 規則
        m_Rule.SetActive(false);
        CSUIsManager.s_SetChildList(m_Rule, false);

        // 教學
        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
    }


    // private
    // 顯示模式
    private void ChooseMode()
    {
        // 取得索引
        int Index = (int)m_FightMode - 1;
        // The highlight index is the enum value minus 1. An enum value of 0 gives -1 and hides the
        // highlight, while a value of 2 selects m_Mode[1].
        if (Index < 0)
        {
            m_ChooseMode.SetActive(false);
            return;
        }
        // 顯示
        m_ChooseMode.SetActive(true);
        // Re-parenting the highlight and zeroing its local position puts it on the chosen button.
        m_ChooseMode.transform.parent = m_Mode[Index].transform;
        m_ChooseMode.transform.localPosition = Vector3.zero;
    }
    // 顯示拳種
    private void ChooseFist()
    {
        // 取得索引
        int Index = (int)m_FistType - 1;
        if (Index < 0)
        {
            m_ChooseFist.SetActive(false);
            return;
        }
        // 顯示
        m_ChooseFist.SetActive(true);
        // Same placement as for the mode highlight, using the fist buttons.
        m_ChooseFist.transform.parent = m_Fist[Index].transform;
        m_ChooseFist.transform.localPosition = Vector3.zero;
    }
    // 設定戰鬥類型
    private void SetFightAIType()
    {
        // 沒有修改
        if (m_Data.PVP_AIType == CSGlobalScript.s_FightAIType(m_FightMode, m_FistType, CSDatabase.AIBehaviorMode.Real).ToString())
        {
            // When the encoded value matches the stored one, no request is sent and the panel
            // closes right away.
            CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
            return;
        }

        // 等待Server回應
        CSMessageWaitServer.s_instance.SetVisible(true);

        // 設定角色模式
        m_Data.PVP_AIType = CSGlobalScript.s_FightAIType(m_FightMode, m_FistType, CSDatabase.AIBehaviorMode.Real).ToString();

        // 送Server
        Hashtable Data = null;
        // The role's stored AI type has already been overwritten before the request is sent.
        // Without a connection, a local response with "res" "0" is supplied.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            Data = new Hashtable();

            // 成功
            Data.Add("res", "0");
        }
        // The reply goes to OnRespond_SetPvPRoleAIType, which closes the panel without checking
        // the result value.
        SetPvPRoleAITypeC2S.Send(m_Data.RoleID, m_Data.PVP_AIType, Data);
    }

    //  結束戰鬥類型設定
    private void OnRespond_SetPvPRoleAIType(int result)
    {
        // 等待Server回應結束
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Panel Disappear
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }
}
