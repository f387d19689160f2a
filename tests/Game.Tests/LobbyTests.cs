using System.IO;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The user's path from the program's start to the lobby: the login screen's buttons, the nickname panel of a new
// player, the loading of the player's data (InterfaceLoadingPlayer), then InterfaceLobby; offline, and online against
// the game-server stand-in (in-process on a free port).
[Collection("Engine")]
public class LobbyTests
{
    const int OnlineWorld = 1;
    const int OfflineWorld = 2;

    [Fact]
    public void NewPlayerLogsInOfflinePicksANicknameAndReachesTheLobby()
    {
        Engine.Reset();
        OfflineGame.ToLoginScreen();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);

        FastLogin();
        Engine.Until(() => View("NickNamePanel").activeInHierarchy);
        Engine.Frames(1);
        View("NickNamePanel/InputNickname").GetComponent<UIInput>().value = "Rosa";
        View("NickNamePanel/BtnOK").SendMessage("OnClick");
        Engine.Until(() => CSInterfaceLobby.s_instance != null);

        Assert.Equal("InterfaceLobby", CSUIsManager.s_MainPanel.name);
        Assert.True(CSDataCenter.s_instance.LoginComplete);
        Assert.Equal("Rosa", CSDataCenter.m_PKHallRoad.Name);
        Assert.Equal("1100001", CSDataCenter.m_PKRoleInfo.RoleID);
    }

    // Online: an account registered on the login screen has no player on the server yet, so the nickname panel asks
    // for one (CreatePlayerC2S); the login after it answers with that player, and the loading asks the server for each
    // part of the player's data (GetGachaInfo, wish pool, ...). The login's account reaches the telemetry on the root.
    [Fact]
    public void NewAccountRegisteredOnlinePicksANicknameAndReachesTheLobby()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        try
        {
            OfflineGame.ToLoginScreen();
            CSNetwork world = CSDatabase.instance.GetNetworkInfoDataByID(OnlineWorld).Copy();
            world.m_IP = "127.0.0.1:" + port;
            CSNetworkManager.s_instance.SetNetwork(world);

            OfflineGame.Register("rosa" + port);
            Engine.Until(() => View("NickNamePanel").activeInHierarchy);
            Engine.Frames(1);
            View("NickNamePanel/InputNickname").GetComponent<UIInput>().value = "Rosa";
            View("NickNamePanel/BtnOK").SendMessage("OnClick");
            Engine.Until(() => CSInterfaceLobby.s_instance != null);

            Assert.Equal("InterfaceLobby", CSUIsManager.s_MainPanel.name);
            Assert.True(CSDataCenter.s_instance.LoginComplete);
            Assert.Equal(port, CSNetworkManager.port);
            Assert.Equal("rosa" + port, CSDataManager.s_instance.GetCurrentAccount());
            Assert.Equal("Rosa", CSDataCenter.m_PKHallRoad.Name);
            Assert.Equal("1100001", CSDataCenter.m_PKRoleInfo.RoleID);
            Assert.Same(CSSceneManager.s_instance.gameObject, CSTalkingData.s_instance.gameObject);
            Assert.Equal(3, CSDataCenter.s_instance.GachaEventID.Count);
        }
        finally
        {
            server.Stop();
        }
    }

    // The title's button, then the first panel's fast login.
    static void FastLogin()
    {
        View("BtnLogin").SendMessage("OnClick");
        View("LoginPanel/First/BtnFastLogin").SendMessage("OnClick");
    }

    static GameObject View(string path)
    {
        return CSInterfaceLogin.s_instance.transform.Find(path).gameObject;
    }
}
