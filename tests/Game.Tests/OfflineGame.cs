using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The offline world after its login, as the program reaches it: the first scene, the login screen, the
// offline world of network_info, the built-in tables, the login screen's own offline replies, then the lobby.
// Shared by the test files that start from a logged-in player.
internal static class OfflineGame
{
    internal const int OfflineWorld = 2;
    internal const int OnlineWorld = 1;

    internal static void Login(System.Action settings = null)
    {
        Engine.Reset();
        Random.InitState(1);                                    // the offline world's random goods, mails and rewards
        CSDataCenter.m_PKHallRoad = null;                       // the player another test left
        Program.CreateFirstScene();
        CSSceneManager.s_instance.m_IsSelectLanguage = true;    // the logo waits on the language panel
        Engine.Frames(1);
        if (settings != null)
        {
            settings();                                         // what the settings files give before the login
        }
        CSDataCenter.ResetData();                               // the rest of the game's statics another test left
        CSMessage.s_instance.InitOtherPanel();                  // as the download screen does when the login screen takes over
        CSUIsManager.s_LoadMainUI("InterfaceLogin");
        Engine.Frames(10);
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        CSDatabase.instance.PreInit();
        CSDatabase.instance.LoadData();
        CSInterfaceLogin.s_instance.SendLogin(false);
        // the login screen hands on to InterfaceLoadingPlayer, which loads the player's data and then the lobby
        for (int i = 0; i < 100 && CSInterfaceLobby.s_instance == null; i++)
        {
            Engine.Frames(1);
        }
    }

    // A screen or panel view loaded as the program loads a child screen.
    internal static T Open<T>(string view) where T : Component
    {
        T screen = null;
        CSUIsManager.s_LoadChildUI(view, go => screen = go.GetComponentInChildren<T>(true));
        return screen;
    }

    // The selected world becomes the online one, so the screens send their packets to the server.
    internal static Loopback GoOnline()
    {
        CSNetworkManager.s_instance.SetNetwork(OnlineWorld);
        return Loopback.Connect();
    }

    // A lobby button of the given kind, under a group named after it, as the lobby's view holds its buttons.
    internal static CSLobbyButton LobbyButton(CSLobbyButton.LOBBYBUTTONTYPE type)
    {
        GameObject group = new GameObject(type.ToString());
        group.transform.parent = CSInterfaceLobby.s_instance.transform;
        GameObject go = new GameObject("Button");
        go.SetActive(false);
        CSLobbyButton button = go.AddComponent<CSLobbyButton>();
        button.m_LobbyButtonType = type;
        go.transform.parent = group.transform;
        go.SetActive(true);
        return button;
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
