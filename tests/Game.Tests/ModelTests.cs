using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ModelTests
{
    // Logging in there on the offline world of network_info (id 2): LoadData, then the pseudo reply of
    // CSInterfaceLogin.SendLogin through LoginS2C into CSDataCenter.SetDataWithLoginResult.
    static void LogIn()
    {
        CSNetworkManager.s_instance.SetNetwork(2);
        CSInterfaceLogin.s_instance.LoginGmaeServer();
        for (int i = 0; i < 60 && CSDataCenter.m_PKHallRoad == null; i++)
        {
            Engine.Frames(1);
        }
    }

    [Fact]
    public void OfflineLoginFillsThePlayerAndTheBoxer()
    {
        Engine.Reset();
        OfflineGame.ToLoginScreen();
        CSDataCenter data = CSDataCenter.s_instance;   // the offline reply is built from these
        data.m_HallRoadLv = 7;
        data.m_Coin_General = 1200;
        data.m_Coin_Virtual = 34;
        data.m_Coin_PVP = 56;
        data.m_Coin_Elite = 78;
        data.m_RoleGloves = "0103007";

        LogIn();

        PacketHallRoad player = CSDataCenter.m_PKHallRoad;
        Assert.Equal(7, player.LV);
        Assert.Equal(new[] { 1200, 34, 56, 78 }, new[] { player.Coin_General, player.Coin_Virtual, player.Coin_PVP, player.Coin_Elite });
        PacketRoleInfo boxer = CSDataCenter.m_PKRoleInfo;
        Assert.Equal("1100001", boxer.RoleID);
        Assert.Equal(90, boxer.LV);
        Assert.Equal("0101006", boxer.EquipIn[(int)CSDatabase.EquipOrder.Hair]);
        Assert.Equal("0103007", boxer.EquipIn[(int)CSDatabase.EquipOrder.Gloves]);
        Assert.True(CSDatabase.instance.GetInventoryInfoById("0103007").m_currentOwn);
    }

    // The offline reply starts at 59 AP, last refilled 350 s before the server time; a point comes every 360 s up to the level's max.
    [Fact]
    public void ApRefillsOnePointPerPeriodUpToTheLevelsMax()
    {
        Engine.Reset();
        OfflineGame.ToLoginScreen();
        CSSceneManager.s_instance.m_ShowTutorial = false;   // no new-player tutorial resetting the level after login
        LogIn();
        PacketHallRoad player = CSDataCenter.m_PKHallRoad;
        long lastAdd = player.APLastAddTime;
        Assert.Equal(59, player.AP);

        Engine.Frames(5, 1f);
        Assert.Equal(59, player.AP);

        Engine.Frames(6, 1f);
        Assert.Equal(60, player.AP);
        Assert.Equal(lastAdd + CSDataCenter.s_RecoveryAPTime, player.APLastAddTime);

        Engine.Frames(1, 100000f);
        Assert.Equal(CSDatabase.instance.GetMaxAP(player.LV), player.AP);
    }

    // Tutorial n is bit n - 1 of the teaching flag; offline it is kept in PlayerPrefs and sent back in the next login.
    [Fact]
    public void FinishedTutorialIsSavedAsItsBitAndReadBackAtTheNextLogin()
    {
        Engine.Reset();
        OfflineGame.ToLoginScreen();
        CSSceneManager.s_instance.m_ShowTutorial = true;
        LogIn();
        Assert.False(CSTutorialManager.Instance.CheckIsFinish(10));

        CSTutorialManager.Instance.TutorialEndOther(TutorialType.EquipGloves);
        Assert.Equal(512L, CSDataCenter.s_instance.GetTutorial());

        string device = Application.persistentDataPath;   // the game started again on the same device
        Engine.Reset();
        Application.persistentDataPath = device;
        OfflineGame.ToLoginScreen();
        CSSceneManager.s_instance.m_ShowTutorial = true;
        LogIn();

        Assert.True(CSTutorialManager.Instance.CheckIsFinish(10));
        Assert.False(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.EquipShoes));
    }
}
