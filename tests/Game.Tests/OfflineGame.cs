using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The offline world after a new player's login, as a user reaches it from the program's start: the download
// screen and the settings it reads, the login screen's fast login in the offline world of network_info, the
// nickname panel, then the lobby. Shared by the test files that start from a logged-in player.
internal static class OfflineGame
{
    internal const int OfflineWorld = 2;
    internal const int OnlineWorld = 1;

    internal static void Login(System.Action settings = null)
    {
        Engine.Reset();
        Random.InitState(1);                                    // the offline world's random goods, mails and rewards
        ToLoginScreen();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
        Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/First/BtnFastLogin");
        Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("NickNamePanel").gameObject.activeInHierarchy);
        Engine.Frames(1);
        if (settings != null)
        {
            settings();                                         // what other settings and the device's saved state give the new account
        }
        CSInterfaceLogin.s_instance.transform.Find("NickNamePanel/InputNickname").GetComponent<UIInput>().value = "Rosa";
        Engine.Click(CSInterfaceLogin.s_instance, "NickNamePanel/BtnOK");
        Engine.Until(() => CSInterfaceLobby.s_instance != null);
        Engine.Frames(30);
    }

    // The program's start up to the login screen's title; the shipped settings show the new-player tutorial first,
    // which is not the path of these tests.
    internal static void ToLoginScreen()
    {
        Program.CreateFirstScene();
        Engine.ChooseLanguage();
        Engine.Until(() => CSInterfaceLogin.s_instance != null);
        Engine.Frames(1);
        CSSceneManager.s_instance.m_ShowTutorial = false;
        Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("BtnLogin").gameObject.activeSelf);
    }

    // The login screen's register panel, by the register button of the panel shown: a new account with that name and
    // password.
    internal static void Register(string account, string shown = "First", string password = "secret01")
    {
        Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
        Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/" + shown + "/BtnRegister");
        Transform panel = CSInterfaceLogin.s_instance.transform.Find("LoginPanel/Register");
        panel.Find("Account").GetComponent<UIInput>().value = account;
        panel.Find("Password").GetComponent<UIInput>().value = password;
        panel.Find("Password_R").GetComponent<UIInput>().value = password;
        Engine.Click(panel, "BtnEnter");
    }

    // The online world after a new account's login on the login screen, against the game-server stand-in
    // (in-process on a free port, which the test stops; the settings' image address, its image/ folder, on that port
    // too), then the lobby.
    internal static GameServer LoginOnline()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        LoginOnline(port, () => CSSceneManager.s_instance.m_LotteryEventImage = "http://127.0.0.1:" + port + "/image/");
        return server;
    }

    // The same against a stand-in the test started on that port; settings runs at the login screen.
    internal static void LoginOnline(int port, System.Action settings = null)
    {
        ToLoginScreen();
        if (settings != null)
        {
            settings();
        }
        World(port);
        Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
        Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/First/BtnFastLogin");
        Engine.CreatePlayer();
        Engine.Until(() => CSInterfaceLobby.s_instance != null);
        Engine.Frames(30);
    }

    // The online world of network_info, at the game-server stand-in on that port.
    internal static void World(int port)
    {
        CSNetwork world = CSDatabase.instance.GetNetworkInfoDataByID(OnlineWorld).Copy();
        world.m_IP = "127.0.0.1:" + port;
        CSNetworkManager.s_instance.SetNetwork(world);
    }

    // The boxing hall, by the lobby's hall button: its menu.
    internal static CSUIBoxingHallMenu Hall()
    {
        Engine.Click(CSInterfaceLobby.s_instance, "HALLROAD/Button");
        Engine.Frames(30);
        return CSUIBoxingHallMenu.instance;
    }

    internal static Loopback GoOnline()
    {
        CSNetworkManager.s_instance.SetNetwork(OnlineWorld);
        return Loopback.Connect();
    }

    internal static Hashtable Json(string json)
    {
        return (Hashtable)MiniJSON.jsonDecode(json);
    }

    internal static Hashtable Error(int res)
    {
        Hashtable reply = new Hashtable();
        reply.Add("res", res);
        return reply;
    }

    // What the player owns of a reward id: a currency, an item or a fragment.
    internal static int Owned(string id)
    {
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(id);
        return fragment != null ? fragment.Amount : CSDatabase.instance.GetItemAmount(id);
    }

    internal static string Message()
    {
        return CSMessageDisplay.s_instance.m_Message.text;
    }
}

// The game server's side of the connection in a test: what the client sends is kept, and the test's replies arrive
// through CSCommunication's receive path, as the server's replies and pushes do.
internal sealed class Loopback : CSClientSocket
{
    internal readonly List<KeyValuePair<string, Hashtable>> m_Sent = new List<KeyValuePair<string, Hashtable>>();

    internal static Loopback Connect()
    {
        CSCommunication communication = CSSceneManager.s_instance.GetComponent<CSCommunication>();
        Loopback socket = new Loopback();
        socket.isConnected = true;
        communication.enabled = false;
        typeof(CSCommunication).GetField("m_clientSocket", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(communication, socket);
        communication.enabled = true;
        return socket;
    }

    public override void SendData(string methodName, string methodParam)
    {
        m_Sent.Add(new KeyValuePair<string, Hashtable>(methodName, (Hashtable)MiniJSON.jsonDecode(methodParam)));
    }

    public override void Update()
    {
    }

    public override void Shutdown()
    {
    }

    internal Hashtable Sent(string methodName)
    {
        return m_Sent.FindLast(p => p.Key == methodName).Value;
    }

    internal void Reply(string methodName, Hashtable param)
    {
        RaiseReceiveData(methodName, param);
    }
}
