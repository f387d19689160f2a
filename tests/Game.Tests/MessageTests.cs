using UnityEngine;
using Xunit;

// The pop-ups of the message views (InterfaceMessage), each reached as the game reaches it and answered by its buttons.
[Collection("Engine")]
public class MessageTests
{
    // A won fight that takes the player's gym past its level's experience: back in the lobby the level-up panel shows
    // the levels and the action points, and its button closes it.
    [Fact]
    public void LevelUpAfterAWonFightShowsItsPanelUntilItsButton()
    {
        FightTests.StartRound();
        CSDatabase.instance.LoadNetworkInfoData();
        CSNetworkManager.s_instance.SetNetwork(OfflineGame.OfflineWorld);
        CSUIsManager.s_FrontList.Add("InterfaceLobby");
        PacketHallRoad player = CSDataCenter.m_PKHallRoad;
        player.Exp = CSDatabase.instance.GetHallroadExp(player.LV) - 1;
        CSGameManager game = CSGameManager.s_instance;
        game.m_RoleEnemy.m_RoleData.IndexTKO = 2;
        game.m_RoleEnemy.m_RoleData.Blood = 1f;
        CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
        game.m_RolePlayer.gameObject.SendMessage("OnHit", "FX_Hit_01,1,1", SendMessageOptions.DontRequireReceiver);
        Engine.Frames(30);
        Assert.Equal("InterfaceGameOver_WinNormal", CSUIsManager.s_MainPanel.name);

        Engine.Click(CSUIsManager.s_MainPanel.transform, "Box/BtnNext");
        Engine.Frames(30);

        CSMessageLevelUp levelUp = CSMessageLevelUp.s_instance;
        Assert.Equal("InterfaceLobby", CSUIsManager.s_MainPanel.name);
        Assert.True(levelUp.m_Panel.gameObject.activeInHierarchy);
        Assert.Equal("1", levelUp.m_HallRoad_From.text);
        Assert.Equal("2", levelUp.m_HallRoad_To.text);
        Assert.Equal(CSDatabase.instance.GetMaxAP(2).ToString(), levelUp.m_AP_Max_To.text);
        Engine.Click(levelUp, "BtnOK");
        Engine.Frames(30);
        Assert.False(levelUp.m_Panel.gameObject.activeInHierarchy);
    }

    // With the tutorials and locks on, as the shipped settings have them, a player past the first fights' tutorials
    // comes to the lobby: it shows what her level unlocked (the gloves) and its button starts that feature's tutorial.
    [Fact]
    public void LobbyShowsANewlyUnlockedFeatureAndItsButtonStartsItsTutorial()
    {
        OfflineGame.Login(() =>
        {
            CSSceneManager.s_instance.m_ShowTutorial = true;
            CSSceneManager.s_instance.m_LockSystem = true;
            CSDataCenter.s_instance.SaveTutorial(Bit(TutorialType.BattleButton) | Bit(TutorialType.BattleFree1) | Bit(TutorialType.BattleAI));
        });
        Engine.Frames(30);

        CSMessageUnlock unlock = CSMessageUnlock.s_instance;
        Assert.True(unlock.gameObject.activeInHierarchy);
        Assert.Contains(Localization.Get("Gloves"), unlock.transform.Find("Description").GetComponent<UILabel>().text);
        Assert.Equal(Localization.Get("NowGo"), unlock.transform.Find("BtnOK/Label").GetComponent<UILabel>().text);
        Engine.Click(unlock, "BtnOK");
        Engine.Frames(2);

        Assert.False(unlock.gameObject.activeInHierarchy);
        Assert.True(CSTutorialManager.Instance.IsInTutorial());
        Assert.Equal(TutorialType.EquipGloves, CSTutorialManager.Instance.GetNowTutorialType());
    }

    // The server's push of a finished mission shows its name on the mission display.
    [Fact]
    public void MissionPushShowsTheFinishedMission()
    {
        OfflineGame.Login();
        CSSceneManager.s_instance.SetLanguage();                // the language table the logo sets before the download
        Loopback server = OfflineGame.GoOnline();

        server.Reply("NoticeUpdateMissionS2C", OfflineGame.Json("{ \"list\": [ { \"id\": \"1001\", \"status\": 1, \"progress\": 1 } ] }"));

        CSMessageMissionDisplay display = CSMessageMissionDisplay.s_instance;
        Assert.True(display.gameObject.activeInHierarchy);
        Assert.Contains(CSDatabase.instance.GetMissionInfoById("1001").m_name, display.m_Message.text);
        Assert.Equal(CSDatabase.MissionState.Finish, CSDatabase.instance.GetMissionInfoById("1001").m_State);
    }

    // The rate-us panel, switched on by the shipped settings (its addresses from channelVersion), shows in the lobby;
    // each of its buttons (rate, complain, no) closes it for good.
    [Theory]
    [InlineData("BtnMove")]
    [InlineData("BtnTucao")]
    [InlineData("BtnNoWay")]
    public void RateUsAnswersEachOfItsButtons(string button)
    {
        OfflineGame.Login();
        Engine.Frames(30);
        CSMessageEvaluation evaluation = CSMessageEvaluation.s_instance;
        Assert.True(evaluation.gameObject.activeInHierarchy);

        Engine.Click(evaluation, button);

        Assert.False(evaluation.gameObject.activeInHierarchy);
        Assert.Equal("1", PlayerPrefs.GetString("FinishEvaluation"));
    }

    static long Bit(TutorialType type)
    {
        return 1L << ((int)type - 1);
    }
}
