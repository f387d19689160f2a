/*
 * Runs the login screen. Start picks a camera, sets the network and plays the title animation, and
 * only the animation's end shows the login button. A chosen account goes to
 * CSLoginHttps.OnConditions, and its callback ShowNews either resets the screen or connects the
 * socket, loads game data (local assets, server files or zip) and calls SendLogin. The replies
 * arrive in OnLoginRespond and then OnGetNonUsingRoleResponse, which are hooked up only while the
 * component is enabled. When the current network's m_Connection is false, SendLogin builds a
 * series of step packets from the local database tables. Every error goes back through
 * BackLoginOnError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceLogin : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the instance that woke most recently is the one other scripts reach.
	/// </summary>
	public static CSInterfaceLogin s_instance;
	/// <summary>
	/// Read by SendLogin when it builds the role packet. Null falls back to role id "1100001".
	/// </summary>
	public static string s_RloeId = null;
	/// <summary>
	/// Read by SendLogin for the player "name" field. Null falls back to "Believe".
	/// </summary>
	public static string s_PlayerName = null;
	/// <summary>
	/// Replaced by CSSDK's login type in onLoginSDKResult before it is used to build the account
	/// and password strings.
	/// </summary>
	private int m_LoginType = 99999;

    [SerializeField] private UILabel m_Version;
    [SerializeField] private GameObject m_Btn_Login;
    [SerializeField] private GameObject m_Camera4_3;
	[SerializeField] private GameObject m_Camera16_9;
    [SerializeField] private CSBoneAnimation m_MainBgAnimation;

    [SerializeField] private UIPanel m_LoginPanel;
    [SerializeField] private CSLoginPanel_Base[] m_LoginPanelList;
    [SerializeField] private GameObject m_Perfab_AccountElement;

    /// <summary>
    /// This class only reads the token and account records. It passes them to every LoginC2S.Send
    /// call.
    /// </summary>
    public string m_TokenRecord;
    public string m_AcccountRecord;
    public string m_PasswordRecord;
    /// <summary>
    /// Set by each Login overload and by LoginSDK before the request goes to CSLoginHttps.
    /// </summary>
    public int m_TypeRecord;
    /// <summary>
    /// ChangeLoginPanel copies the current type here before it overwrites it, so this holds exactly
    /// one step of history.
    /// </summary>
    public CSLoginPanelType lastLoginPanelType
    {
        get;
        private set;
    }
    public CSLoginPanelType loginPanelType
    {
        get;
        private set;
    }

    /// <summary>
    /// Refreshed from CSDataManager.GetAllAccount each time the account panel or the dropdown
    /// opens.
    /// </summary>
    private ArrayList m_AccountContainer;
    /// <summary>
    /// The row objects created when the dropdown expands. The collapse branch destroys them all.
    /// </summary>
    private GameObject[] m_AccountElement;
    /// <summary>
    /// Toggle state for OnAccountContainer: false means the next call expands, true means it
    /// collapses.
    /// </summary>
    private bool m_AccountContainerDisplay = false;
    /// <summary>
    /// Vertical pitch of the dropdown rows. Row i sits at y = -(i+1)*50, so three accounts land at
    /// -50, -100 and -150, and the background grows by 150.
    /// </summary>
    private int m_ElementSpacing = 50;
    private UISprite m_ClickIcon;
    private BoxCollider m_Box;
    private UISprite m_BG;
    /// <summary>
    /// The background height saved before expanding, so collapsing can restore it exactly.
    /// </summary>
    private int m_InitBGHeight;
    /// <summary>
    /// Chooses SendLogin's nickname branch. ShowNicknamePanel and SetNewPlayer set it to true, and
    /// nothing in this class sets it back to false.
    /// </summary>
    private bool m_IsNewPlayer;
    public UILabel FastLoginNameTX;

    [SerializeField] private UIPanel m_NickNamePanel;

    [SerializeField] private GameObject m_Btn_NowNetwork;
    [SerializeField] private UISprite m_NowNetwork_ID1;
    [SerializeField] private UISprite[] m_NowNetwork_ID2;
    [SerializeField] private UILabel m_NowNetwork_Name;
    [SerializeField] private CSServerController m_ServerPanel;

    void Awake()
    {
        // The saved "name_" preference is deleted only when the label holds exactly this text.
        if (FastLoginNameTX.text == "เล่นทันที"){
            PlayerPrefs.DeleteKey("name_");
        }
        s_instance = this;
        // Removes any leftover download UI before the network info data is loaded.
        if (CSDownload.s_instance != null)
            CSDownload.s_instance.DelDownloadUI();

        CSDatabase.instance.LoadNetworkInfoData();
    }

    void OnEnable()
    {
        // Handlers are attached in OnEnable and detached in OnDisable. A hidden login screen
        // therefore gets no replies, and re-enabling the screen does not stack duplicate handlers.
        LoginS2C.onRespond += OnLoginRespond;
        GetOtherRolesS2C.onRespond += OnGetNonUsingRoleResponse;
    }

    void OnDisable()
    {
        LoginS2C.onRespond -= OnLoginRespond;
        GetOtherRolesS2C.onRespond -= OnGetNonUsingRoleResponse;
    }

    void Start()
    {
        BAUpdateCheck.Run();
        // A UI root with a manual height of 768 uses the 4:3 camera. Any other height uses the
        // 16:9 camera.
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            m_Camera4_3.SetActive(true);
            m_Camera16_9.SetActive(false);
        }
        else
        {
            m_Camera4_3.SetActive(false);
            m_Camera16_9.SetActive(true);
        }
        // The stored network id passes through BAOffline.StartupNetworkId before it becomes the
        // active network.
        CSNetworkManager.s_instance.SetNetwork(BAOffline.StartupNetworkId(CSDataManager.s_instance.GetCurrentNetworkId()));
        CSInterfaceBattleLoading.s_instance.SetVisible(false, string.Empty, false);
        CSSceneManager.s_instance.TimeScaleController(1);
        CSAudioManager.m_AudioManager.ChangeMusic(8, true);
        ShowVersion();
   
        // The consent UI loads only while the "CheckGameService" key has never been saved.
        if (!PlayerPrefs.HasKey("CheckGameService"))//第一次遊玩時詢問google play games service確認視窗
        {
            CSUIsManager.s_LoadChildUI("InterfaceConsent", null);
        }
        // The login button stays hidden until the background animation ends and MainBgAnimationEnd
        // turns it back on.
        SetSignInCollider(false);
        Init();
    }

    private void ShowVersion()
    {
        if (m_Version != null)
        {
            m_Version.text = CSCommonFunctionScript.GetVersion(false);
        }
    }

	/// <summary>
	/// The common failure exit. It clears both data stores, shows the message for 3 seconds, hides
	/// the loading and waiting overlays, and returns the screen to its start state.
	/// </summary>
	private void BackLoginOnError(string message)
	{
        CSDatabase.ResetData();
        CSDataCenter.ResetData();
        CSMessageDisplay.s_instance.OnMessageDisplay(message, 3.0f);
        CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
        CSMessageWaitServer.s_instance.SetVisible(false);
        SetSignInCollider(false);
        Init();
	}

    /// <summary>
    /// Clearing m_IsPlayAnimation lets MainBgAnimation run again. The login button reappears only
    /// when that animation finishes.
    /// </summary>
    public void Init()
    {
        m_IsPlayAnimation = false;
        MainBgAnimation();
        m_LoginPanel.gameObject.SetActive(false);
        m_ServerPanel.gameObject.SetActive(false);
        m_NickNamePanel.gameObject.SetActive(false);
        SetNowNetworkData(CSNetworkManager.s_NowNetwork);
    }

    public void ClickLogin()
    {
        // A network whose m_Order is 0 stops the login with the localized "MsgServer" message, and
        // no account panel opens.
        if (CSNetworkManager.s_NowNetwork.m_Order == 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MsgServer"), 3);
            return;
        }
        // Random.Range with int bounds excludes the upper bound, so voiceIndex is 0 to 6 and the
        // clip paths run from 1100001 to 1100007.
        int voiceIndex = UnityEngine.Random.Range(0, 7);//BoxingAngel
        CSRoleAudio.s_instance.PlayAudio(Localization.Get("Audio_BoxingAngel"), "Sound/Role/" + (1100001 + voiceIndex).ToString());
        ShowAccountPanel();
    }

    /// <summary>
    /// The callback given to CSLoginHttps.OnConditions. True picks a news URL and moves on to the
    /// game server, and false resets the screen through Init.
    /// </summary>
    void ShowNews(bool IsSuccess)
    {
        m_LoginPanel.gameObject.SetActive(false);
        CSUIsManager.s_ShowLoading(false);
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (IsSuccess)
        {
            string Url = CSNetworkManager.s_NowNetwork.m_UrlNews;
            // An empty per-network news URL falls back to the scene manager's default.
            if (string.IsNullOrEmpty(Url))
            {
                Url = CSSceneManager.s_instance.m_NewsURL;
            }

            CSLoginPanel_News.s_WebUrl = Url;
            LoginGmaeServer();
            return;
        }
        else
        {
            Init();
        }
    }

    /// <summary>
    /// Records the chosen server id, shows the waiting overlay and opens the socket. The flow
    /// continues in SocketConnectSuccess once the connection succeeds.
    /// </summary>
    public void LoginGmaeServer()
    {
        CSDataManager.s_instance.SetAccountServerId(CSNetworkManager.s_NowNetwork.m_ID);

        CSMessageWaitServer.s_instance.SetVisible(true);
        CSNetworkManager.s_instance.OnConnectBegin(this.SocketConnectSuccess);
    }

    private void SocketConnectSuccess()
    {
        CSDatabase.instance.PreInit();
        CSInterfaceBattleLoading.s_instance.SetVisible(true, Localization.Get("LoadingSettingData"), true);
        // Invoke finds the method by its string name, so renaming LoginDownloadFile breaks this
        // call silently.
        Invoke("LoginDownloadFile", 0.5f);
    }

    void LoginDownloadFile()
    {
        Debug.Log("載入檔案類型 " + CSSceneManager.s_instance.m_DataType.ToString());
        // Only the three listed data types continue. Any other value leaves the loading overlay up
        // and sends no login.
        if (CSSceneManager.s_instance.m_DataType == CSSceneManager.ResourcesDataType.Assets)
        {
            DownloadFinish();
        }
        else if (CSSceneManager.s_instance.m_DataType == CSSceneManager.ResourcesDataType.Server)
        {
            CSCheckData CSCheckData = new CSCheckData();
            // The server path has two stages: the "FileVersion" list comes from m_FileUrl, and
            // DownloadUrlFinish then passes that list on to fetch "FileIndex" from m_FileIP.
            CSCheckData.CheckData(null, "FileVersion", CSNetworkManager.s_NowNetwork.m_FileUrl, this.DownloadUrlFinish, false);
        }
        else if (CSSceneManager.s_instance.m_DataType == CSSceneManager.ResourcesDataType.Zip)
        {
            CSCheckZipData CSCheckData = new CSCheckZipData();
            CSCheckData.CheckData(this.DownloadFinish);
        }
    }

    void DownloadUrlFinish(ArrayList DownloadData)
    {
        CSCheckData CSCheckData = new CSCheckData();
        CSCheckData.CheckData(DownloadData, "FileIndex", CSNetworkManager.s_NowNetwork.m_FileIP, this.DownloadServerFinish, true);
    }

    /// <summary>
    /// The downloaded list is not used here. Reaching this callback just means the files are ready.
    /// </summary>
    void DownloadServerFinish(ArrayList DownloadData)
    {
        DownloadFinish();
    }

    void DownloadFinish()
    {
        CSDatabase.instance.LoadData();
        // On a data error the message stays up (duration -1), CSNotClickPanel blocks input, and no
        // login is sent.
        if (CSDatabase.s_IsDataError)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LoadingDataError")+"\n"+Localization.Get("RestartGame"), -1);
            CSNotClickPanel.s_instance.SetVisible(true);
            return;
        }

        SendLogin(m_IsNewPlayer);
    }

    /// <summary>
    /// With m_Connection true, one request with a null package is sent. Otherwise the packets are
    /// built locally: a new player sends a single step-0 Nickname packet, and an existing player
    /// sends steps 4, 3, 2, 1 and 0 in that order.
    /// </summary>
    public void SendLogin(bool IsNewPlayer)
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            Hashtable Package = new Hashtable();

            if (IsNewPlayer)
            {
                UnityEngine.Debug.LogWarning("NEWWWWWWWWWWWWWWWWWWWWWWW");
                
                Package.Add("res", (int)CSSceneManager.ResultType.Nickname);
                Package.Add("step", 0);
                LoginC2S.Send(m_TokenRecord, m_AcccountRecord, Package);
            }
            else
            {
                // Each chapter gets a three-entry score list: "1","1","1" for Noraml chapters and
                // "0","0","0" for all others.
                ArrayList Packege_scores = new ArrayList();
                foreach (KeyValuePair<int, CSDatabase.ChapterInfo> _chTable in CSDatabase.instance.GetChapterTable())
                {
                    ArrayList Packege_score = new ArrayList();
                    //如果是一般，給予3顆星
                    if (_chTable.Value.m_Type == CSDatabase.CSChapterType.Noraml)
                    {
                        Packege_score.Add("1");
                        Packege_score.Add("1");
                        Packege_score.Add("1");
                    }
                    else
                    {
                        Packege_score.Add("0");
                        Packege_score.Add("0");
                        Packege_score.Add("0");
                    }

                    Hashtable Packege_ch = new Hashtable();
                    Packege_ch.Add("ch_id", _chTable.Value.m_ID);
                    Packege_ch.Add("score", Packege_score);
                    Packege_ch.Add("times", 0);
                    Packege_ch.Add("refresh_times", 0);
                    Packege_scores.Add(Packege_ch);
                }
                // Step 4 carries the chapter scores with a Success result and size 0.
                Package.Add("score", Packege_scores);

                Package.Add("res", (int)CSSceneManager.ResultType.Success);
                Package.Add("step", 4);
                Package.Add("size", 0);
                LoginC2S.Send(m_TokenRecord, m_AcccountRecord, Package);

                //player
                Package.Clear();
                Hashtable Packege_player = new Hashtable();
                if (s_PlayerName != null)
                {
                    Packege_player.Add("name", s_PlayerName);
                }
                else
                {
                    Packege_player.Add("name", "Believe");
                }
                Packege_player.Add("vcoin_tal", 0);
                Packege_player.Add("status", 10);
                CSDatabase.CSExp _maxExpTable = CSDatabase.instance.GetMaxExpData();
                // The level is capped at the highest level in the exp table. For example, a table
                // maximum of 60 and a stored 75 gives 60, while a stored 40 stays 40.
                if (CSDataCenter.s_instance.m_HallRoadLv > _maxExpTable.m_Lv)
                {
                    Packege_player.Add("lv", _maxExpTable.m_Lv);
                    
                }
                else
                {
                    Packege_player.Add("lv", CSDataCenter.s_instance.m_HallRoadLv);
                }

                ArrayList PackegeCoins = new ArrayList();
                PackegeCoins.Add(CSDataCenter.s_instance.m_Coin_General);
                PackegeCoins.Add(CSDataCenter.s_instance.m_Coin_Virtual);
                PackegeCoins.Add(CSDataCenter.s_instance.m_Coin_PVP);
                PackegeCoins.Add(CSDataCenter.s_instance.m_Coin_Elite);
                Packege_player.Add("coin", PackegeCoins);
                Packege_player.Add("exp", 0);
                Packege_player.Add("last_use", "1100001");
                Packege_player.Add("role_permissions", "100000");
                Packege_player.Add("ap", 59);
                // ap_time is the current time in milliseconds minus (s_RecoveryAPTime - 10)
                // seconds. With a recovery time of 300 it is now - 290000.
                Packege_player.Add("ap_time", CSCommonFunctionScript.GetGMTInMS()-(CSDataCenter.s_RecoveryAPTime-10)*1000);
                Packege_player.Add("ch_progress", CSDataCenter.s_instance.m_ch_progress);
				Packege_player.Add ("ech_progress", CSDataCenter.s_instance.m_ech_progress);
				Packege_player.Add("eb_progress", CSDataCenter.s_instance.m_elite_progress);

                ArrayList Packege_outer_times = new ArrayList();
                Packege_outer_times.Add(0);
                Packege_outer_times.Add(0);
                Packege_player.Add("ch_outer_times", Packege_outer_times);

                ArrayList Packege_special_times = new ArrayList();
                Packege_special_times.Add(0);
                Packege_special_times.Add(0);
                Packege_special_times.Add(0);
                Packege_special_times.Add(0);
                Packege_player.Add("ch_special_times", Packege_special_times);

                Packege_player.Add("gacha_cosplay_times", 5);
                Packege_player.Add("gacha_choice_times", 2);
                Packege_player.Add("gacha_normal_times", 5);
                // Built the same way as ap_time, with 10 seconds left off the normal lottery
                // recovery time, in milliseconds.
                Packege_player.Add("gacha_normal_flag", CSCommonFunctionScript.GetGMTInMS() - (CSDataCenter.s_RecoveryTime_LotteryNormal-10)*1000);
                Packege_player.Add("gacha_virtual_times", 1);
                // Same pattern as above, but with 5 seconds left off the virtual lottery recovery
                // time.
                Packege_player.Add("gacha_virtual_flag", (CSCommonFunctionScript.GetGMTInMS() - (CSDataCenter.s_RecoveryTime_LotteryVirtual-5) * 1000));
                Packege_player.Add("passers_times", 0);
                Packege_player.Add("pvp_times", 0);
                Packege_player.Add("pvp_flag", 0);
                Packege_player.Add("pvp_rank", 0);
                Packege_player.Add("pvp_role", string.Empty);
                Packege_player.Add("pvp_victory", 0);
                Packege_player.Add("pvp_fail", 0);
                Packege_player.Add("buy_pvp_times", 0);
                Packege_player.Add("refresh_pvp_times", 0);
                Packege_player.Add("teaching_flag", CSDataCenter.s_instance.GetTutorial());
                Packege_player.Add("signin_times", 20);
                Packege_player.Add("signin_flag", 0);
                Packege_player.Add("eb_re_times", 0);

                Package.Add("player", Packege_player);

                //role
                Hashtable Packege_role = new Hashtable();
                CSDatabase.RoleInfo RoleInfo;
                if (s_RloeId == null)
                {
                    RoleInfo = CSDatabase.instance.GetRoleInfoById("1100001");
                }
                else
                {
                    RoleInfo = CSDatabase.instance.GetRoleInfoById(s_RloeId);
                }

                int intID;
                // Each equipment slot that is not an integer string is treated as a model name. It
                // is replaced in CSDataCenter itself with the matching inventory id, so the
                // conversion persists after this call.
                if (!int.TryParse(CSDataCenter.s_instance.m_RoleHair, out intID))
                {
                    CSDataCenter.s_instance.m_RoleHair = CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleHair);
                }
                if (!int.TryParse(CSDataCenter.s_instance.m_RoleBikini, out intID))
                {
                    CSDataCenter.s_instance.m_RoleBikini = CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleBikini);
                }
                if (!int.TryParse(CSDataCenter.s_instance.m_RoleGloves, out intID))
                {
                    CSDataCenter.s_instance.m_RoleGloves = CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleGloves);
                }
                if (!int.TryParse(CSDataCenter.s_instance.m_RoleWaist, out intID))
                {
                    CSDataCenter.s_instance.m_RoleWaist = CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleWaist);
                }
                if (!int.TryParse(CSDataCenter.s_instance.m_RoleShoes, out intID))
                {
                    CSDataCenter.s_instance.m_RoleShoes = CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleShoes);
                }
                if (!int.TryParse(CSDataCenter.s_instance.m_RoleAccessory, out intID))
                {
                    CSDataCenter.s_instance.m_RoleAccessory = CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleAccessory);
                }

                // The slot order is hair, bikini, gloves, waist, shoes, accessory. The debug log
                // below maps each id back to its model name in the same order.
                ArrayList Packege_equip = new ArrayList();      
                Packege_equip.Add(CSDataCenter.s_instance.m_RoleHair);
                Packege_equip.Add(CSDataCenter.s_instance.m_RoleBikini);
                Packege_equip.Add(CSDataCenter.s_instance.m_RoleGloves);
                Packege_equip.Add(CSDataCenter.s_instance.m_RoleWaist);
                Packege_equip.Add(CSDataCenter.s_instance.m_RoleShoes);
                Packege_equip.Add(CSDataCenter.s_instance.m_RoleAccessory);
                Debug.LogWarning("裝備 model ID\n"+
                                    "Hair " + CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleHair) + "\n" +
                                    "Bikini " + CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleBikini) + "\n" +
                                    "Gloves " + CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleGloves) + "\n" +
                                    "Waist " + CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleWaist) + "\n" +
                                    "Shoes " + CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleShoes) + "\n" +
                                    "Accessory " + CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleAccessory));

                // Keys "1" through "6" all start at 1.
                Hashtable Packege_pt = new Hashtable();
                Packege_pt.Add("1", 1);
                Packege_pt.Add("2", 1);
                Packege_pt.Add("3", 1);
                Packege_pt.Add("4", 1);
                Packege_pt.Add("5", 1);
                Packege_pt.Add("6", 1);

                Packege_role.Add("auid", "1110910578");
                Packege_role.Add("equip_in", Packege_equip);
				Packege_role.Add("exp", 0);
                Packege_role.Add("lv", CSDataCenter.s_instance.m_RoleLv);
                Packege_role.Add("pt", Packege_pt);
                Packege_role.Add("pt_amount", 10);
                Packege_role.Add("pt_time", 0);
                // The role id comes from the database record, either the fallback role or
                // s_RloeId.
                Packege_role.Add("rid", RoleInfo.m_id);
                Packege_role.Add("skill", CSDataCenter.s_instance.m_TestSkillID);
                Packege_role.Add("skill2", CSDataCenter.s_instance.m_TestSkillID2);
                Packege_role.Add("passive_skill", CSDataCenter.s_instance.m_PassiveSkill);
                Packege_role.Add("elite_battle_hp", 100);
                Packege_role.Add("elite_battle_anger", 0);

                Package.Add("role", Packege_role);

                // Step 3 carries the player and role tables together and stamps the current server
                // time in milliseconds.
                Package.Add("res", (int)CSSceneManager.ResultType.Success);
                Package.Add("step", 3);
                Package.Add("size", 0);
                Package.Add("server_time", CSCommonFunctionScript.GetGMTInMS());
                LoginC2S.Send(m_TokenRecord, m_AcccountRecord, Package);

				Package.Clear();
				// Step 2 sends an empty skill list.
				ArrayList Packege_skill = new ArrayList ();
                Package.Add("skill", Packege_skill);
                Package.Add("res", (int)CSSceneManager.ResultType.Success);
                Package.Add("step", 2);
                Package.Add("size", 0);
                LoginC2S.Send(m_TokenRecord, m_AcccountRecord, Package);

                //item
                Package.Clear();
                ArrayList Packege_item = new ArrayList();
                // Step 1 gives every item and every fragment in the tables 50 units. The fixed
                // id/amount pairs are then added on top; ArrayList keeps any repeats rather than
                // merging them.
                foreach (KeyValuePair<string, CSDatabase.ItemInfo> _iTable in CSDatabase.instance.GetItemTable())
                {
                    Packege_item.Add(NewItem(_iTable.Value.m_id, 50));
                }
                foreach (KeyValuePair<string, CSDatabase.FragmentInfo> _fTable in CSDatabase.instance.GetFragmentTable())
                {
                    Packege_item.Add(NewItem(_fTable.Value.m_id, 50));
                }
				Packege_item.Add (NewItem ("0503052", 200));//導遊小黃水
                Packege_item.Add(NewItem("0501002", 10));
                Packege_item.Add(NewItem("0506052", 7));
                Packege_item.Add(NewItem("0504014", 3));
                Packege_item.Add(NewItem("0504007", 50));
                Packege_item.Add(NewItem("0501004", 1));
                Packege_item.Add(NewItem("0202001", 1000));
                Packege_item.Add(NewItem("0202004", 10));
                Packege_item.Add(NewItem("0504005", 3)); // 徽章箱
				Packege_item.Add (NewItem ("0510023", 5)); // 虚拟币转移器	
				Packege_item.Add (NewItem ("0201039", 104)); // 中级影玉玉	
				Packege_item.Add (NewItem ("0201004", 28)); // 中级影珠	
				Packege_item.Add (NewItem ("0202011", 15)); // 中级影玉	
				Packege_item.Add (NewItem ("0202012", 2)); // 初级影玉	
				Packege_item.Add (NewItem ("0510015", 150)); // 影玉转换机	
				Packege_item.Add (NewItem ("0511001", 200)); // 强化石
				Packege_item.Add (NewItem ("0511002", 100)); // 稀有强化石
				Packege_item.Add (NewItem ("0503006", 177)); // 優先傳送券
				Packege_item.Add (NewItem ("0551029", 177)); // 優先比賽券
				Packege_item.Add (NewItem ("0551002", 1000)); // 動態水 
				
                Package.Add("item", Packege_item);
                Package.Add("res", (int)CSSceneManager.ResultType.Success);
                Package.Add("step", 1);
                Package.Add("size", 0);
                LoginC2S.Send(m_TokenRecord, m_AcccountRecord, Package);

                //equip
                Package.Clear();
                ArrayList Packege_ems = new ArrayList();
                // Step 0 lists every inventory entry except id "0103052", followed by every
                // logistics entry, all built by NewEquip.
                foreach (KeyValuePair<CSDatabase.InventoryType, CSDatabase.InventoryTable> _invTable in CSDatabase.instance.GetInventoryTable())
                {
                    foreach (KeyValuePair<string, CSDatabase.InventoryInfo> _invInfo in _invTable.Value)
                    {
						if(!_invInfo.Value.m_id.Equals ("0103052")){
							Packege_ems.Add(NewEquip(_invInfo.Value.m_id));
						}
                    }
                }

                foreach (KeyValuePair<CSDatabase.LogisticsType, CSDatabase.LogisticsTable> _lgsTable in CSDatabase.instance.GetLogisticsTable())
                {
                    foreach (KeyValuePair<string, CSDatabase.LogisticsInfo> _lgsInfo in _lgsTable.Value)
                    {
                        Packege_ems.Add(NewEquip(_lgsInfo.Value.m_id));
                    }
                }

                Package.Add("res", (int)CSSceneManager.ResultType.Success);
                Package.Add("step", 0);
                Package.Add("size", 0);
                Package.Add("equip", Packege_ems);
                LoginC2S.Send(m_TokenRecord, m_AcccountRecord, Package);
            }
        }
        else
        {
            // A connected network sends the stored token and account with no package.
            LoginC2S.Send(m_TokenRecord, m_AcccountRecord, null);
        }
    }

    /// <summary>
    /// Dispatches the login reply by its error code. Success stores the result and then requests
    /// the player's other roles, so OnGetNonUsingRoleResponse continues the flow.
    /// </summary>
    private void OnLoginRespond(int error, CSRespondData.LoginResult result)
    {
        switch (error)
        {
            // A Nickname result opens the nickname panel. That also sets m_IsNewPlayer, so the
            // next SendLogin takes the new-player branch.
            case (int)CSSceneManager.ResultType.Nickname://这是要创帐 不会是0的时候
                ShowNicknamePanel();
                break;
            case (int)CSSceneManager.ResultType.Gold:
                BackLoginOnError(Localization.Get("Login_1002"));
                break;
            case (int)CSSceneManager.ResultType.Nottime:
                BackLoginOnError(Localization.Get("Login_1008"));
                break;
            case (int)CSSceneManager.ResultType.VerificationToken:
                // After a successful token refresh the same SendLogin runs again with the current
                // m_IsNewPlayer. A failed refresh ends with "Login_1014".
                CSLoginHttps.s_instance.RefreshToken(delegate (int res)
                {
                    if (res == (int)CSSceneManager.ResultType.Success) SendLogin(m_IsNewPlayer);
                    else BackLoginOnError(Localization.Get("Login_1014"));
                });
                break;
            default:
                BackLoginOnError("Login Error Code[" + error + "]");
                break;
            case (int)CSSceneManager.ResultType.Success:
                CSDataCenter.s_instance.SetDataWithLoginResult(result);
                // Without a live connection, an empty roles reply (res 0, empty list) is sent.
                // With a connection, a null parameter is sent.
                if (!CSNetworkManager.s_NowNetwork.m_Connection)
                {
                    Hashtable param = new Hashtable();
                    param.Add("res", 0);
                    param.Add("list", new System.Collections.ArrayList());
                    GetOtherRolesC2S.Send(param);
                }
                else GetOtherRolesC2S.Send(null);
                break;
        }
    }

    private void OnGetNonUsingRoleResponse(int error, System.Collections.Generic.List<CSRespondData.Role> roles)
    {
        switch (error)
        {
            case (int)CSSceneManager.ResultType.Nickname://這是確切的回應
                ShowNicknamePanel();
                break;
            // Errors 1002, 1003 and 1015 map to the localized keys "GetOtherRoles_1002",
            // "GetOtherRoles_1003" and "GetOtherRoles_1015".
            case 1002:
            case 1003:
			case 1015:
                BackLoginOnError(Localization.Get("GetOtherRoles_" + error));
                break;
            default:
                BackLoginOnError("錯誤代碼[" + error + "]");
                break;
            case (int)CSSceneManager.ResultType.Success:
                // Each returned role is added to CSDataCenter and recorded by rid with its level
                // in m_ownRoles before the lobby loads.
                for (int i = 0; i < roles.Count; i++)
                {
                    CSDataCenter.s_instance.NewRole(new PacketRoleInfo(roles[i]));
                    CSDataCenter.m_PKHallRoad.m_ownRoles.Add(roles[i].rid, roles[i].lv);
                }
                OnLoginSuccessful();
                break;
        }
    }

    /// <summary>
    /// The final step. Analytics start only if CSTalkingData exists, then the loading-player UI
    /// loads and leads to the lobby.
    /// </summary>
    public void OnLoginSuccessful()
    {
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.Begin();
            CSTalkingData.s_instance.SetAccount();
        }

        CSDataCenter.s_instance.CheckRoleInteractiveSpeacilDay();

        CSMessageWaitServer.s_instance.SetVisible(false);
        CSInterfaceBattleLoading.s_instance.SetText(Localization.Get("LoadingPlayerData"));
        CSUIsManager.s_LoadMainUI("InterfaceLoadingPlayer", "InterfaceLobby", null);
    }

    /// <summary>
    /// Guards against starting the title animation twice. Init clears it so the animation can
    /// replay after a reset.
    /// </summary>
    private bool m_IsPlayAnimation = false;
    public void MainBgAnimation()
    {
        if (m_IsPlayAnimation) 
            return;

        // Until the bone animation finishes its setup, this method re-invokes itself every 0.5
        // seconds.
        if (m_MainBgAnimation.m_IsInitFinish == false)
        {
            Invoke("MainBgAnimation", 0.5f);
            return;
        }

        m_IsPlayAnimation = true;
        float _Time = 1.5f;
        if (m_MainBgAnimation != null &&
            m_MainBgAnimation.GetComponent<Animation>() != null &&
            m_MainBgAnimation.GetComponent<Animation>().GetClip("title") != null)
        {
            // The delay is the "title" clip length divided by 30, minus 0.5. A length of 60 gives
            // 1.5. Without the clip the default of 1.5 is kept.
            _Time = (m_MainBgAnimation.GetComponent<Animation>().GetClip("title").length / 30) - 0.5f;
        }
        m_MainBgAnimation.PlayTakeTurn();
        Invoke("MainBgAnimationEnd", _Time);
    }

    void MainBgAnimationEnd()
    {
        SetSignInCollider(true);
    }

    /// <summary>
    /// Shows or hides the whole login button object.
    /// </summary>
    public void SetSignInCollider(bool active)
    {
        m_Btn_Login.SetActive(active);
    }

    public void ClickOther()
    {
        ChangeLoginPanel(CSLoginPanelType.Login);
    }

    /// <summary>
    /// Builds one equipment entry with quality 1, six empty slot strings and an empty prop table.
    /// The level is the inventory record's m_initLv, or 1 when the id is not found.
    /// </summary>
    private Hashtable NewEquip(string id)
    {
        Hashtable Packege_equip = new Hashtable();
        ArrayList Packege_slot = new ArrayList();
        for(int i = 0; i < 6; i++)
        {
            Packege_slot.Add(string.Empty);
        }
        Packege_equip.Add("id", id);
        Packege_equip.Add("quality", 1);
		CSDatabase.InventoryInfo _equipData = CSDatabase.instance.GetInventoryInfoById (id);
		if (_equipData != null) {
			Packege_equip.Add ("lv", _equipData.m_initLv);
		} else {
			Packege_equip.Add ("lv", 1);
		}
        Packege_equip.Add("slot", Packege_slot);
        Packege_equip.Add("prop", new Hashtable());

        return Packege_equip;
    }

	private Hashtable NewSkill(string id)
	{
		Hashtable Packege_skill = new Hashtable();
		Packege_skill.Add("id", id);
		Packege_skill.Add("lv", 1);

		return Packege_skill;
	}

    /// <summary>
    /// Builds one item entry holding only the id and amount.
    /// </summary>
    private Hashtable NewItem(string id, int amount)
    {
        Hashtable Packege_item = new Hashtable();
        Packege_item.Add("id", id);
        Packege_item.Add("amount", amount);

        return Packege_item;
    }

    private void LoginSDK()
    {
        // Starts the SDK login. onLoginSDKResult receives the session id.
        CSSDK.s_instance.Login(onLoginSDKResult);
    }
    /// <summary>
    /// Builds the credentials from the SDK login type. For example, type 3 with SID "abc" gives
    /// account "3_abc" and password "Angel_3". An empty SID returns to Init.
    /// </summary>
    public void onLoginSDKResult(string SID)
    {
        m_LoginType = CSSDK.s_instance.GetLoginType();
        if (!string.IsNullOrEmpty(SID))
        {
            string Account = m_LoginType + "_" + SID;
            string Password = "Angel_" + m_LoginType;
            LoginSDK(Account, Password, m_LoginType);            
        }
        else
        {
            Init();           
        }
    }
    
    /// <summary>
    /// Every login overload records the type and hands off to CSLoginHttps.OnConditions with
    /// ShowNews as the callback. This overload also passes a URL.
    /// </summary>
    public void Login(string url, string account, string password, int loginType)
    {
        m_TypeRecord = loginType;
        CSLoginHttps.s_instance.OnConditions(url, account, password, loginType, this.ShowNews);
    }

    public void Login(string Account, string Password, int Type, string Double)
    {
        m_TypeRecord = Type;
        CSLoginHttps.s_instance.OnConditions(Account, Password, Type, Double, this.ShowNews);
    }

    public void LoginSDK(string Account, string Password, int Type)
    {
        m_TypeRecord = Type;
        // The SDK path always passes the fixed string "DoubleDoubleCheck" as the fourth argument.
        CSLoginHttps.s_instance.OnConditions(Account, Password, Type, "DoubleDoubleCheck", this.ShowNews);
    }

    /// <summary>
    /// With no saved accounts, the First panel opens. Otherwise the current account decides: type 0
    /// opens Second_Binding, any other type opens Second_NoBinding, and an account that is not
    /// found opens First.
    /// </summary>
    public void ShowAccountPanel()
    {
        m_LoginPanel.gameObject.SetActive(true);
        m_AccountContainer = CSDataManager.s_instance.GetAllAccount();
        if (m_AccountContainer.Count == 0)
        {
            ChangeLoginPanel(CSLoginPanelType.First);
            return;
        }

        CSAccount _account = CSDataManager.s_instance.GetAccount(CSDataManager.s_instance.GetCurrentAccount());
        if (_account != null)
        {
            if (_account.m_Type == 0)
            {
                ChangeLoginPanel(CSLoginPanelType.Second_Binding);
            }
            else
            {
                ChangeLoginPanel(CSLoginPanelType.Second_NoBinding);
            }
        }
        else
        {
            ChangeLoginPanel(CSLoginPanelType.First);
        }
    }

    /// <summary>
    /// Toggles the account dropdown. It expands only when collapsed and a container is passed;
    /// every other call takes the collapse branch.
    /// </summary>
    public void OnAccountContainer(GameObject AccountContainer = null, UILabel Account = null, UISprite ClickIcon = null, BoxCollider Box = null, UISprite BG = null)
    {
        if (!m_AccountContainerDisplay && AccountContainer != null)
        {
            m_ClickIcon = ClickIcon;
            // A y scale of -1 flips the arrow icon. The collapse branch resets it to Vector3.one.
            m_ClickIcon.transform.localScale = new Vector3(1,-1,1);
            m_Box = Box;
            m_BG = BG;
            m_AccountContainer = CSDataManager.s_instance.GetAllAccount();
            m_AccountElement = new GameObject[m_AccountContainer.Count];
            int i = 0;
            foreach (CSAccount _account in m_AccountContainer)
            {
                m_AccountElement[i] = (GameObject)GameObject.Instantiate(m_Perfab_AccountElement, Vector3.zero, Quaternion.identity);
                m_AccountElement[i].transform.parent = AccountContainer.transform;
                m_AccountElement[i].transform.localPosition = Vector3.zero + new Vector3(0, -(i + 1) * m_ElementSpacing, 0);
                m_AccountElement[i].transform.localScale = Vector3.one;
                m_AccountElement[i].GetComponentInChildren<CSAccountElement>().SetData(_account);
                i++;
            }
            m_AccountContainerDisplay = true;

            m_InitBGHeight = m_BG.height;
            // Uses the number of rows actually created to grow the background.
            m_BG.height += i * m_ElementSpacing;
        }
        else
        {
            m_BG.height = m_InitBGHeight;
            if (m_ClickIcon != null)
            {
                m_ClickIcon.transform.localScale = Vector3.one;
            }
            if (m_Box != null)
            {
                m_Box.enabled = false;
            }
            // The collapse branch also disables the box collider and destroys every row created on
            // expand.
            foreach (GameObject _element in m_AccountElement)
            {
                Destroy(_element.gameObject);
            }
            m_AccountContainerDisplay = false;
        }
    }

    /// <summary>
    /// Shifts the current type into lastLoginPanelType. It then activates and calls Show on every
    /// panel of the requested type and deactivates the rest, so None hides each panel whose type
    /// differs.
    /// </summary>
    public void ChangeLoginPanel(CSLoginPanelType Type)
    {
        lastLoginPanelType = loginPanelType;
        loginPanelType = Type;

        foreach (var _panel in m_LoginPanelList)
        {
            if (_panel.m_Type == Type)
            {
                _panel.gameObject.SetActive(true);
                _panel.Show();
            }
            else
            {
                _panel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An unknown server id shows a connection-failed message, resets the screen and returns false.
    /// Otherwise the account is saved with the current network id, every panel is hidden and true
    /// is returned.
    /// </summary>
    public bool CheckAccountOK(string Account, string Password, int Type)
    {
        if (CSDataCenter.s_instance.GetServerListByID(CSNetworkManager.serverId) == null)//沒這個伺服器了
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectServerFailed"), 3);
            CSMessageWaitServer.s_instance.SetVisible(false);
            Init();
            return false;
        }
           
        CSDataManager.s_instance.SetAccount(Account, Password, Type, CSNetworkManager.s_NowNetwork.m_ID);
        ChangeLoginPanel(CSLoginPanelType.None);
        CSMessageWaitServer.s_instance.SetVisible(false);
        return true;
    }
	
	
    /// <summary>
    /// Marks the player as new so the next SendLogin sends the nickname packet, then hides the
    /// overlays and opens the nickname panel.
    /// </summary>
    public void ShowNicknamePanel()
    {
        m_IsNewPlayer = true;
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
        m_NickNamePanel.gameObject.SetActive(true);
    }

    public void SetNewPlayer()
    {
        m_IsNewPlayer = true;
    }

    public void SetNowNetworkData(CSNetwork _network)
    {
        // The network switch button appears only when at least two networks are listed. A null
        // list or a single entry hides it.
        List<CSNetwork> _liArray = CSDatabase.instance.GetNetworkList(false);
        bool _isSuccess = true;
        if (_liArray == null)
        {
            _isSuccess = false;
        }
        else if (_liArray.Count < 2)
        {
            _isSuccess = false;
        }

		m_Btn_NowNetwork.gameObject.SetActive(_isSuccess);
        m_NowNetwork_Name.text = _network.m_Name;
        // Ids 0 to 9 use one sprite: id 7 gives "UI_FText_Hit7", and the multi-digit sprites are
        // set to 0 with the "UI00_NumT2_" prefix. Larger ids, such as 12, hide the single sprite
        // and spread the digits over m_NowNetwork_ID2.
        if (_network.m_ID <= 9)
        {
            m_NowNetwork_ID1.gameObject.SetActive(true);
            m_NowNetwork_ID1.spriteName = "UI_FText_Hit" + _network.m_ID;
            m_NowNetwork_ID1.MakePixelPerfect();

            CSCommonFunctionScript.SetNumber(m_NowNetwork_ID2, 0, "UI00_NumT2_", false);
        }
        else
        {
            m_NowNetwork_ID1.gameObject.SetActive(false);
            CSCommonFunctionScript.SetNumber(m_NowNetwork_ID2, _network.m_ID, "UI_FText_Hit", true);
        }
    }

    public void ShowServerPanel()
    {
        // Without a network list the server panel stays closed and only a debug line is logged.
        if (CSDatabase.instance.GetNetworkList(false) == null)
        {
            Debug.Log("no server list");
            return;
        }

        m_ServerPanel.gameObject.SetActive(true);
        m_ServerPanel.Init();
    }

    /// <summary>
    /// Deactivates whichever panel object the button passes in.
    /// </summary>
    public void ClickHidePanel(GameObject panel)
    {
        panel.SetActive(false);
    }
}
