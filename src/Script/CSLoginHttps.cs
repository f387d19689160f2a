/*
 * Runs the account step of login over HTTP. A query URL carrying account, password, login type and
 * version is fetched with WWW in a coroutine, and the JSON reply is decoded with MiniJSON. Any
 * server list and token in the reply are saved, and the "res" code decides what follows. A
 * successful Create re-enters OnConditions with the sentinel "DoubleDoubleCheck", so account
 * creation is followed by a Verify. The outcome reaches the caller through m_LoadingCallBack, held
 * between request and reply; without a connection, a reply table is built locally and fed through
 * the same handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSLoginHttps : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it is null for callers that run before this component starts.
    /// </summary>
    public static CSLoginHttps s_instance;
    System.Action<bool> m_LoadingCallBack;

    void Start()
    {
        s_instance = this;
    }

    /// <summary>
    /// Takes a ready-made URL and always verifies. It stores the URL so RefreshToken can request it
    /// again later. It records the credentials on the login interface because the Verify branch of
    /// OnHttpsReceive reads them back.
    /// </summary>
    public void OnConditions(string queryUrl, string account, string password, int loginType, System.Action<bool> LoadingCallBack = null)
    {
        url = queryUrl;
        CSUIsManager.s_ShowLoading(true);

        m_LoadingCallBack = LoadingCallBack;
        CSInterfaceLogin.s_instance.m_AcccountRecord = account;
        CSInterfaceLogin.s_instance.m_PasswordRecord = password;
        this.StartCoroutine(WaitGetServerList(url:queryUrl, sendMessageType:"Verify", loginType:loginType));
    }

    /// <summary>
    /// Validation runs only when _double is not the sentinel, which means account creation. All
    /// three fields must be non-empty and at least six characters long, and the password must equal
    /// _double. For example, "abc123" with confirmation "abc123" passes, while a five-character
    /// password gives Warn_NeedSixWord. With the sentinel, these checks are skipped and a Verify is
    /// sent.
    /// </summary>
    public void OnConditions(string _textAccount, string _textPassword, int _loginType, string _double="DoubleDoubleCheck", System.Action<bool> LoadingCallBack = null)
    {
        m_LoadingCallBack = LoadingCallBack;
        if(_double != "DoubleDoubleCheck")
        {
            if(string.IsNullOrEmpty(_textAccount) == true
              || string.IsNullOrEmpty(_textPassword) == true
              || string.IsNullOrEmpty(_double) == true
              )
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3.0f);
                return;
            }

            if(_textAccount.Length < 6 || _textPassword.Length < 6
                || _double.Length < 6)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_NeedSixWord"), 3.0f);
                return;
            }
        }
        if(_textPassword.Equals(_double)==false && _double != "DoubleDoubleCheck")
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_PasswordDifferent"), 3.0f);
            return;
        }

        // Each failing res code in OnHttpsReceive hides this wait indicator again.
        CSMessageWaitServer.s_instance.SetVisible(true);
        CSInterfaceLogin.s_instance.m_AcccountRecord = _textAccount;
        CSInterfaceLogin.s_instance.m_PasswordRecord = _textPassword;

        if(_double!= null && _double=="DoubleDoubleCheck")
        {
            SendMessageCheck("Verify", _loginType);
        }
        else
        {
            SendMessageCheck("Create", _loginType);
        }
    }

    /// <summary>
    /// Requests url again and reports 0 once a token is stored, or -1 on a network error or a reply
    /// without a token.
    /// </summary>
    public void RefreshToken(System.Action<int> callback)
    {
        StartCoroutine(GetToken(callback));
    }

    /// <summary>
    /// Shared by both request paths; GetToken reads whichever value was stored last, by the first
    /// OnConditions or by SendMessageCheck.
    /// </summary>
    private string url;
    System.Collections.IEnumerator GetToken(System.Action<int> callback)
    {
        WWW www = new WWW(url);
        yield return www;

        if(string.IsNullOrEmpty(www.error)==false)
        {
            Debug.Log(www.error);
            if(callback != null)
            {
                callback(-1);
            }
            yield break;
        }

        Hashtable ht = MiniJSON.jsonDecode(www.text) as Hashtable;
        if (ht.ContainsKey("token"))
        {
            CSInterfaceLogin.s_instance.m_TokenRecord = ht[ "token"].ToString();

            if (callback != null)
            {
                callback(0);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(-1);
            }
            yield break;
        }
    }

    string GetURL(string sendMessageType, int loginType)
    {        
        string url = "http://";
        url += CSNetworkManager.s_NowNetwork.m_IP;
        url += "/BALoginServer/Login/";
        url += sendMessageType;  // Create, Verify (CASE SENSITIVE)
        url += "?acc=";
        url += CSInterfaceLogin.s_instance.m_AcccountRecord;
        url += "&pwd=";
        url += CSInterfaceLogin.s_instance.m_PasswordRecord;
        url += "&type=";
        url += loginType;
        url += "&ver=";
        url += CSSceneManager.s_instance.m_Version;

        return url;
    }

    void SendMessageCheck(string sendMessageType, int loginType)
    {
        if (CSNetworkManager.s_NowNetwork == null)
        {
            return;
        }
        // With no connection, the reply is assembled locally: res 0 for Create, and for Verify
        // also a game_list of two server entries and a token. The rest of the flow then runs
        // unchanged.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            Hashtable ht = new Hashtable();
            switch (sendMessageType)
            {
                case "Create":
                    ht.Add("res", 0);
                    break;
                case "Verify":
                    ArrayList list = new ArrayList();
                    
                    Hashtable t1 = new Hashtable();
                    t1.Add("id", 1);
                    t1.Add("ip", "192.168.1.101");
                    t1.Add("name", "orge");
                    t1.Add("port", "9003");
                    t1.Add("psize", "0");
                    t1.Add("status", "0");
                    list.Add(t1);

                    Hashtable t2 = new Hashtable();
                    t2.Add("id", 2);
                    t2.Add("ip", "192.168.1.101");
                    t2.Add("name", "batman");
                    t2.Add("port", "9013");
                    t2.Add("psize", "0");
                    t2.Add("status", "0");
                    list.Add(t2);

                    ht.Add("game_list", list);
                    ht.Add("token", "a6a24cd1-fd9d-49f2-9e69-8c780415ef26");
                    
                    ht.Add("res", 0);
                    break;
            }
            HandleServerList(ht);
            OnHttpsReceive(ht, sendMessageType, loginType);
            return;
        }
        url = GetURL(sendMessageType, loginType);

        Debug.Log("================================================");
        // Logged with the password part replaced by "***".
        Debug.Log(url.Replace("&pwd=" + CSInterfaceLogin.s_instance.m_PasswordRecord, "&pwd=***"));
        Debug.Log("================================================");

        StartCoroutine(WaitGetServerList(url, sendMessageType, loginType));


    }

    /// <summary>
    /// On a transport error, the event logs only the account length, the user sees
    /// Warn_UnableToConnect and the callback gets false. On success, HandleServerList runs before
    /// OnHttpsReceive, so the server list and token are saved before the result is acted on.
    /// </summary>
    IEnumerator WaitGetServerList(string url, string sendMessageType, int loginType)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) == false)
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("登入錯誤", CSInterfaceLogin.s_instance.m_AcccountRecord.Length.ToString(), www.error);
            }
            Debug.Log("WaitGetServerList " + www.error);
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_UnableToConnect"), 3.0f);
            m_LoadingCallBack(false);
        }
        else
        {
            Hashtable ht = MiniJSON.jsonDecode(www.text) as Hashtable;
            HandleServerList(ht);
            OnHttpsReceive(ht, sendMessageType, loginType);
        }
    }

    void OnHttpsReceive(Hashtable ht, string sendMessageType, int loginType)
    {
        // Any non-zero code is logged as an event with its localized "Http_" text before being
        // handled.
        string res = ht["res"].ToString();
        if(res != "0" && CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnEvent("登入錯誤", "https", Localization.Get("Http_" + res));
        }
        switch (res)
        {
            case "0": 
                if (sendMessageType == "Create")
                {
                    // A fresh account is flagged as a new player. The same credentials and
                    // callback then go back through OnConditions with the sentinel, which turns
                    // into a Verify request.
                    CSInterfaceLogin.s_instance.SetNewPlayer();
                    OnConditions(
                        CSInterfaceLogin.s_instance.m_AcccountRecord
                        , CSInterfaceLogin.s_instance.m_PasswordRecord
                        , loginType
                        , "DoubleDoubleCheck"
                        , m_LoadingCallBack
                        );
                }
                else if (sendMessageType == "Verify")  // Verify
                {
                    // The callback gets true only when CheckAccountOK passes; otherwise this
                    // branch reports nothing.
                    if (CSInterfaceLogin.s_instance.CheckAccountOK
                        (
                        CSInterfaceLogin.s_instance.m_AcccountRecord
                        , CSInterfaceLogin.s_instance.m_PasswordRecord
                        , CSInterfaceLogin.s_instance.m_TypeRecord
                        ))
                    {
                        m_LoadingCallBack(true);
                    }
                }
                break;
            case "1003": //account already been used.
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Http_1003"), 3.0f);
                CSMessageWaitServer.s_instance.SetVisible(false);
                break;
            case "1005": //login in error, no game ID.           
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Http_1005"), 3.0f);
                CSMessageWaitServer.s_instance.SetVisible(false);
                break;
            case "1008":  // 第三方平台註冊失敗
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Http_1008"), 3.0f);
                CSMessageWaitServer.s_instance.SetVisible(false);

                break;
            case "1027":
                // Offers a choice: the first action opens the download URL and the second quits
                // the application.
                CSMessageAskLoading.s_instance.OnMessageDisplay(Localization.Get("Http_1027"), ClickDownloadApk, () =>
                {
                    Application.Quit();
                }, 140);


                CSMessageWaitServer.s_instance.SetVisible(false);

                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("Unknown Error: " + res, 3.0f);

                CSMessageWaitServer.s_instance.SetVisible(false);
                break;
        }
    }

    /// <summary>
    /// Opens nothing when no download URL is configured.
    /// </summary>
    void ClickDownloadApk()
    {
        if (!string.IsNullOrEmpty(CSSceneManager.s_instance.m_DownloadApkURL))
        {
            Application.OpenURL(CSSceneManager.s_instance.m_DownloadApkURL);
        }
    }

    /// <summary>
    /// Each game_list entry becomes a CSServerList handed to SaveServerList. Absent keys leave a
    /// field at its default, and port, psize and status go through TryParse, which leaves 0 for
    /// text that is not a number. A reply without game_list changes nothing.
    /// </summary>
    void HandleServerList(Hashtable ht)
    {
        if(ht.ContainsKey("game_list") == false)
        {
            return;
        }
        ArrayList gameList = ht["game_list"] as ArrayList;
        foreach(object g in gameList)
        {
            Hashtable game = g as Hashtable;
            CSServerList server = new CSServerList();
            if(game.ContainsKey("id"))
            {
                server.m_ID = game["id"].ToString();
            }
            if (game.ContainsKey("ip"))
            {
                server.m_IP = game["ip"].ToString();
            }
            if (game.ContainsKey("name"))
            {
                server.m_Name = game["name"].ToString();
            }
            if (game.ContainsKey("port"))
            {
                int.TryParse(game["port"].ToString(), out server.m_Port);
            }
            if (game.ContainsKey("psize"))
            {
                int.TryParse(game["psize"].ToString(), out server.m_Psize);
            }
            if (game.ContainsKey("status"))
            {
                int.TryParse(game["status"].ToString(), out server.m_Status);
            }
            CSDataCenter.s_instance.SaveServerList(server);
        }
        // The token is stored on this path only when game_list is present.
        CSInterfaceLogin.s_instance.m_TokenRecord = ht["token"].ToString();
    }

}
