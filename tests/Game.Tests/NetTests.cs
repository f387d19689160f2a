using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The connection to the game: the login server and the game server (the stand-in, in-process on a free port) reached
// through the login screen, CSLoginHttps, CSNetworkManager, CSCommunication and BAHttpSocket; and the offline world.
[Collection("Engine")]
public class NetTests
{
    const int OnlineWorld = 1;
    const int OfflineWorld = 2;

    [Fact]
    public void NewAccountLogsInThroughTheServerAndTheHeartbeatComesBack()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        bool loggedIn = false;
        int beats = 0;
        Action<int, List<CSRespondData.Role>> onRoles = (res, roles) => loggedIn = res == 0;    // the login's last reply
        Action onBeat = () => beats++;
        GetOtherRolesS2C.onRespond += onRoles;
        regularSocketS2C.onRespond += onBeat;
        try
        {
            OfflineGame.ToLoginScreen();
            UseWorldAt(port);
            string account = "tester" + port;

            // the register panel: create, verify, connect, load the tables, log in
            OfflineGame.Register(account);
            string name = Engine.CreatePlayer();
            Engine.Until(() => loggedIn);

            Assert.Equal(account, CSDataManager.s_instance.GetCurrentAccount());
            Assert.Equal(port, CSNetworkManager.port);
            Assert.False(string.IsNullOrEmpty(CSDataCenter.s_instance.m_sessionKey));
            Assert.Equal(name, CSDataCenter.m_PKHallRoad.Name);
            Assert.Equal("1100001", CSDataCenter.m_PKRoleInfo.RoleID);

            // the heartbeat, due every 40 s once logged in, goes and its reply comes back
            beats = 0;
            CSSceneManager.s_instance.GetComponent<CSCommunication>().m_RegularSocketTimer = 0f;
            Engine.Until(() => beats > 0);
        }
        finally
        {
            GetOtherRolesS2C.onRespond -= onRoles;
            regularSocketS2C.onRespond -= onBeat;
            server.Stop();
        }
    }

    // A login whose boxers the server refuses to list (1002) goes back to the login screen's title with the message:
    // nothing is left waiting for the server or loading, and the login button opens the login panel again.
    [Fact]
    public void RefusedRoleListGoesBackToTheLoginTitle()
    {
        Engine.Reset();
        int port;
        GameServer server = ModeTests.Serve(out port, replies => replies["GetOtherRolesC2S"] = new System.Text.Json.Nodes.JsonObject { ["res"] = 1002 });
        try
        {
            OfflineGame.ToLoginScreen();
            UseWorldAt(port);
            OfflineGame.Register("refused" + port);
            Engine.CreatePlayer();
            Engine.Until(() => CSMessageDisplay.s_instance.m_Message.text == Localization.Get("GetOtherRoles_1002"));

            Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
            Assert.False(CSInterfaceBattleLoading.s_instance.IsVisible());
            Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("BtnLogin").gameObject.activeSelf);
            Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
            Assert.True(CSInterfaceLogin.s_instance.transform.Find("LoginPanel").gameObject.activeSelf);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ReplyIsDispatchedToItsReceiverByName()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        try
        {
            Connect(port);
            bool done = false;

            CSDataCenter.s_instance.GetMailFromServer(() => done = true);
            Engine.Until(() => done);

            Assert.NotNull(CSDataCenter.s_instance.GetMail(1));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ServerErrorCodeReachesTheCallersHandler()
    {
        Engine.Reset();
        string replies = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        File.WriteAllText(replies, "{ \"GetMailC2S\": { \"res\": 1002 } }");
        int port;
        GameServer server = Engine.StartServer(out port, replies);
        try
        {
            Connect(port);
            bool done = false;

            CSDataCenter.s_instance.GetMailFromServer(() => done = true);
            Engine.Until(() => CSMessageDisplay.s_instance.m_Message.text == Localization.Get("GetMail_1002"));

            Assert.False(done);
            Assert.Empty(CSDataCenter.s_instance.GetAllMail());
        }
        finally
        {
            server.Stop();
            File.Delete(replies);
        }
    }

    [Fact]
    public void OfflineWorldAnswersWithoutAServer()
    {
        Engine.Reset();
        FirstScene();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        bool done = false;

        CSDataCenter.s_instance.GetMailFromServer(() => done = true);

        Assert.True(done);
        Assert.Equal(10, CSDataCenter.s_instance.GetAllMail().Count);
        Assert.False(CSCommunication.IsConnected());
    }

    // The program's first scene; the logo waits on the language panel, so the start chain stays put.
    static void FirstScene()
    {
        Program.CreateFirstScene();
        Engine.Frames(1);
        CSDatabase.instance.LoadNetworkInfoData();
    }

    // The shipped online world, pointed at the test's server instead of the port in network_info.
    static void UseWorldAt(int port)
    {
        CSNetwork world = CSDatabase.instance.GetNetworkInfoDataByID(OnlineWorld).Copy();
        world.m_IP = "127.0.0.1:" + port;
        CSNetworkManager.s_instance.SetNetwork(world);
    }

    // Connected to the game server as after the login server's answer (its game world's address).
    static void Connect(int port)
    {
        FirstScene();
        UseWorldAt(port);
        CSNetworkManager.host = "127.0.0.1";
        CSNetworkManager.port = port;
        bool connected = false;
        CSNetworkManager.s_instance.OnConnectBegin(() => connected = true);
        Engine.Until(() => connected);
        CSDatabase.instance.PreInit();
        CSDatabase.instance.LoadData();
    }

    // The game server answers a mission list in pages; only the last (size 0) is handed on, with every page's missions.
    [Fact]
    public void PagedMissionReplyIsParsedFromJson()
    {
        Engine.Reset();
        GetMissionS2C.s_MissionData.Clear();
        List<CSRespondData.MissionData> missions = null;
        int calls = 0;
        System.Action<int, List<CSRespondData.MissionData>> handler = (res, list) =>
        {
            calls++;
            missions = new List<CSRespondData.MissionData>(list);
        };
        GetMissionS2C.onRespond += handler;
        try
        {
            // The reply comes in pages; only the last (size 0) is answered, with every page's missions.
            new GetMissionS2C().Parse((Hashtable)MiniJSON.jsonDecode("{\"res\":0,\"size\":1,\"list\":[{\"id\":\"3001001\",\"status\":1,\"progress\":2}]}"));
            Assert.Equal(0, calls);
            new GetMissionS2C().Parse((Hashtable)MiniJSON.jsonDecode("{\"res\":0,\"size\":0,\"list\":[{\"id\":\"3001002\",\"status\":0,\"progress\":15}],\"whatTime\":\"1700000000\"}"));
        }
        finally
        {
            GetMissionS2C.onRespond -= handler;
        }

        Assert.Equal(1, calls);
        Assert.Equal(new[] { "3001001:1:2", "3001002:0:15" }, missions.Select(m => m.id + ":" + m.status + ":" + m.progress));
    }
}
