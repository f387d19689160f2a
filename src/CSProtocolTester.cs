/*
 * Drives a step-by-step IMGUI test panel for a game's login and client–server protocol. The
 * delegate m_doSomething holds the current step's button-drawing method, and OnGUI calls it on
 * every pass. The HTTP coroutines and socket event handlers swap it to the next step: create
 * account, verify and fetch the server list, pick a server and connect, log in, create a player
 * when asked, then the gameplay buttons. Every request sets m_isWaiting, which greys out the GUI
 * until a handler clears it. Once a login result is stored, a right-hand panel shows player info
 * and five tabs drawn from that result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CSProtocolTester : MonoBehaviour {
    /// <summary>
    /// Account sent with the token in the Login request; set in the Inspector.
    /// </summary>
    [SerializeField]
    string m_account;
    /// <summary>
    /// Player name and first role are sent by CreatePlayer, the step reached when login answers
    /// 1005.
    /// </summary>
    [SerializeField]
    string m_playerName;
    [SerializeField]
    string m_firstRole;

    /// <summary>
    /// Filled only by WaitServerList from the game_list array; SelectServer draws one button per
    /// entry.
    /// </summary>
    List<ServerInfo> m_serverList = new List<ServerInfo>();
    Vector2 m_scrollPosition = Vector2.zero;
    Vector2 m_scrollPosition2 = Vector2.zero;
    /// <summary>
    /// Token from the Verify response, sent with Login; it keeps the value from the last response
    /// that contained one.
    /// </summary>
    string m_token;
    /// <summary>
    /// Null until a login response arrives, and while it is null OnGUI draws only the left column.
    /// DoGameplay and the Show methods read it with no null check, so they rely on the login having
    /// set it.
    /// </summary>
    CSRespondData.LoginResult m_loginResult;

    /// <summary>
    /// True from a request's send until its response or error handler runs; OnGUI maps it to
    /// GUI.enabled so no second request can be issued meanwhile.
    /// </summary>
    bool m_isWaiting;

    /// <summary>
    /// The current step's draw method, invoked on every OnGUI pass, so it must never be null.
    /// </summary>
    System.Action m_doSomething;

    /// <summary>
    /// Tab index 0 to 4 from the selection grid; the switch in OnGUI maps it to a Show method.
    /// </summary>
    int m_selected;

    /// <summary>
    /// One server-list entry; m_port is parsed from the JSON, and the other fields are taken as
    /// strings.
    /// </summary>
    class ServerInfo
    {
        public string m_id;
        public string m_name;
        public string m_ip;
        public int m_port;
    }

    void Awake()
    {
        // The starting step is the account-creation button.
        m_doSomething = RequestCreating;
    }

    void Start()
    {
        // Each send in this class has a matching handler here, and each handler clears
        // m_isWaiting, which is the only thing that re-enables the GUI after a send.
        CSCommunication.onConnected += OnConnected;
        CSCommunication.onError += OnError;
        LoginS2C.onRespond += OnLoginRespond;
        CreatePlayerS2C.onRespond += OnCreatPlayerRespond;
        DockingS2C.onRespond += OnDockingRespond;
        SetupEquipS2C.onRespond += OnSetupEquipRespond;
        TakeOffEquipS2C.onRespond += OnTakeOffEquipRespond;
        LevelUpEquipS2C.onRespond += OnLevelUpEquipRespond;
        AdvancedEquipS2C.onRespond += OnAdvancedEquipRespond;
        PlayChapterS2C.onRespond += OnPlayChapterRespond;
        ReportChapterS2C.onRespond += OnReportChapterRespond;
        BuyRoleS2C.onRespond += OnBuyRoleRespond;
        ConfigurationPtS2C.onRespond += OnConfigurationPtRespond;
        ChangeRoleS2C.onRespond += OnChangeRoleRespond;
        BuySkillS2C.onRespond += OnBuySkillRespond;
        EquipSkillS2C.onRespond += OnEquipSkillRespond;
        UnloadSkillS2C.onRespond += OnUnloadSkillRespond;
        RestartChapterS2C.onRespond += OnRestartChapterRespond;
        StraightAheadChapterS2C.onRespond += OnStraightAheadChapterRespond;
        MakeEquipS2C.onRespond += OnMakeEquipRespond;
        StartGachaS2C.onRespond += OnStartGachaRespond;
        
        // Test-command replies. AddCoin sends three requests, so the first of those replies to
        // arrive already re-enables the GUI.
        testS2C.onPlayerAddExpRespond += OnTestPlayerAddExpRespond;
        testS2C.onRoleAddExpRespond += OnTestRoleAddExpRespond;
        testS2C.onItemBagFillRespond += OnTestItemBagFillRespond;
        testS2C.onEquipBagFillRespond += OnTestEquipBagFillRespond;
        testS2C.onAddCoinRespond += OnTestAddCoinRespond;
    }

    void OnGUI()
    {
        // Disables every control drawn below, the tabs included, while a request is in flight.
        GUI.enabled = !m_isWaiting;

        // The left column, 160 px wide, holds the current step's controls.
        GUILayout.BeginArea(new Rect(0, 0, 160, Screen.height));
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.MinWidth(160), GUILayout.MinHeight(Screen.height));

        // Unity calls OnGUI several times per frame for layout and repaint, but GUILayout.Button
        // returns true only on the click event, so each click sends a request once.
        m_doSomething();

        GUILayout.EndScrollView();
        GUILayout.EndArea();
        
        if (m_loginResult != null)
        {
            // The right panel starts at x=170, leaving a 10 px gap after the left column: rows
            // 0–30 hold the player line, 30–60 the tab grid, and 60 onward the tab content.
            GUILayout.BeginArea(new Rect(170, 0, Screen.width - 170, 30));
            GUILayout.BeginHorizontal();
            ShowPlayerInfo();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(170, 30, Screen.width - 175, Screen.height - 30));
            // Five tabs in one row; the returned index is stored so the choice survives across
            // passes.
            m_selected = GUILayout.SelectionGrid(m_selected, new string[] { "目前角色", "擁有角色", "擁有裝備", "擁有物品", "擁有技能" }, 5);
            GUILayout.EndArea();

            // The content area is 2000 px wide, and MaxWidth caps the scroll view to the screen
            // width right of x=170.
            GUILayout.BeginArea(new Rect(170, 60, 2000, Screen.height - 60));
            m_scrollPosition2 = GUILayout.BeginScrollView(m_scrollPosition2, GUILayout.MaxWidth(Screen.width - 170), GUILayout.MinHeight(Screen.height-60));
            switch (m_selected)
            {
                case 0:
                    ShowCurrentRole();
                    break;
                case 1:
                    ShowOwnRoles();
                    break;
                case 2:
                    ShowOwnEquips();
                    break;
                case 3:
                    ShowOwnItems();
                    break;
                case 4:
                    ShowOwnSkills();
                    break;
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }

    #region Show结果信息

    /// <summary>
    /// Reads coin by index 0, 1 and 2, so the login result must carry at least three coin entries.
    /// </summary>
    void ShowPlayerInfo()
    {
        GUILayout.Label("玩家名稱:" + m_loginResult.player.name);
        GUILayout.Label("玩家等級:" + m_loginResult.player.lv);
        GUILayout.Label("角色:"+m_loginResult.player.last_use);
        GUILayout.Label("遊戲幣: " + m_loginResult.player.coin[0]);
        GUILayout.Label("虛擬幣: " + m_loginResult.player.coin[1]);
        GUILayout.Label("pvp幣: " + m_loginResult.player.coin[2]);
    }

    void ShowCurrentRole()
    {
        GUILayout.Label("目前角色: " + m_loginResult.role.rid);
        GUILayout.Label("配點數量: " + m_loginResult.role.pt_amount);
        StringBuilder values = new StringBuilder();
        // Shows only the values, each with a leading space, in the dictionary's enumeration order.
        // For example, a pt of {"1":2,"2":0} prints " 2 0".
        foreach (KeyValuePair<string, int> pair in m_loginResult.role.pt)
        {
            values.Append(" " + pair.Value);
        }
        GUILayout.Label("配點:" + values);
        GUILayout.Label("裝備:");
        // Each equipped slot is listed with its index, such as "(0) ", after a tab.
        for (int i = 0, max = m_loginResult.role.equip_in.Count; i < max; ++i)
        {
            GUILayout.Label("\t(" + i + ") " + m_loginResult.role.equip_in[i]);
        }
        GUILayout.Label("技能: " + m_loginResult.role.skill);
    }

    void ShowOwnRoles()
    {
        GUILayout.Label("擁有角色: " + m_loginResult.player.role.Count);

        if (m_loginResult.player.role.Count == 0)
            return;

        // Each entry is shown as its key and level; an entry with value 3 appears as "<key> LV.3".
        foreach (KeyValuePair<string, int> pair in m_loginResult.player.role)
        {
            GUILayout.Label(pair.Key + " LV."+ pair.Value);
        }
    }

    void ShowOwnEquips()
    {
        GUILayout.Label("擁有裝備: " + m_loginResult.equipList.Count);

        if (m_loginResult.equipList.Count == 0)
            return;

        foreach (CSRespondData.Equip equip in m_loginResult.equipList)
        {
            GUILayout.Label(equip.id + " LV."+ equip.lv + " Quality." + equip.quality);
        }
    }

    void ShowOwnItems()
    {
        GUILayout.Label("擁有物品: " + m_loginResult.itemList.Count);

        if (m_loginResult.itemList.Count == 0)
            return;

        foreach (CSRespondData.Item item in m_loginResult.itemList)
        {
            GUILayout.Label(item.id + "(" + item.amount + ")");
        }
    }

    void ShowOwnSkills()
    {
        GUILayout.Label("擁有技能: " + m_loginResult.skillList.Count);

        if (m_loginResult.skillList.Count == 0)
            return;

        foreach (CSRespondData.Skill skill in m_loginResult.skillList)
        {
            GUILayout.Label(skill.id + " LV." + skill.lv);
        }
    }

    #endregion

    #region 发送请求

    /// <summary>
    /// Step 1. On success WaitCreating moves to RequestServerList. On failure the step stays, so
    /// the button can be pressed again.
    /// </summary>
    void RequestCreating()
    {
        if (GUILayout.Button("http(s) - Create"))
        {
			m_isWaiting = true;
            string URL = "http://203.0.113.10:8080/BALoginServer/Login/Create?acc=abcdef&pwd=123456&type=0";
            StartCoroutine(WaitCreating(URL));
            Debug.Log("Request to " + URL);
        }
    }

    /// <summary>
    /// Step 2. WaitServerList fills the server list and token, then moves to SelectServer.
    /// </summary>
    void RequestServerList()
    {
        if (GUILayout.Button("http(s) - Verify"))
        {
            m_isWaiting = true;
            string URL = "http://203.0.113.10:8080/BALoginServer/Login/Verify?acc=abcdef&pwd=123456&type=0";
            StartCoroutine(WaitServerList(URL));
			Debug.Log("Request to " + URL);
        }
    }

    /// <summary>
    /// Step 3 draws one button per server. A completed connect reaches OnConnected, which moves to
    /// LoginServer; a failure only reaches OnError and keeps this step.
    /// </summary>
    void SelectServer()
    {
        foreach(ServerInfo server in m_serverList)
        {
            if(GUILayout.Button(server.m_id + " " + server.m_name + " (" + server.m_ip + ":" + server.m_port + ")"))
            {
                m_isWaiting = true;
                CSCommunication.Connect(server.m_ip, server.m_port);
            }
        }
    }

    /// <summary>
    /// Step 4. The reply handled by OnLoginRespond chooses between DoGameplay and CreatePlayer.
    /// </summary>
    void LoginServer()
    {
        if (GUILayout.Button("Login"))
        {
            m_isWaiting = true;
            LoginC2S.Send(m_token, m_account);
        }
    }

    /// <summary>
    /// Reached when login answers 1005. On success OnCreatPlayerRespond returns to LoginServer, so
    /// the login is sent again.
    /// </summary>
    void CreatePlayer()
    {
        if (GUILayout.Button("CreatePlayer"))
        {
            m_isWaiting = true;
            CreatePlayerC2S.Send(m_playerName, m_firstRole);
        }
    }

    /// <summary>
    /// The final step. Each button sends fixed test arguments, except Docking, which takes the
    /// stored session key, and StraightAheadChapter, which takes CSGlobalScript.s_SendPacketRate().
    /// </summary>
    void DoGameplay()
    {
        if(GUILayout.Button("Docking"))
        {
            m_isWaiting = true;
            // Uses the login result's session key, which OnDockingRespond replaces on success, so
            // a later Docking sends the newer key.
            DockingC2S.Send(m_loginResult.sessionKey);
        }
        if (GUILayout.Button("SetupEquip"))
        {
            m_isWaiting = true;
            SetupEquipC2S.Send("0104001", 3, "1100001");
        }
        if (GUILayout.Button("TakeOffEquip"))
        {
            m_isWaiting = true;
            TakeOffEquipC2S.Send(3,0);
        }
        if (GUILayout.Button("LevelUpEquip"))
        {
            m_isWaiting = true;
            LevelUpEquipC2S.Send("0102006");
        }
        if (GUILayout.Button("AdvancedEquip"))
        {
            m_isWaiting = true;
            AdvancedEquipC2S.Send("0102006");
        }
        if (GUILayout.Button("PlayChapter"))
        {
            m_isWaiting = true;
            PlayChapterC2S.Send("1001010");
        }
        if (GUILayout.Button("ReportChapter"))
        {
            m_isWaiting = true;
            // Built as untyped ArrayLists of boxed ints, three values in the first and four in the
            // second.
            ArrayList plr = new ArrayList();
            plr.Add(100);
            plr.Add(100);
            plr.Add(100);
            ArrayList smList = new ArrayList();
            smList.Add(1);
            smList.Add(1);
            smList.Add(1);
            smList.Add(1);
            bool isBuff = false;
            ReportChapterC2S.Send(plr,smList,isBuff);
        }
        if (GUILayout.Button("ConfigurationPt"))
        {
            m_isWaiting = true;
            // Six keys, "1" to "6", each given 1; Add would throw if a key were repeated.
            Dictionary<string, int> ability = new Dictionary<string, int>();
            ability.Add("1", 1);
            ability.Add("2", 1);
            ability.Add("3", 1);
            ability.Add("4", 1);
            ability.Add("5", 1);
            ability.Add("6", 1);
            ConfigurationPtC2S.Send(ability);
        }
        if (GUILayout.Button("BuyRole"))
        {
            m_isWaiting = true;
            BuyRoleC2S.Send("1100002");
        }
        if (GUILayout.Button("ChangeRole"))
        {
            m_isWaiting = true;
            ChangeRoleC2S.Send("1100002");
        }
        if (GUILayout.Button("BuySkill"))
        {
            m_isWaiting = true;
            BuySkillC2S.Send("0301001");
        }
        if (GUILayout.Button("EquipSkill"))
        {
            m_isWaiting = true;
            EquipSkillC2S.Send("0301001", 0);
        }
        if (GUILayout.Button("UnloadSkill"))
        {
            m_isWaiting = true;
            UnloadSkillC2S.Send(1);
        }
        if(GUILayout.Button("RestartChapter") )
        {
            m_isWaiting = true;
            RestartChapterC2S.Send("1001010");
        }
        if ( GUILayout.Button("StraightAheadChapter") )
        {
            m_isWaiting = true;
            ArrayList SendPacketRate = CSGlobalScript.s_SendPacketRate();

            StraightAheadChapterC2S.Send("1001010",1,1,SendPacketRate);
        }
        if (GUILayout.Button("MakeEquip"))
        {
            m_isWaiting = true;
            MakeEquipC2S.Send("0503001");
        }
        if ( GUILayout.Button("StartGacha") )
        {
            m_isWaiting = true;
            StartGachaC2S.Send( 1 , 1 , 0 );
        }
        if (GUILayout.Button("PlayerAddExp"))
        {
            m_isWaiting = true;
            testC2S.Send_player_add_exp(100);
        }
        if (GUILayout.Button("RoleAddExp"))
        {
            m_isWaiting = true;
            testC2S.Send_role_add_exp(100);
        }
        if (GUILayout.Button("ItemBagFill"))
        {
            m_isWaiting = true;
            testC2S.Send_item_bag_fill();
        }
        if (GUILayout.Button("EquipBagFill"))
        {
            m_isWaiting = true;
            testC2S.Send_equip_bag_fill();
        }
        if (GUILayout.Button("AddCoin"))
        {
            m_isWaiting = true;
            testC2S.Send_add_coin(0,100);
            testC2S.Send_add_coin(1, 100);
            testC2S.Send_add_coin(2, 100);
        }
    }
    #endregion

    #region 网络解析

    /// <summary>
    /// m_isWaiting is cleared right after the request finishes and before the error check, so the
    /// button comes back whether or not the request failed.
    /// </summary>
    IEnumerator WaitCreating(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        m_isWaiting = false;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }
		Debug.Log(www.text);
        // Advances only when the request ended without an error.
        m_doSomething = RequestServerList;
    }
	
    IEnumerator WaitServerList(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        m_isWaiting = false;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }

        Debug.Log(www.text);

        // The response must decode to a JSON object. When present, game_list replaces the whole
        // server list, so a second Verify never duplicates entries.
        Hashtable respond = MiniJSON.jsonDecode(www.text) as Hashtable;
        if (respond.ContainsKey("game_list"))
        {
            m_serverList.Clear();
            foreach(Hashtable node in respond["game_list"] as ArrayList)
            {
                ServerInfo server = new ServerInfo();
                server.m_id = node["id"].ToString();
                server.m_name = node["name"].ToString();
                server.m_ip = node["ip"].ToString();
                // Port is parsed from the value's text; a non-numeric port throws, which ends the
                // coroutine before the step advances.
                server.m_port = int.Parse(node["port"].ToString());
                m_serverList.Add(server);
            }
        }

        // Without a token key, the previous m_token stays.
        if (respond.ContainsKey("token"))
        {
            m_token = respond["token"].ToString();
        }

        // Advances even when game_list was absent, leaving the list as it was.
        m_doSomething = SelectServer;
    }

    #endregion

    #region 事件监听

    /// <summary>
    /// Clears the wait set by SelectServer and moves to the login step.
    /// </summary>
    void OnConnected()
    {
        m_isWaiting = false;
        m_doSomething = LoginServer;
    }


    /// <summary>
    /// Only re-enables the GUI; the step is unchanged, so the user can retry from it.
    /// </summary>
    void OnError(CSClientSocket.ErrorCode error, string message)
    {
        m_isWaiting = false;
    }

    void OnLoginRespond(int error, CSRespondData.LoginResult loginResult)
    {
        m_isWaiting = false;
        // Stored before the switch whatever the error, so a non-null result shows the right panel
        // even when login failed.
        m_loginResult = loginResult;

        // Codes other than 0 and 1005 keep the current step, LoginServer.
        switch (error)
        {
            case 0:
                {
                    m_doSomething = DoGameplay;
                    break;
                }
            case 1005:
                {
                    m_doSomething = CreatePlayer;
                    break;
                }
        }
    }

    void OnCreatPlayerRespond(int error)
    {
        m_isWaiting = false;
        // Nonzero codes leave CreatePlayer in place for another try.
        switch (error)
        {
            case 0:
                m_doSomething = LoginServer;
                break;
        }
    }

    void OnDockingRespond(int error, string sessionKey)
    {
        m_isWaiting = false;
        // The key is replaced only on success.
        if (error == 0)
            m_loginResult.sessionKey = sessionKey;

    }

    /// <summary>
    /// This handler and the ones below ignore their payload and only end the wait.
    /// </summary>
    void OnSetupEquipRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnTakeOffEquipRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnLevelUpEquipRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnAdvancedEquipRespond(int error, int coin, Dictionary<string, float> prop)
    {
        m_isWaiting = false;
    }

    void OnPlayChapterRespond(int error, bool isPass)
    {
        m_isWaiting = false;
    }

    void OnReportChapterRespond(int error, CSRespondData.ReportChapterResult result)
    {
        m_isWaiting = false;
    }

    void OnBuyRoleRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnConfigurationPtRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnChangeRoleRespond(int error, CSRespondData.Role role)
    {
        m_isWaiting = false;
    }

    void OnBuySkillRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnEquipSkillRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnUnloadSkillRespond(int error)
    {
        m_isWaiting = false;
    }

    void OnRestartChapterRespond(int error, CSRespondData.RestartChapter result)
    {
        m_isWaiting = false;
    }

    void OnStraightAheadChapterRespond(int error, CSRespondData.StraightAheadChapterResult result)
    {
        m_isWaiting = false;
    }

    void OnMakeEquipRespond(int error, string eid)
    {
        m_isWaiting = false;
    }

    void OnStartGachaRespond(int error, CSRespondData.StartGachaResult result)
    {
        m_isWaiting = false;
    }

    void OnTestPlayerAddExpRespond(int lv,int exp,int ap,long ap_time)
    {
        m_isWaiting = false;
    }

    void OnTestRoleAddExpRespond(int lv,int exp)
    {
        m_isWaiting = false;
    }

    void OnTestItemBagFillRespond(List<CSRespondData.Item> itemList)
    {
        m_isWaiting = false;
    }

    void OnTestEquipBagFillRespond(List<CSRespondData.Equip> equipList)
    {
        m_isWaiting = false;
    }

    void OnTestAddCoinRespond(List<int> coin)
    {
        m_isWaiting = false;
    }

    #endregion
}
