/*
 * Runs the dialogue with a lobby NPC. SetData opens the panel and stores the NPC record. It also
 * sets shared CSGameManager state for a possible fight: the chapter, the enemy-body callback and
 * the NPC info. From whether the NPC is dead or has won, it picks the buttons, a random message
 * and the enemy's face and animator state. A living NPC offers run away or battle; ClickBattle
 * loads the fighting UI. For a defeated NPC, ClickOK reports to the server, and ReportPassersOK,
 * subscribed only while enabled, applies the returned AP and battle count.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSInterfaceNPC : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UILabel m_NpcName;
    [SerializeField]
    private UILabel m_Talk;
    [SerializeField]
    private GameObject m_BtnRunAway;
    [SerializeField]
    private GameObject m_BtnBattle;
    [SerializeField]
    private GameObject m_BtnOK;
    [SerializeField]
    private UITexture m_Role;
    [SerializeField]
    private CSInterfaceLobby m_InterfaceLobby;

    private CSDataCenter.CSNpcData m_NpcData;
    private void OnEnable()
    {
        // Because the handler is only attached while enabled, a response that arrives while this
        // panel is inactive is not handled here.
        ReportPassersS2C.onRespond += ReportPassersOK;
    }

    private void OnDisable()
    {
        ReportPassersS2C.onRespond -= ReportPassersOK;
    }



    public void SetData(CSDataCenter.CSNpcData NpcData)
    {
        gameObject.SetActive(true);
        m_Role.gameObject.SetActive(false);
        CSUIsManager.s_PanelEffect(m_Panel, true);
        m_NpcData = NpcData;
        m_NpcName.text = m_NpcData.m_RoleName;

        // The chapter lookup reads the role from CSDataCenter's current NPC data rather than from
        // the NpcData argument.
        CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoByNpcId(CSDataCenter.s_instance.m_NpcData.m_Role, CSDatabase.CSChapterType.NPC);

        // When the enemy body is reported created, CreateBodyFinish shows the role texture 0.2
        // seconds later; the texture was hidden above so it does not appear before then.
        CSGameManager.s_CreateEnemyBodyCB = CreateBodyFinish;
        CSGameManager.s_FightingNpcInfo = m_NpcData.m_NpcInfo;

        CSDatabase.MessageInfo Info;
        // A dead NPC offers only OK with a losing message. A living NPC offers run away or battle,
        // with a win message if it has won and an ordinary one otherwise.
        if (!m_NpcData.m_IsDead)
        {
            m_BtnRunAway.gameObject.SetActive(true);
            m_BtnBattle.gameObject.SetActive(true);
            m_BtnOK.gameObject.SetActive(false);

            if (!m_NpcData.m_IsWin)
            {
                Info = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.NPC);
                CSCharManager.instance.GetFaceManager(ROLE_TYPE.ENEMY).ChangeState(0);
            }
            else
            {
                Info = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.NPC_Win);
                CSCharManager.instance.GetFaceManager(ROLE_TYPE.ENEMY).ChangeState(5);
            }
            CSCharManager.instance.ChangePlayerAnimatorController(1, ROLE_TYPE.ENEMY);
        }
        else
        {
            m_BtnRunAway.gameObject.SetActive(false);
            m_BtnBattle.gameObject.SetActive(false);
            m_BtnOK.gameObject.SetActive(true);

            Info = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.NPC_Lose);
            CSCharManager.instance.ChangePlayerAnimatorController(0, ROLE_TYPE.ENEMY);
            CSCharManager.instance.GetFaceManager(ROLE_TYPE.ENEMY).ChangeState(9);
        }

        m_Talk.text = Info.m_content;
    }

    private void CreateBodyFinish()
    {
        Invoke("ShowRole", 0.2f);
    }

    private void ShowRole()
    {
        m_Role.gameObject.SetActive(true);
    }

    public void ClickRunAway()
    {
        m_BtnRunAway.gameObject.SetActive(false);
        m_BtnBattle.gameObject.SetActive(false);
        m_BtnOK.gameObject.SetActive(true);

        CSDatabase.MessageInfo Info = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.NPC_RunAway);
        m_Talk.text = Info.m_content;

        CSCharManager.instance.ChangePlayerAnimatorController( 1, ROLE_TYPE.ENEMY);
        CSCharManager.instance.GetFaceManager(ROLE_TYPE.ENEMY).ChangeState(5);
    }


    /// <summary>
    /// For a living NPC, OK only closes the panel and makes no server call; only a defeated NPC is
    /// reported.
    /// </summary>
    public void ClickOK()
    {
        if (!m_NpcData.m_IsDead)
        {
            gameObject.SetActive(false);
            m_InterfaceLobby.HideNPC();
            return;
        }


        // The wait indicator stays up until ReportPassersOK hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable data = null;

        // Without a connection, a locally built table is passed to Send: result "0", 2 AP and the
        // current battle count. When connected, data stays null.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {

            data = new Hashtable();

            data.Add("res", "0");
            data.Add("ap", 2);
            data.Add("passers_times",  CSDataCenter.s_instance.m_BattleNpcTimes);
            
        }
        ReportPassersC2S.Send(CSDatabase.instance.GetChapterInfoByNpcId(CSDataCenter.s_instance.m_NpcData.m_Role, CSDatabase.CSChapterType.NPC).m_ID.ToString(), data);

    }

    //	當成功通知Server 
    private void ReportPassersOK(int Error, CSRespondData.ReportPassers Data)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        gameObject.SetActive(false);
        // On a nonzero error, the text under "ReportPassers_" plus the code is shown for 3
        // seconds, and no AP or count is applied.
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReportPassers_" + Error), 3);
            return;
        }

        m_InterfaceLobby.HideNPC();
        CSCharManager.instance.ChangePlayerAnimatorController(1, ROLE_TYPE.ENEMY);

        // The returned AP is added to the current total, while the battle count is replaced by the
        // server's value.
        CSDataCenter.m_PKHallRoad.AP += Data.ap;
        CSDataCenter.s_instance.m_BattleNpcTimes = Data.passers_times;

        string Text=Localization.Get("GetAP");
        Text=Text.Replace("##",CSMessage.s_Color+ Data.ap+"[-]");
        CSMessageClick.s_instance.OnMessageDisplay(Text, null, true, int.MaxValue);
    }

    public void ClickBattle()
    {
        if (CSDataCenter.s_instance.m_NpcData != null)
        {
            // The chapter ID is split into a section, its last decimal digit, and a base. For
            // example, 1234 gives section 4 and base 1230, and the base is used to look up the
            // chapter data.
            int Section = CSDataCenter.s_instance.m_NpcData.m_ChapterID % 10;
            CSDatabase.ChapterData ChapterData = CSDatabase.instance.GetChapterData(CSDataCenter.s_instance.m_NpcData.m_ChapterID - Section);
            if (ChapterData != null)
            {
                CSDatabase.ChapterInfo FirstData = CSDatabase.instance.GetChapterFirstInfo(ChapterData.m_Type, ChapterData.m_Chapter, Section);
                // The floor textures of that section's first chapter are copied onto the chapter
                // set in SetData, so the fight uses them.
                if (FirstData != null && CSGameManager.s_ChapterData != null)
                {
                    CSGameManager.s_ChapterData.m_FloorTextureIn = FirstData.m_FloorTextureIn;
                    CSGameManager.s_ChapterData.m_FloorTextureOut = FirstData.m_FloorTextureOut;
                }
            }
        }
        CSInterfaceMapGeneral.SetArrow(int.MaxValue);
        CSInterfaceBattleLoading.s_instance.SetVisible(true);
        CSUIsManager.s_LoadMainUI("InterfaceFighting", "InterfaceLobby");
    }
}
