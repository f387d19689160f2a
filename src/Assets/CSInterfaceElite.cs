using System.Collections;
using UnityEngine;

// The elite championship screen (prefab InterfaceElite, opened from the lobby): asks the rival of each stage, shows the
// rival of the next stage and starts the fight against it. Offline the rivals drawn are kept, and the next stage's rival
// with the HP and rage her last fight left, until the stage is won.
public class CSInterfaceElite : MonoBehaviour
{
    [SerializeField]
    private UILabel m_RivalName;
    [SerializeField]
    private UILabel m_RivalLv;

    private CSDatabase.ChapterInfo m_Chapter;

    private void OnEnable()
    {
        GetEliteBattleListS2C.onRespond += OnEliteBattleListRespond;
        GetEliteBattleRivalS2C.onRespond += OnEliteBattleRivalRespond;
    }

    private void OnDisable()
    {
        GetEliteBattleListS2C.onRespond -= OnEliteBattleListRespond;
        GetEliteBattleRivalS2C.onRespond -= OnEliteBattleRivalRespond;
    }

    private void Start()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable pseudo = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ArrayList list = new ArrayList();
            foreach (CSDatabase.ChapterInfo info in CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.EliteBattle))
            {
                list.Add(string.IsNullOrEmpty(info.m_EliteRoleID) ? CSDatabase.instance.GetRandomRole().m_id : info.m_EliteRoleID);
            }
            pseudo = new Hashtable();
            pseudo.Add("res", "0");
            pseudo.Add("list", list);
        }

        GetEliteBattleListC2S.Send(pseudo);
    }

    // The rival role of each stage, in stage order; then the rival of the next stage is asked.
    private void OnEliteBattleListRespond(int error, ArrayList list)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetEliteBattleList_" + error), 3f);
            return;
        }

        // ChapterLevel_EliteBattle is the first stage's id plus the stages won, 0 before any.
        int progress = CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle;
        if (progress != 0)
        {
            progress -= CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID;
        }

        m_Chapter = null;
        foreach (CSDatabase.ChapterInfo info in CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.EliteBattle))
        {
            if (info.m_AttachID <= list.Count)
            {
                info.m_EliteRoleID = list[info.m_AttachID - 1].ToString();
            }
            if (info.m_AttachID == progress + 1)
            {
                m_Chapter = info;
            }
        }

        // Every stage is won.
        if (m_Chapter == null)
        {
            return;
        }

        Hashtable pseudo = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            if (m_Chapter.m_EliteNpcInfo != null)
            {
                ShowRival();
                return;
            }
            pseudo = new Hashtable();
            pseudo.Add("res", "0");
            pseudo.Add("rival", CSElite_NPC.NewOpponent(m_Chapter.m_EliteRoleID));
        }
        CSMessageWaitServer.s_instance.SetVisible(true);

        GetEliteBattleRivalC2S.Send(progress, pseudo);
    }

    private void OnEliteBattleRivalRespond(int error, CSRespondData.EliteData data)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetEliteBattleRival_" + error), 3f);
            return;
        }

        m_Chapter.m_ElitePlayerInfo = CSElite_NPC.ParseOpponentData(data.rival);
        m_Chapter.m_EliteNpcInfo = CSElite_NPC.ParseNpcData(m_Chapter.m_ElitePlayerInfo);
        ShowRival();
    }

    private void ShowRival()
    {
        m_RivalName.text = m_Chapter.m_ElitePlayerInfo.m_RoleName;
        m_RivalLv.text = Localization.Get("LvText") + ":" + m_Chapter.m_ElitePlayerInfo.m_PlayerLv;
    }

    public void ClickBattle()
    {
        if (m_Chapter == null)      // every stage is won: no fight
        {
            return;
        }
        CSGameManager.s_ChapterData = m_Chapter;
        CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
        CSGameManager.s_FightingNpcInfo = m_Chapter.m_EliteNpcInfo;
    }

    private void LoadBodyOK()
    {
        CSUIsManager.s_LoadMainUI("InterfaceFighting", "InterfaceElite");
    }

    public void ClickClose()
    {
        CSUIsManager.s_LoadFrontUI();
    }
}
