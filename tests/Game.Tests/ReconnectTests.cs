using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game-server session surviving a break: CSNetworkManager reconnects to the same server and docks with its session key.
[Collection("Engine")]
public class ReconnectTests
{
    const int OnlineWorld = 1;

    [Fact]
    public void BrokenConnectionReconnectsAndDocksWithTheSessionKey()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        bool loggedIn = false;
        int docked = -1;
        string replies = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        int beats = 0;
        Action<int, List<CSRespondData.Role>> onRoles = (res, roles) => loggedIn = res == 0;
        Action<int, string> onDocking = (res, key) => docked = res;
        Action onBeat = () => beats++;
        GetOtherRolesS2C.onRespond += onRoles;
        DockingS2C.onRespond += onDocking;
        regularSocketS2C.onRespond += onBeat;
        try
        {
            OfflineGame.ToLoginScreen();
            CSNetwork world = CSDatabase.instance.GetNetworkInfoDataByID(OnlineWorld).Copy();
            world.m_IP = "127.0.0.1:" + port;
            CSNetworkManager.s_instance.SetNetwork(world);
            OfflineGame.Register("docker" + port);
            Engine.CreatePlayer();
            Engine.Until(() => loggedIn);
            Assert.False(string.IsNullOrEmpty(CSDataCenter.s_instance.m_sessionKey));
            CSCommunication communication = CSSceneManager.s_instance.GetComponent<CSCommunication>();

            // no fight yet (fight tests leave theirs): the game reconnects after its 10 s delay instead of waiting for the fight to end
            typeof(CSGameManager).GetProperty("s_GameState").SetValue(null, GAMESTATE.GAME_INIT);

            // the server goes away: the next heartbeat breaks the connection and the game waits to connect again
            server.Stop();
            communication.m_RegularSocketTimer = 0f;
            Engine.Until(() => !CSCommunication.IsConnected());
            Assert.Equal(Localization.Get("Mes_Connect"), CSMessageDisplay.s_instance.m_Message.text);

            // back on the same port: the game reconnects, docks with its key, and the session goes on
            File.WriteAllText(replies, "{ \"DockingC2S\": { \"session_key\": \"session-docked\" }, \"regularSocketC2S\": {} }");
            server = new GameServer(port, replies, Path.Combine(Application.dataPath, "BoxingAngel/Resources"));
            server.Start();
            Engine.Until(() => docked >= 0, 1200);
            Assert.Equal(0, docked);
            Assert.Equal("session-docked", CSDataCenter.s_instance.m_sessionKey);
            Assert.True(CSCommunication.IsConnected());
            Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
            beats = 0;
            communication.m_RegularSocketTimer = 0f;
            Engine.Until(() => beats > 0);
        }
        finally
        {
            GetOtherRolesS2C.onRespond -= onRoles;
            DockingS2C.onRespond -= onDocking;
            regularSocketS2C.onRespond -= onBeat;
            server.Stop();
            File.Delete(replies);
        }
    }
}
