/// <summary>
/// Holds the client's session state after login and handles most server round trips for it, as a
/// MonoBehaviour whose Awake publishes itself in s_instance for static and outside callers.
/// SetDataWithLoginResult builds the shared static m_PKHallRoad object, registers the current role
/// and fills CSDatabase tables, then hands the same result to per-feature setters for chapters,
/// PVP, sign-in, IAP, VIP, invites and friends. Most features follow one pattern: a public request
/// method stores a one-shot callback, builds a reply table locally when CSNetworkManager reports no
/// connection (null otherwise) and calls a C2S sender. The matching S2C handler, subscribed in
/// OnEnable and removed in OnDisable, updates state and runs the callback. Server push codes go
/// through ServerMessageEvent, which queues them until the LoginComplete setter replays the queue,
/// and ResetData tears every section down and closes any open popups.
/// </summary>
public class CSDataCenter : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Debug switch polled every frame by ShowLogKey: choosing a value in the inspector logs that
    /// one piece of runtime state once, after which ShowLogKey sets the field back to None.
    /// </summary>
    public enum LogKeyType
    {
        None,
        GameState,
        TutorialIsFinish,
        TutorialIsUnLock,
        CurrentTimeScale,
        CurrentServerTime,
        HallroadLv,
        ChapterStatus,
    }

    /// <summary>
    /// Serializable, so Unity shows this group as an editable block on the component in the
    /// inspector; Note is a private serialized field and is visible only there.
    /// </summary>
    [System.Serializable]
    public class ExceptionHandling
    {
        [UnityEngine.SerializeField]
        string Note = "按F12 送出封包";

        // 主線劇情斷線，讓新手教學進度可再次觸發
        public TutorialType SendChangeTeachingFlag = TutorialType.None; // 改變教學旗標
    }

    /// <summary>
    /// Raised by server message code 1, which ServerMessageEvent runs immediately even before login
    /// completes; nothing in this class sets it back to false.
    /// </summary>
    public static bool s_anotherForceLogin = false;
    /// <summary>
    /// Set in Awake. Static members such as SetPacketTime and GetPacketTime dereference it without
    /// a null check, so they need the component to have woken first; ResetData checks it before
    /// clearing sections.
    /// </summary>
    public static CSDataCenter s_instance;

    public static int s_RecoveryAPTime = 360;                   // 體力恢復週期時間
    public static int s_RecoveryPointTime = 600;                // 點數恢復週期時間
    /// <summary>
    /// Prefix for the per-account PlayerPrefs key used by SaveTutorial and GetTutorial; the current
    /// account string is appended, so account "abc" gives the key "Tutorial_abc".
    /// </summary>
    public static string CS_Tutorial = "Tutorial_";
    /// <summary>
    /// Persisted fist choice. Every get re-reads PlayerPrefs, so m_FightFist only mirrors the last
    /// read or write. The first read on a device with no stored key writes JAB and saves it.
    /// </summary>
    public static CSDatabase.FISTTYPE s_FightFist
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("FightFist"))
            {
                m_FightFist = CSDatabase.FISTTYPE.JAB;
                UnityEngine.PlayerPrefs.SetInt("FightFist", (int)m_FightFist);
                UnityEngine.PlayerPrefs.Save();
            }
            else
            {
                m_FightFist = (CSDatabase.FISTTYPE)UnityEngine.PlayerPrefs.GetInt("FightFist");
            }
            return m_FightFist;
        }
        // Writes through to PlayerPrefs and calls Save at once, so the value is on disk before the
        // setter returns.
        set
        {
            m_FightFist = value;
            UnityEngine.PlayerPrefs.SetInt("FightFist", (int)m_FightFist);
            UnityEngine.PlayerPrefs.Save();
        }
    }
    static CSDatabase.FISTTYPE m_FightFist;
    /// <summary>
    /// Same read-through pattern as s_FightFist under the key "FightMode"; the first read with no
    /// stored key writes and saves ATTACK.
    /// </summary>
    public static CSDatabase.FIGHTMODE s_FightMode
    {
        get
        {
            if (!UnityEngine.PlayerPrefs.HasKey("FightMode"))
            {
                m_FightMode = CSDatabase.FIGHTMODE.ATTACK;
                UnityEngine.PlayerPrefs.SetInt("FightMode", (int)m_FightMode);
                UnityEngine.PlayerPrefs.Save();
            }
            else
            {
                m_FightMode = (CSDatabase.FIGHTMODE)UnityEngine.PlayerPrefs.GetInt("FightMode");
            }
            return m_FightMode;
        }
        set
        {
            m_FightMode = value;
            UnityEngine.PlayerPrefs.SetInt("FightMode", (int)m_FightMode);
            UnityEngine.PlayerPrefs.Save();
        }
    }
    static CSDatabase.FIGHTMODE m_FightMode;

	/// <summary>
	/// Inspector-set selector consumed by ShowLogKey; the HallroadLv and ChapterStatus cases read
	/// m_PKHallRoad, so they need a completed login.
	/// </summary>
	public LogKeyType m_LogKeyType;
    public ExceptionHandling m_ExceptionHandling;           //遇到錯誤的處理方法

    // Test
    public bool m_FightJabKill;                 // 戰鬥勾拳直死技
    public bool m_FightInvincible;              // 戰鬥無敵
    public bool m_FightNoDizzy;                 // 戰鬥無眩暈
    public bool m_FightStopTime;                // 戰鬥定時
    public bool m_FightUseSkill;                // 戰鬥技能冷卻
    public bool m_FightAIShutdown;              // 戰鬥關閉敵人AI
    public bool m_UIFightInfo;                  // 戰鬥顯示特定資訊
    public bool m_UIGetNeed;                    // 顯示等待NeedJump
    public bool m_UIServer;                     // Server互動關閉
    public bool m_ShowNPC;                      // 啟動刺客
    public bool m_BrokenToNaked;                // 破壞秀自動裸體
    public bool m_BrokenAutoName;               // 破壞秀自動送名字

    /// <summary>
    /// Indexed by the integer value of CSDatabase.QualityCode in GetQualityColor, so the array
    /// order in the inspector must follow that enum.
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.Color[] m_QualityColor;

    /// <summary>
    /// Static player state built from the login reply by SetDataWithLoginResult and set to null by
    /// ResetData. Update and GetNowTime check for null, but many other members (ShowLogKey's level
    /// cases, GetFriendMaxValue, CreateNPC, store and IAP updates) dereference it directly and need
    /// a login first.
    /// </summary>
    public static PacketHallRoad m_PKHallRoad;
    public string m_sessionKey;
    /// <summary>
    /// Backing field for LoginComplete; ResetData writes it directly so that clearing it does not
    /// replay the queued server messages.
    /// </summary>
    bool m_LoginComplete;
    /// <summary>
    /// Local clock minus server clock, set by SetPacketTime; GetPacketTime subtracts it from
    /// DateTime.Now to estimate the server's current time.
    /// </summary>
    System.TimeSpan m_deltaTime;

    /// <summary>
    /// Assassin-event state: GetAssassinInfoOK fills the chapter, progress, chapter info and
    /// m_AsnFinished; ClearAssassin resets them to zero and to new empty objects.
    /// </summary>
    public CSActivityData m_NowAsnActivity;
    public int m_NowAsnChapter;
    public int m_NowAsnProgress;
    public CSDatabase.ChapterInfo m_NowChapterInfo;
    public bool m_AsnFinished;  // 刺客是否失敗抓到

    public int m_HallRoadLv = 10;
    public int m_RoleLv = 90;

    public int m_Coin_General = 99999;
    public int m_Coin_Virtual = 99999;
    public int m_Coin_PVP = 99999;
    public int m_Coin_Elite = 99999;

    public UnityEngine.Texture2D m_EnterButton; 
    public UnityEngine.Texture2D m_BossImage;
    public UnityEngine.Texture2D m_BossLogo;
    public UnityEngine.Texture2D m_BossWarn;
    /// <summary>
    /// Set by LoadAssassinInfo and run by GetAssassinInfoOK on success; it is not cleared after
    /// running, so it stays until the next LoadAssassinInfo call replaces it, with null if no
    /// argument is given.
    /// </summary>
    System.Action m_LoadCallback;               // 讀取結束呼叫
    /// <summary>
    /// Compared with s_BattleNpcTimesMax in CreateNPC; loaded from the login reply and set back to
    /// that maximum by server message 13.
    /// </summary>
    public int m_BattleNpcTimes;                      // 可遇的npc次數

    /// <summary>
    /// Skill ids placed in the role reply that ChangeRole builds locally when offline.
    /// </summary>
    public string m_TestSkillID = "0301001";        // 測試技能101
    public string m_TestSkillID2 = "0301002";       // 測試技能102
    public string m_PassiveSkill = string.Empty;      // 測試被動技能

    public string m_RoleHair = "0101006";
    public string m_RoleBikini = "0102020";
    public string m_RoleGloves = "0103006";
    public string m_RoleWaist = string.Empty;
    public string m_RoleShoes = "0105006";
    public string m_RoleAccessory = string.Empty;

    public string m_BrokenMolde = "CH00BC51";        // 破壞秀樣板
    public float m_BrokenMoldeHP = 0.4f;
    public float[] m_CombineIntervalTime = new float[3];

    public int m_AITypeInit_PVP = 1001;                             // patrol=1001 ,  go_front_wait = 1002

    /// <summary>
    /// Setting this property, to true or false, replays every server message queued in
    /// m_MessageList through RunServerMsg; GetServerMsg keeps queuing new messages while the getter
    /// returns false.
    /// </summary>
    public bool LoginComplete
    {
        get { return m_LoginComplete; }
        set
        {
            m_LoginComplete = value;
            RunServerMsg();
        }
    }

    /// <summary>
    /// Publishes the singleton and creates the two per-location reaction queues that
    /// AddRoleInteractiveData and GetRoleInteractiveData index without checks; Unity runs this
    /// before Start.
    /// </summary>
    void Awake()
    {
        s_instance = this;
        InitRoleInteractive();
    }

    /// <summary>
    /// Offline only: sends a reply table carrying message code 2 stored as a double, because
    /// ServerMessageEvent enumerates the list as double and an int element would fail the unboxing
    /// cast; when connected it does nothing.
    /// </summary>
    void ServerMsg()
    {
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList MsgList = new System.Collections.ArrayList();
            MsgList.Add(2d);

            System.Collections.Hashtable QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("msg_type_list", MsgList);
            ServerMsgC2S.Send(QueryTable);
        }
    }

    void Start()
    {
        m_FightJabKill = false;
        m_FightInvincible = false;
        m_FightNoDizzy = false;
        m_FightStopTime = false;
        m_FightUseSkill = false;
        m_FightAIShutdown = false;
        m_UIFightInfo = false;
        m_UIGetNeed = false;
        m_UIServer = false;
        m_ShowNPC = false;
    }

    /// <summary>
    /// Subscribes every server and store event this component handles; each request method in the
    /// class relies on its handler being registered here. The list must stay identical to
    /// OnDisable's, otherwise a disable/enable cycle leaves a duplicate or stale subscription on
    /// these static events.
    /// </summary>
    void OnEnable()
    {
        CSIAPManager.onQueryProductListSucceeded += OnQueryProductListSucceeded;
        CSIAPManager.onQueryProductListFailed += OnQueryProductListFailed;
        CSIAPManager.onPurchaseSucceeded += OnPurchaseSucceeded;
        CSIAPManager.onPurchaseFailed += OnPurchaseFailed;
        IAPBS2C.onRespond += OnIAPBRespond;
        ServerMsgS2C.onRespond += GetServerMsg;
        GetTodayOpenChapterS2C.onRespond += GetTodayOpenChapterOK;
        BulletinBattleFailS2C.onRespond += PvpRankChange;
        GetMailS2C.onRespond += GetMailResult;
        NoticeNewMailS2C.onRespond += GetMail;
        GetMissionS2C.onRespond += GetMissionResult;
        NoticeUpdateMissionS2C.onRespond += GetMission;
        GetSigninS2C.onRespond += GetSignInDataOK;
        GetStoreS2C.onRespond += GetStoreResult;
        GetGachaInfoS2C.onRespond += GetLotteryItemDataOK;
        RefreshStoreS2C.onRespond += RefreshStoreOK;
        GetIapbInfoS2C.onRespond += GetIapDataOK;
        GetActivityS2C.onRespond += GetActivityDataOK;
        GetActivityRecordS2C.onRespond += GetActivityRecordOK;
        NoticeUpdateEntertainS2C.onRespond += UpdateInviteCount;
        ChangeRoleS2C.onRespond += OnChangeRoleRespond;
        GetFriendS2C.onRespond += GetFriendDataOK;
        GetAskAddFriendS2C.onRespond += GetFriendRequestDataOK;
        NoticeUpdateFriendS2C.onRespond += NoticeUpdateFriend;
        NoticeFriendGvieS2C.onRespond += FriendGvieAp;
        getAdditionalReward.onRespond += DropAddItem;
        addItemActivityRecord.onRespond += UpdatActivityData;
        getUserItemActivityRecordS2C.onRespond += GetUserItemActivityRecordOK;
        getPlayerAssassinInfoS2C.onRespond += GetAssassinInfoOK;
        getWishPoolDataS2C.onRespond += WishPoolDataOK;
        getGeneralChapterS2C.onRespond += GetGeneralChapterOK;
    }

    /// <summary>
    /// Mirror of OnEnable; removing the handlers here stops the static events from calling into a
    /// disabled or destroyed component.
    /// </summary>
    void OnDisable()
    {
        CSIAPManager.onQueryProductListSucceeded -= OnQueryProductListSucceeded;
        CSIAPManager.onQueryProductListFailed -= OnQueryProductListFailed;
        CSIAPManager.onPurchaseSucceeded -= OnPurchaseSucceeded;
        CSIAPManager.onPurchaseFailed -= OnPurchaseFailed;
        IAPBS2C.onRespond -= OnIAPBRespond;
        ServerMsgS2C.onRespond -= GetServerMsg;
        GetTodayOpenChapterS2C.onRespond -= GetTodayOpenChapterOK;
        BulletinBattleFailS2C.onRespond -= PvpRankChange;
        GetMailS2C.onRespond -= GetMailResult;
        NoticeNewMailS2C.onRespond -= GetMail;
        GetMissionS2C.onRespond -= GetMissionResult;
        NoticeUpdateMissionS2C.onRespond -= GetMission;
        GetSigninS2C.onRespond -= GetSignInDataOK;
        GetStoreS2C.onRespond -= GetStoreResult;
        GetGachaInfoS2C.onRespond -= GetLotteryItemDataOK;
        RefreshStoreS2C.onRespond -= RefreshStoreOK;
        GetIapbInfoS2C.onRespond -= GetIapDataOK;
        GetActivityS2C.onRespond -= GetActivityDataOK;
        GetActivityRecordS2C.onRespond -= GetActivityRecordOK;
        NoticeUpdateEntertainS2C.onRespond -= UpdateInviteCount;
        ChangeRoleS2C.onRespond -= OnChangeRoleRespond;
        GetFriendS2C.onRespond -= GetFriendDataOK;
        GetAskAddFriendS2C.onRespond -= GetFriendRequestDataOK;
        NoticeUpdateFriendS2C.onRespond -= NoticeUpdateFriend;
        NoticeFriendGvieS2C.onRespond -= FriendGvieAp;
        getAdditionalReward.onRespond -= DropAddItem;
        addItemActivityRecord.onRespond -= UpdatActivityData;
        getUserItemActivityRecordS2C.onRespond -= GetUserItemActivityRecordOK;
        getPlayerAssassinInfoS2C.onRespond -= GetAssassinInfoOK;
        getWishPoolDataS2C.onRespond -= WishPoolDataOK;
        getGeneralChapterS2C.onRespond -= GetGeneralChapterOK;
    }

    /// <summary>
    /// Runs the one-shot debug log first, then advances the hall-road clock that GetNowTime
    /// reports; before login m_PKHallRoad is null and only the log step runs.
    /// </summary>
    void Update()
    {
        ShowLogKey();

        if (m_PKHallRoad != null)
        {
            m_PKHallRoad.UpdateTime();
        }
    }

    /// <summary>
    /// Static so it can run during logout or restart whether or not the component exists. It stops
    /// the tutorial and clears prompt and unlock queues, drops m_PKHallRoad, wipes each feature
    /// section on the instance, then closes each popup singleton that is currently alive.
    /// </summary>
    public static void ResetData()
    {
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.End();
        }

        CSTutorialManager.Instance.StopTutorial();
        CSTutorialUnlock.s_ClearWaitList();
        CSPromptManager.s_ClearPrompt();

        // From here until the next login, GetNowTime returns 0.
        m_PKHallRoad = null;

        if (s_instance != null)
        {
            // Assigns the field rather than LoginComplete so the queued-message replay in the
            // setter does not fire during teardown.
            s_instance.m_LoginComplete = false;
            s_instance.ClearRole();
            s_instance.ClearMail();
            s_instance.ClearNPC();
            s_instance.ClearPvpData();
            s_instance.ClearRoleInteractive();
            s_instance.ClearSignIn();
            s_instance.ClearStore();
            s_instance.ClearIAP();
            s_instance.ClearActivityData();
            s_instance.ClearInvoteCode();
            s_instance.ClearFriendData();
            s_instance.ClearLotteryData();
            s_instance.ClearServerList();
            s_instance.ClearAssassin();
            s_instance.ClearWishPoolData();
        }

        // Each popup is closed through its own finishing method and only when its singleton
        // exists, so a popup that was never opened is skipped.
        if (CSMessageItem.s_instance != null)
        {
            CSMessageItem.s_instance.OnMessageHide();
        }
        if (CSMessageMultiItem.s_instance != null)
        {
            CSMessageMultiItem.s_instance.OnMessageHide();
        }
        if (CSMessageItemClick.s_instance != null)
        {
            CSMessageItemClick.s_instance.CloseFinish();
        }
        if (CSMessageRolePVP.s_instance != null)
        {
            CSMessageRolePVP.s_instance.OnMessageHide();
        }
        if (CSMessageEquipInfo.s_instance != null)
        {
            CSMessageEquipInfo.s_instance.OnMessageHide();
        }
        if (CSMessageSkillInfo.s_instance != null)
        {
            CSMessageSkillInfo.s_instance.OnMessageHide();
        }
        if (CSMessageUnlock.s_instance != null)
        {
            CSMessageUnlock.s_instance.CloseMessage();
        }
        if (CSMessageLevelUp.s_instance != null)
        {
            CSMessageLevelUp.s_instance.ClickOK_Finish();
        }
        if (CSMessageStarUp.s_instance != null)
        {
            CSMessageStarUp.s_instance.ClickOK_Finish();
        }
        if (CSMessageQualityUp.s_instance != null)
        {
            CSMessageQualityUp.s_instance.ClickOK_Finish();
        }
        if (CSMessageMissionDisplay.s_instance != null)
        {
            CSMessageMissionDisplay.s_instance.DirectHide();
        }
        if (CSMessageChooseAP.s_instance != null)
        {
            CSMessageChooseAP.s_instance.CloseFinish();
        }
        if (CSMessageItemAdd.s_instance != null)
        {
            CSMessageItemAdd.s_instance.DirectHide();
        }
    }

    /// <summary>
    /// Server time from the hall-road object, or 0 before login. Callers treat it as seconds: they
    /// multiply by 1000 for millisecond fields and add whole days as days × 86400.
    /// </summary>
    public long GetNowTime()
    {
        if (m_PKHallRoad != null)
        {
            return m_PKHallRoad.GetNowTime();
        }
        return 0;
    }

    /// <summary>
    /// Applies a login reply in an order later steps rely on: m_PKHallRoad must exist before
    /// UpdateGacha and SetVipData read its clock and level, and the role must be added with NewRole
    /// before SetNowRole, which rejects unknown ids. Equipment, fragment links, items, skills,
    /// gacha counters and cost counters go into CSDatabase, then each feature setter reads its own
    /// part of the same result.
    /// </summary>
    public void SetDataWithLoginResult(CSRespondData.LoginResult result)
    {
        m_sessionKey = result.sessionKey;
        m_PKHallRoad = new PacketHallRoad(result.player);
        m_PKHallRoad.PT_Amount = result.player.tp;
        m_PKHallRoad.PT_Time = result.player.tp_time;
        m_PKHallRoad.ServerTime = result.server_time;
        m_PKHallRoad.m_ownRoles.Add(result.role.rid, result.role.lv);
        CSTutorialManager.Instance.Init(result.player.teaching_flag);

        NewRole(new PacketRoleInfo(result.role));
        SetNowRole(result.role.rid);

        // An id can be both inventory and logistics; each non-zero type check marks ownership in
        // its own table independently.
        foreach (CSRespondData.Equip Equip in result.equipList)
        {
            if (CSDatabase.instance.GetInventoryTypeById(Equip.id) != 0)
            {
                CSDatabase.instance.SetInventoryOwn(Equip, true);
            }
            if (CSDatabase.instance.GetLogisticsTypeById(Equip.id) != 0)
            {
                CSDatabase.instance.SetLogisticsOwn(Equip);
            }
        }

        // Links each crafting fragment to the thing it builds. Entries whose id is not of
        // DataType.Fragment are skipped, and the target id is looked up in inventory, then
        // logistics, then items; the first table that has it gets m_CombineFrom. The continue
        // after each match keeps a later table from also being marked.
        CSDatabase.FragmentTable FragmentTable = CSDatabase.instance.GetFragmentTable();
        if (FragmentTable != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, CSDatabase.FragmentInfo> Fragment in FragmentTable)
            {
                if (CSDatabase.instance.GetDataTypeById(Fragment.Value.m_id) != CSDatabase.DataType.Fragment)
                {
                    continue;
                }

                CSDatabase.InventoryInfo Inventory = CSDatabase.instance.GetInventoryInfoById(Fragment.Value.m_correspondingEquipment);
                if (Inventory != null)
                {
                    Inventory.m_CombineFrom = Fragment.Value.m_id;
                    continue;
                }

                CSDatabase.LogisticsInfo Logistics = CSDatabase.instance.GetLogisticsInfoById(Fragment.Value.m_correspondingEquipment);
                if (Logistics != null)
                {
                    Logistics.m_CombineFrom = Fragment.Value.m_id;
                    continue;
                }

                CSDatabase.ItemInfo Item = CSDatabase.instance.GetItemInfoById(Fragment.Value.m_correspondingEquipment);
                if (Item != null)
                {
                    Item.m_CombineFrom = Fragment.Value.m_id;
                }
            }
        }

        // Item amounts and skill levels are written straight into CSDatabase from the reply lists,
        // overwriting whatever the tables held.
        foreach (CSRespondData.Item Item in result.itemList)
        {
            CSDatabase.instance.SetItemData(Item.id, Item.amount);
        }

        foreach (CSRespondData.Skill Skill in result.skillList)
        {
            CSDatabase.instance.SetSkillLv(Skill.id, Skill.lv);
            CSDatabase.instance.SetSkillAttributesLv(Skill.id, Skill.strengthen_prop);
        }

        // Placed after m_PKHallRoad is built because UpdateGacha replaces zero timestamps with
        // GetNowTime() minus the recovery time, and GetNowTime returns 0 without it.
        UpdateGacha(result.player.gacha_cosplay_times, result.player.gacha_choice_times, result.player.gacha_normal_times, result.player.gacha_normal_flag, result.player.gacha_virtual_times, result.player.gacha_virtual_flag);

        // Daily purchase counters from the login reply; server messages 7, 8, 9 and 20 set the
        // matching counters back to 0.
        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.ChangeCoin, result.player.gold_finger_times);
        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyAP, result.player.buy_ap_times);
        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.TrainingPoint, result.player.buy_pt_times);
        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyBlood, result.player.buy_blood_times);

        SetChapterData(result);
        SetPvpData(result);
        SetSignInData(result);
        SetIapData(result);
        SetVipData(result);
        SetInviteData(result);
        SetFriendData(result);
    }

    /// <summary>
    /// Stores the value as text because PlayerPrefs has no long type; the key is per account, so
    /// switching accounts reads a different record.
    /// </summary>
    public void SaveTutorial(long Value)
    {
        UnityEngine.PlayerPrefs.SetString(CS_Tutorial + CSDataManager.s_instance.GetCurrentAccount(), Value.ToString());
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 0 when the account has no stored key; otherwise long.Parse converts the stored text
    /// and throws if it is not a whole number.
    /// </summary>
    public long GetTutorial()
    {
        string Text = string.Empty;
        if (UnityEngine.PlayerPrefs.HasKey(CS_Tutorial + CSDataManager.s_instance.GetCurrentAccount()))
        {
            Text = UnityEngine.PlayerPrefs.GetString(CS_Tutorial + CSDataManager.s_instance.GetCurrentAccount());
        }

        long Value = 0;
        if (Text != string.Empty)
        {
            Value = long.Parse(Text);
        }
        return Value;
    }

    public void SaveIntValue(string Type, int Value)
    {
        UnityEngine.PlayerPrefs.SetInt(Type, Value);
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// Missing keys read as 1, not 0, so a caller cannot tell an unset key from a stored 1.
    /// </summary>
    public int GetIntValue(string Type)
    {
        int Value = 1;
        if (UnityEngine.PlayerPrefs.HasKey(Type))
        {
            Value = UnityEngine.PlayerPrefs.GetInt(Type);
        }
        return Value;
    }

    /// <summary>
    /// Returns the inspector colour at the enum's integer position; a code at or past the array
    /// length logs and falls back to white.
    /// </summary>
    public UnityEngine.Color GetQualityColor(CSDatabase.QualityCode code)
    {
        if ((int)code < m_QualityColor.Length)
        {
            return m_QualityColor[(int)code];
        }

        UnityEngine.Debug.Log("查無品質顏色");
        return UnityEngine.Color.white;
    }

    /// <summary>
    /// Sends a hand-built reward table (5 of "vcoin", under the key "rewadList") through
    /// getAdditionalRewardC2S, then asks testC2S for 5 coins.
    /// </summary>
    public void TestDropAddItem()
    {
        System.Collections.ArrayList RewardList = new System.Collections.ArrayList();
        System.Collections.Hashtable Reward = new System.Collections.Hashtable();
        Reward.Add("itemID", "vcoin");
        Reward.Add("amount", 5);
        RewardList.Add(Reward);

        System.Collections.Hashtable QueryTable = new System.Collections.Hashtable();
        QueryTable.Add("res", 0);
        QueryTable.Add("rewadList", RewardList);
        getAdditionalRewardC2S.Send(QueryTable);

        testC2S.Send_add_coin(1, 5);
    }

    /// <summary>
    /// Handler for getAdditionalReward: queues each reward on the item-add popup in list order, so
    /// CSMessageItemAdd.s_instance must exist when the reply arrives.
    /// </summary>
    void DropAddItem(System.Collections.Generic.List<CSRespondData.Reward> Reward)
    {
        foreach (CSRespondData.Reward Item in Reward)
        {
            CSMessageItemAdd.s_instance.AddItem(Item);
        }
    }

    /// <summary>
    /// Builds one log line for the selected key and then resets the selector, so each inspector
    /// change produces a single log rather than one per frame.
    /// </summary>
    void ShowLogKey()
    {
        if (m_LogKeyType == LogKeyType.None)
        {
            return;
        }

        string Log = string.Empty;
        switch (m_LogKeyType)
        {
            case LogKeyType.GameState:
                Log = CSGameManager.s_GameState.ToString();
                break;
            case LogKeyType.TutorialIsFinish:
                // Walks tutorial indices 0–31 and prints each as its TutorialType name with its
                // finished flag; an index with no enum member prints as its number.
                for (int i = 0; i < 32; i++)
                {
                    Log = Log + "\n[" + (TutorialType)i + "]_" + CSTutorialManager.Instance.CheckIsFinish(i);
                }
                break;
            case LogKeyType.TutorialIsUnLock:
                {
                    // Lists every pending unlock in CSTutorialUnlock's wait list, one per line.
                    System.Collections.ArrayList WaitList = CSTutorialUnlock.s_GetWaitList();
                    for (int i = 0; i < WaitList.Count; i++)
                    {
                        Log = Log + "\n" + WaitList[i];
                    }
                    break;
                }
            case LogKeyType.CurrentTimeScale:
                Log = UnityEngine.Time.timeScale.ToString();
                break;
            case LogKeyType.CurrentServerTime:
                Log = GetPacketTime();
                break;
            case LogKeyType.HallroadLv:
                Log = m_PKHallRoad.LV.ToString();
                break;
            case LogKeyType.ChapterStatus:
                // Joins the chapter status ids with "::" and no leading separator; for example
                // [1001105, 1002103] logs "1001105::1002103".
                for (int i = 0; i < m_PKHallRoad.ChapterLevel_Status.Count; i++)
                {
                    if (!string.IsNullOrEmpty(Log))
                    {
                        Log += "::";
                    }
                    Log += m_PKHallRoad.ChapterLevel_Status[i].ToString();
                }
                break;
        }

        UnityEngine.Debug.Log("LogKey_<<" + m_LogKeyType + ">>_" + Log);
        m_LogKeyType = LogKeyType.None;
    }

    /// <summary>
    /// Records the clock offset from a server timestamp string. Example: local time 12:00:05 with a
    /// packet time of 12:00:00 stores 5 s, and GetPacketTime later returns local time minus 5 s.
    /// </summary>
    public static void SetPacketTime(string time)
    {
        System.DateTime PacketTime = System.Convert.ToDateTime(time);
        s_instance.m_deltaTime = System.DateTime.Now - PacketTime;
    }

    /// <summary>
    /// Same as the string overload, with the timestamp given in milliseconds and converted by
    /// CSCommonFunctionScript.GetTimeOfMilliseconds.
    /// </summary>
    public static void SetPacketTime(long time)
    {
        System.DateTime PacketTime = CSCommonFunctionScript.GetTimeOfMilliseconds(time);
        s_instance.m_deltaTime = System.DateTime.Now - PacketTime;
    }

    /// <summary>
    /// Formats local time corrected by m_deltaTime down to milliseconds; ShowLogKey's
    /// CurrentServerTime case prints it.
    /// </summary>
    public static string GetPacketTime()
    {
        return (System.DateTime.Now - s_instance.m_deltaTime).ToString("yyy-MM-dd HH:mm:ss.fff");
    }

    // Activity ----------------
    public void ClearActivityData()
    {
        // Only the activity list is emptied; any pending activity callbacks stay set.
        m_ActivityData.Clear();
    }

    /// <summary>
    /// Builds one activity entry in the reply format GetActivityC2S takes for the offline path.
    /// NoteList takes priority over TargetItem for "note", and an empty TargetItem with no NoteList
    /// adds no note. Reward and RewardList both write "reward", so a caller passes at most one of
    /// them; Hashtable.Add throws on a second use of a key.
    /// </summary>
    System.Collections.Hashtable NewActivityData(string ID ,int Type,string Title,int StartTime,int EndTime , string Description, string TargetItem, System.Collections.Generic.List<CSDatabase.RewardInfo> Reward = null,System.Collections.Generic.List<int> Value = null,System.Collections.ArrayList RewardList = null,System.Collections.ArrayList NoteList = null)
    {
        System.Collections.Hashtable SetData = new System.Collections.Hashtable();

        SetData.Add("id",ID);
        SetData.Add("title",Title);
        // Start and end are day offsets turned into millisecond timestamps by RandomActivityTime.
        SetData.Add("stime",RandomActivityTime(StartTime));
        SetData.Add("etime", RandomActivityTime(EndTime));
        SetData.Add("icon",string.Empty);
        SetData.Add("contents",Description);
        SetData.Add("type",Type);
        if (NoteList != null)
        {
            SetData.Add("note", NoteList);
        }
        else if(TargetItem != string.Empty)
        {
            SetData.Add("note", TargetItem );
        }

        if (Reward != null)
        {
            System.Collections.Hashtable AddReward = new System.Collections.Hashtable();
            foreach (CSDatabase.RewardInfo item in Reward)
            {
                AddReward.Add(item.m_ID, item.m_Amount);
            }
            SetData.Add("reward", AddReward);
        }

        if (RewardList != null)
        {
            SetData.Add("reward", RewardList);
        }

        // Rule values are copied into an ArrayList stored under "rule".
        if (Value != null)
        {
            System.Collections.ArrayList AddList = new System.Collections.ArrayList();
            if (Value != null)
            {
                foreach (int item in Value)
                {
                    AddList.Add(item);
                }
            }
            SetData.Add("rule", AddList);
        }
        return SetData;
    }
    
    /// <summary>
    /// Turns a day offset into an absolute millisecond time: (now + days × 86400) × 1000. Example:
    /// now 1,000,000 s and −2 days gives (1,000,000 − 172,800) × 1000 = 827,200,000 ms.
    /// </summary>
    long RandomActivityTime(int TimeValue)
    {
        return (s_instance.GetNowTime() + TimeValue * 24 * 60 * 60) * 1000;
    }

    /// <summary>
    /// One-shot callback run and cleared by GetActivityDataOK.
    /// </summary>
    System.Action m_GetActivityDataCB;
    /// <summary>
    /// Empties m_ActivityData before the request so the list holds only the next reply. Offline it
    /// sends a locally built list of six activities; connected, the table argument is null.
    /// </summary>
    public void GetActivityDataFromServer(System.Action GetActivityDataCB)
    {
        m_GetActivityDataCB = GetActivityDataCB;
        m_ActivityData.Clear();

        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList ActivityData = new System.Collections.ArrayList();
            System.Collections.Generic.List<int> AddValue = new System.Collections.Generic.List<int>();
            System.Collections.ArrayList AddList = new System.Collections.ArrayList();
            System.Collections.Hashtable AddHash = new System.Collections.Hashtable();
            // This entry gets no NoteList and an empty target, so no "note" key exists yet and the
            // Add below can supply one without a duplicate-key exception.
            System.Collections.Hashtable DailyRecord = NewActivityData("1", (int)ActivityType.DailyMission_Randoom, "刺客衝衝衝", -2, 5, "CACACA", string.Empty);

            System.Collections.ArrayList NoteList = new System.Collections.ArrayList();
            NoteList.Add(1);
            NoteList.Add(2);
            NoteList.Add(3);
            NoteList.Add(4);
            NoteList.Add(5);
            NoteList.Add(6);

            DailyRecord.Add("note", NoteList);
            ActivityData.Add(DailyRecord);

            // AddList is shared by all five ranking entries below and AddValue [10, 100] by the
            // first three; the entries hold the same list instances, not copies.
            AddList.Clear();
            AddHash = new System.Collections.Hashtable();
            AddHash.Add("0201002", 1);
            AddHash.Add("0501001", 5);
            AddList.Add(AddHash);

            AddHash = new System.Collections.Hashtable();
            AddHash.Add("0201004", 1);
            AddHash.Add("0501001", 5);
            AddHash.Add("0501002", 5);
            AddList.Add(AddHash);

            AddValue.Clear();
            AddValue.Add(10);
            AddValue.Add(100);

            ActivityData.Add(NewActivityData("2011", (int)ActivityType.Rank_ExchangeOne, "排行榜-一次兌換", 0, 6, "排行榜-一次兌換", "0201001", null, AddValue, AddList));
            ActivityData.Add(NewActivityData("2021", (int)ActivityType.Rank_ExchangeMany, "排行榜-多次兌換", 0, 6, "排行榜-多次兌換", "0201001", null, AddValue, AddList));
            ActivityData.Add(NewActivityData("2031", (int)ActivityType.Rank_Acc, "排行榜-累計", 0, 6, "排行榜-累計", "0202011", null, AddValue, AddList));

            // Requirement sets for the two multi-requirement types; they are passed as NoteList,
            // so they become the "note" value.
            System.Collections.ArrayList NeedList = new System.Collections.ArrayList();
            System.Collections.Hashtable NeedHash = new System.Collections.Hashtable();
            NeedHash.Add("0201005", 4);
            NeedHash.Add("0201006", 8);
            NeedList.Add(NeedHash);

            NeedHash = new System.Collections.Hashtable();
            NeedHash.Add("0201005", 5);
            NeedHash.Add("0201006", 3);
            NeedList.Add(NeedHash);

            ActivityData.Add(NewActivityData("900", (int)ActivityType.Rank_ManyExchangeOne, "排行榜-多需求一次兌換", 0, 6, "排行榜-多需求一次兌換", "0201001", null, null, AddList, NeedList));
            ActivityData.Add(NewActivityData("1000", (int)ActivityType.Rank_ManyExchangeMany, "排行榜-多需求多次兌換", 0, 6, "排行榜-多需求多次兌換", "0201001", null, null, AddList, NeedList));

            // Only the offline path fills QueryTable.
            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("list", ActivityData);
        }

        GetActivityC2S.Send(QueryTable);
    }

	/// <summary>
	/// Handler for GetActivityS2C. On error it shows the localized text for
	/// "GetActivity_&lt;code&gt;", e.g. "GetActivity_3". On success each reply entry becomes a
	/// CSActivityData, and entries whose type has no CSDatabase activity-type data are logged and
	/// dropped. The stored callback runs and is cleared in both cases.
	/// </summary>
	public void GetActivityDataOK(int Error,System.Collections.Generic.List<CSRespondData.ActivityData> Result)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetActivity_" + Error.ToString()), 3f);
        }
        else
        {
            foreach (CSRespondData.ActivityData GetData in Result)
            {
                CSActivityData SteData = new CSActivityData();
                SteData.m_ID = GetData.id;
                SteData.m_OriginalType = GetData.originalType;
                SteData.m_Type = (ActivityType)GetData.type;
                SteData.m_Title = CSLocalization.Get(GetData.title);
                SteData.m_TimeStart = GetData.stime;
                SteData.m_TimeEnd = GetData.etime;
                SteData.m_Description = CSLocalization.Get(GetData.contents);
                SteData.m_Icon = GetData.icon;
                SteData.m_TargetItem = GetData.targetItem;
                SteData.m_Note = GetData.note;
                SteData.m_ActivityTypeData = CSDatabase.instance.GetActivityTypeData(SteData.m_Type);
                SteData.m_Reward = GetData.reward;
				SteData.m_LabelNote = GetData.Labelnote;
                // When the first reward carries its own target items, the activity-level target is
                // blanked; UpdatActivityData compares that field with incoming item ids, so such
                // activities no longer match there.
                if (GetData.reward.Count > 0)
                {
                    if (GetData.reward[0].m_TargetItem.Count > 0)
                    {
                        SteData.m_TargetItem = string.Empty;
                    }
                }

                if (SteData.m_ActivityTypeData != null)
                {
                    m_ActivityData.Add(SteData);
                }
                else
                {
                    UnityEngine.Debug.LogWarning(SteData.m_ID + " not found type " + SteData.m_Type.ToString());
                }
            }
        }

        if (m_GetActivityDataCB != null)
        {
            m_GetActivityDataCB();
            m_GetActivityDataCB = null;
        }
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers see later clears and refills.
    /// </summary>
    public System.Collections.Generic.List<CSActivityData> GetActivityData()
    {
        return m_ActivityData;
    }

    System.Collections.Generic.List<CSActivityData> m_ActivityData = new System.Collections.Generic.List<CSActivityData>();

    /// <summary>
    /// Appends to ResultData the entries of SourceData in the given open state, sorted for that
    /// state: Doing by earliest end, Close by latest end, NotOpen by earliest start. ResultData is
    /// not cleared first, so calling once per state builds one combined list. Other states append
    /// in source order. ArrayList.Sort is not stable, so entries with equal times may swap.
    /// </summary>
    public void SortActivityData(System.Collections.Generic.List<CSActivityData> SourceData, System.Collections.Generic.List<CSActivityData> ResultData,CSActivityData.OpenState State)
    {
        System.Collections.ArrayList SortData = new System.Collections.ArrayList();

        foreach (CSActivityData Data in SourceData)
        {
            if (Data.GetOpenState() == State)
            {
                SortData.Add(Data);
            }
        }
        switch (State)
        {
            case CSActivityData.OpenState.Doing:
                {
                    SortData.Sort(new ActivityDoingComparer());
                    break;
                }
            case CSActivityData.OpenState.Close:
                {
                    SortData.Sort(new ActivityCloseComparer());
                    break;
                }
            case CSActivityData.OpenState.NotOpen:
                {
                    SortData.Sort(new ActivityNotOpenComparer());
                    break;
                }
        }

        foreach (CSActivityData Data in SortData)
        {
            ResultData.Add(Data);
        }
    }

    /// <summary>
    /// Ascending end time, so the activity ending soonest comes first; objects that are not
    /// CSActivityData compare as equal.
    /// </summary>
    public class ActivityDoingComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSActivityData) || !(y is CSActivityData))
            {
                return 0;
            }
            CSActivityData ObjA = (CSActivityData)x;
            CSActivityData ObjB = (CSActivityData)y;

            if (ObjA.m_TimeEnd < ObjB.m_TimeEnd)
            {
                return -1;
            }
            else if (ObjA.m_TimeEnd > ObjB.m_TimeEnd)
            {
                return 1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Descending end time, so the most recently ended activity comes first.
    /// </summary>
    public class ActivityCloseComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSActivityData) || !(y is CSActivityData))
            {
                return 0;
            }
            CSActivityData ObjA = (CSActivityData)x;
            CSActivityData ObjB = (CSActivityData)y;

            if (ObjA.m_TimeEnd < ObjB.m_TimeEnd)
            {
                return 1;
            }
            else if (ObjA.m_TimeEnd > ObjB.m_TimeEnd)
            {
                return -1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Ascending start time, so the next activity to open comes first.
    /// </summary>
    public class ActivityNotOpenComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSActivityData) || !(y is CSActivityData))
            {
                return 0;
            }
            CSActivityData ObjA = (CSActivityData)x;
            CSActivityData ObjB = (CSActivityData)y;

            if (ObjA.m_TimeStart < ObjB.m_TimeStart)
            {
                return -1;
            }
            else if (ObjA.m_TimeStart > ObjB.m_TimeStart)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Offline the reply is an empty record list; GetActivityRecordOK runs the callback either way.
    /// </summary>
    public void GetActivityRecordDataFromServer(System.Action GetActivityRecordCB)
    {
        m_GetActivityRecordCB = GetActivityRecordCB;
        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList RecordData = new System.Collections.ArrayList();

            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("list", RecordData);
        }
        GetActivityRecordC2S.Send(QueryTable);
    }

    System.Action m_GetActivityRecordCB;
    /// <summary>
    /// Applies each record through SetActivityDataState, which ignores ids missing from
    /// m_ActivityData, so the activity list must be loaded first. The callback runs and is cleared
    /// on error too.
    /// </summary>
    public void GetActivityRecordOK(int Error, System.Collections.Generic.List<CSRespondData.ActivitRecordData> Result)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetActivityRecord_" + Error.ToString()), 3f);
        }
        else
        {
            foreach (CSRespondData.ActivitRecordData GetData in Result)
            {
                SetActivityDataState(GetData.id,GetData.progress);
            }
        }

        if (m_GetActivityRecordCB != null)
        {
            m_GetActivityRecordCB();
            m_GetActivityRecordCB = null;
        }
    }
    
    /// <summary>
    /// Requests item-based progress only for the Rank_Acc, Rank_ExchangeOne and
    /// Rank_ManyExchangeOne activities in the loaded list. With none of them, it calls
    /// GetUserItemActivityRecordOK(null) straight away so the callback still runs, synchronously.
    /// </summary>
    System.Action m_GetUserItemActivityRecordCB;
    public void GetUserItemActivityRecord(System.Action GetUserItemActivityRecordCB)
    {
        m_GetUserItemActivityRecordCB = GetUserItemActivityRecordCB;
        System.Collections.Hashtable QueryTable = null;

        System.Collections.ArrayList SendData;

        // Offline reply under "rs": item count 15 for activity 2031 and 500 for 2011, each with a
        // flag list.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList FakeRet = new System.Collections.ArrayList();
            System.Collections.ArrayList AddFlag = new System.Collections.ArrayList();
            System.Collections.Hashtable FakeData = new System.Collections.Hashtable();

            AddFlag.Add(1);

            FakeData.Add("item_count", 15);
            FakeData.Add("activity_id", 2031);
            FakeData.Add("activity_type", ((int)ActivityType.Rank_Acc));
            FakeData.Add("flag", AddFlag);
            FakeRet.Add(FakeData);

            AddFlag = new System.Collections.ArrayList();
            AddFlag.Add(0);
            AddFlag.Add(0);
            FakeData = new System.Collections.Hashtable();
            FakeData.Add("item_count", 500);
            FakeData.Add("activity_id", 2011);
            FakeData.Add("activity_type", ((int)ActivityType.Rank_ExchangeOne));
            FakeData.Add("flag", AddFlag);
            FakeRet.Add(FakeData);

            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("rs", FakeRet);
        }

        SendData = new System.Collections.ArrayList();
        foreach (CSActivityData StaticData in m_ActivityData)
        {
            switch (StaticData.m_Type)
            {
                case ActivityType.Rank_Acc:
                case ActivityType.Rank_ExchangeOne:
                case ActivityType.Rank_ManyExchangeOne:
                    {
                        SendData.Add(StaticData.m_ID);
                        break;
                    }
            }
        }

        if (SendData.Count > 0)
        {
            getUserItemActivityRecordC2S.Send(SendData, QueryTable);
        }
        else
        {
            GetUserItemActivityRecordOK(null);
        }
    }

    /// <summary>
    /// A null result skips the state update but still runs and clears the callback.
    /// </summary>
    public void GetUserItemActivityRecordOK(System.Collections.Generic.List<CSRespondData.ActivitRecordData> Result)
    {
        if (Result != null)
        {
            foreach (CSRespondData.ActivitRecordData GetData in Result)
            {
                SetActivityDataState(GetData.id, GetData.progress);
            }
        }

        if (m_GetUserItemActivityRecordCB != null)
        {
            m_GetUserItemActivityRecordCB();
            m_GetUserItemActivityRecordCB = null;
        }
    }

    /// <summary>
    /// Linear search returning the first entry with that id, or null.
    /// </summary>
    public CSActivityData GetActivityDataByID(string ID)
    {
        foreach (CSActivityData Data in m_ActivityData)
        {
            if (Data.m_ID == ID)
            {
                return Data;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the first activity of the type in list order, or null.
    /// </summary>
    public CSActivityData GetActivityDataByType(ActivityType _type)
    {
        foreach (CSActivityData Data in m_ActivityData)
        {
            if (Data.m_Type == _type)
            {
                return Data;
            }
        }

        return null;
    }

    /// <summary>
    /// Applies a server progress list to one activity by type. IAP_One and TimeSign take Data[0] as
    /// the first reward's state. IAP_Acc and Rank_Acc store Data[0] as progress and mark each
    /// reward whose id, parsed as a number, is at or below it. IAP_Item copies states by index with
    /// no length check, so Data must not be longer than m_Reward. Those types also need Data to
    /// have at least one element. Unknown ids and other types change nothing.
    /// </summary>
    public void SetActivityDataState(string ID ,System.Collections.Generic.List<int> Data)
    {
        CSActivityData NowData = GetActivityDataByID(ID);
        if (NowData == null)
        {
            return;
        }

        if (NowData.m_Type == ActivityType.IAP_One)
        {
            NowData.m_Reward[0].m_State = Data[0];
        }
        else if (NowData.m_Type == ActivityType.IAP_Acc)
        {
            // Example: progress 15 with reward ids "10" and "20" sets their states to 1 and 0.
            NowData.m_Progress = Data[0];
            foreach (CSActivityReward Reward in NowData.m_Reward)
            {
                if (NowData.m_Progress >= int.Parse(Reward.m_ID) )
                {
                    Reward.m_State = 1;
                }
                else
                {
                    Reward.m_State = 0;
                }
            }
        }
        else if (NowData.m_Type == ActivityType.TimeSign)
        {
            NowData.m_Reward[0].m_State = Data[0];
        }
        else if (NowData.m_Type == ActivityType.IAP_Item)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                NowData.m_Reward[i].m_State = Data[i];
            }
        }
        else if (NowData.m_Type == ActivityType.Rank_ExchangeOne)
        {
            // The rank exchange types copy states by index and ignore entries beyond the reward
            // count.
            for (int i = 0; i < Data.Count; i++)
            {
                if (i < NowData.m_Reward.Count)
                {
                    NowData.m_Reward[i].m_State = Data[i];
                }
            }
        }
        else if (NowData.m_Type == ActivityType.Rank_Acc)
        {
            NowData.m_Progress = Data[0];
            foreach (CSActivityReward Reward in NowData.m_Reward)
            {
                if (NowData.m_Progress >= int.Parse(Reward.m_ID))
                {
                    Reward.m_State = 1;
                }
                else
                {
                    Reward.m_State = 0;
                }
            }
        }
        else if (NowData.m_Type == ActivityType.Rank_ManyExchangeOne)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (i < NowData.m_Reward.Count)
                {
                    NowData.m_Reward[i].m_State = Data[i];
                }
            }
        }
    }

    /// <summary>
    /// Push handler for item changes: only a Rank_Acc activity whose target item equals the changed
    /// item is updated, with the new item count wrapped as a one-element progress list.
    /// </summary>
    void UpdatActivityData(CSRespondData.UpdateActivitRecordData Data)
    {
        CSActivityData NowData = GetActivityDataByID(Data.activity_id);
        if (NowData != null)
        {
            if (NowData.m_TargetItem == Data.item_id)
            {
                if (NowData.m_Type == ActivityType.Rank_Acc)
                {
                    System.Collections.Generic.List<int> ServerData = new System.Collections.Generic.List<int>();
                    ServerData.Add(Data.item_count);

                    SetActivityDataState(Data.activity_id, ServerData);
                }
            }
        }
    }
    // ----------------

    // Assassin ----------------
    public void LoadAssassinInfo(System.Action loadCallback = null)
    {
        // Stores the callback, shows the wait overlay and sends the request; offline the reply is
        // built locally from the current chapter.
        m_LoadCallback = loadCallback;

        // GetAssassinInfoOK hides this overlay on every path.
        CSMessageWaitServer.s_instance.SetVisible(true);
        System.Collections.Hashtable testHash = new System.Collections.Hashtable();
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            testHash.Add("rs", 0);
            string ChapterID = string.Empty;
            // With no current chapter, the reply uses the first assassin chapter's id, or "0" when
            // the table has none.
            if (m_NowAsnChapter == 0)
            {
                CSDatabase.ChapterInfo NowInfo = CSDatabase.instance.GetChapterFirstInfo(CSDatabase.CSChapterType.Assassin, 1, 0);
                if (NowInfo == null)
                {
                    ChapterID = m_NowAsnChapter.ToString();
                }
                else
                {
                    ChapterID = NowInfo.m_ID.ToString();
                }
            }
            else
            {
                ChapterID = m_NowAsnChapter.ToString();
            }
            
            testHash.Add("chapterId", ChapterID);
            testHash.Add("progressRate", 0);
        }
        else
        {
            // Connected requests pass null instead of a reply table.
            testHash = null;
        }

        getPlayerAssassinInfoC2S.Send(testHash);
    }

    /// <summary>
    /// Handler for the assassin info reply. Codes 0 and 1 are both success, with 1 marking the
    /// event finished; any other code shows "error &lt;code&gt;". The callback runs before
    /// m_AsnFinished is updated, so it sees the previous value. A chapter id with no chapter info
    /// shows a message and returns without the callback.
    /// </summary>
    public void GetAssassinInfoOK(int error, string result, int result_2)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error == 0 || error == 1)
        {
            // int.Parse throws if the reply's chapter id is not numeric.
            m_NowAsnChapter = int.Parse(result.ToString());
            m_NowAsnProgress = result_2;
            m_NowChapterInfo = CSDatabase.instance.GetChapterInfoById(m_NowAsnChapter);
            if (m_NowChapterInfo == null)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("沒有關卡資料", 1f);
                return;
            }

            if (m_LoadCallback != null)
            {
                m_LoadCallback();
            }

            if (error == 1)
            {
                m_AsnFinished = true;
            }
            else
            {
                m_AsnFinished = false;
            }
        }
        else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay("error " + error.ToString(), 1f);
        }
    }

    /// <summary>
    /// Coroutine that loads an assassin image into the texture field named by _target. The cache
    /// file is "&lt;network id&gt;_&lt;filename&gt;.png" in temporaryCachePath, e.g. "3_boss.png";
    /// if it exists it is read from disk, otherwise it is downloaded from the lottery image base
    /// URL and written there. An unknown _target leaves every field unchanged.
    /// </summary>
    public System.Collections.IEnumerator AsnDownloadImages(string _filename, string _target)
    {
        string storageName = CSDataManager.s_instance.GetCurrentNetworkId().ToString() + "_" + _filename + ".png";
        string targetPath = System.IO.Path.Combine(UnityEngine.Application.temporaryCachePath, storageName);

        UnityEngine.Texture2D _texture = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.ARGB32, false);

        if (System.IO.File.Exists(targetPath))
        {
            // Reads the whole file with one Read call into a buffer of the file's length, then
            // decodes it with LoadImage.
            System.IO.FileStream fs = new System.IO.FileStream(targetPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] contents = new byte[fs.Length];
            fs.Read(contents, 0, (int)fs.Length);

            _texture.LoadImage(contents);
        }
        else
        {
            string _URL = CSSceneManager.s_instance.m_LotteryEventImage;

            _URL += _filename + ".png";

            // The random query value makes each request URL differ, so an HTTP cache cannot return
            // an older copy of the image.
            UnityEngine.WWW wwwImage = new UnityEngine.WWW(_URL + "?abc=" + UnityEngine.Random.Range(100000, 999999));
            yield return wwwImage;

            // On a download error the coroutine stops here, leaving the target texture as it was.
            if (!string.IsNullOrEmpty(wwwImage.error))
            {
                UnityEngine.Debug.LogWarning("Assassin" + _URL + "  圖片ID不存在 " + wwwImage.error);

                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("下載錯誤", "下載pic錯誤", wwwImage.error);
                }
                yield break;
            }

            // If writing the cache file throws, _texture is not replaced by the download, so the
            // initial 4×4 texture is assigned below, and the UI is blocked through CSUIsManager
            // with the exception text.
            try
            {
                System.IO.File.WriteAllBytes(targetPath, wwwImage.bytes);
                _texture = wwwImage.texture;
            }
            catch (System.IO.IOException e)
            {
                UnityEngine.Debug.Log(e);
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "pic", e.ToString());
                }
                CSUIsManager.BalckAndCanNotClick(e.ToString());
            }
        }

        switch (_target)
        {
            case "EnterButton":
                m_EnterButton = _texture;
                break;

            case "BossImage":
                m_BossImage = _texture;
                break;

            case "BossLogo":
                m_BossLogo = _texture;
                break;

            case "BossWarn":
                m_BossWarn = _texture;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Resets to new empty objects rather than null, so readers of m_NowAsnActivity and
    /// m_NowChapterInfo after a reset get defaults; the textures are dropped.
    /// </summary>
    public void ClearAssassin()
    {
        m_NowAsnActivity = new CSActivityData();
        m_NowAsnChapter = 0;
        m_NowAsnProgress = 0;
        m_NowChapterInfo = new CSDatabase.ChapterInfo();
        m_AsnFinished = false;

        m_EnterButton = null;
        m_BossImage = null;
        m_BossLogo = null;
        m_BossWarn = null;
    }
    // ----------

    public int GetOpenSection(int ID)
    {
        // Caps a normal-chapter id at the last stage the player's level has unlocked; other
        // chapter types return unchanged. The key type × 100000 + chapter × 1000 steps down by
        // 1000 until chapter data exists, then that chapter's last stage is replaced by the
        // previous chapter's last stage while LV is below its unlock level. Both loops expect a
        // match below their start. Example: if the search ends at stage 1003110, ID 1004105
        // returns 1003110 and ID 1002101 returns unchanged.
        CSDatabase.ChapterInfo Info = CSDatabase.instance.GetChapterInfoById(ID);

        if ( Info.m_Type != CSDatabase.CSChapterType.Noraml )
        {
            return ID;
        }

        int Key = (int)Info.m_Type * 100000 + Info.m_Chapter * 1000;
        CSDatabase.ChapterData temp = CSDatabase.instance.GetChapterData(Key);

        while( temp == null )
        {
            Key -= 1000;
            temp = CSDatabase.instance.GetChapterData(Key);
        }

        Info = CSDatabase.instance.GetChapterLastInfo(temp.m_Type,temp.m_Chapter);

        while( m_PKHallRoad.LV < Info.m_UnlockLv )
        {
            Info = CSDatabase.instance.GetChapterLastInfo(Info.m_Type, Info.m_Chapter - 1);
        }

        if (ID < Info.m_ID)
        {
            return ID;
        }

        return Info.m_ID;
    }

    /// <summary>
    /// Copies per-stage scores and daily counters into CSDatabase chapter info, then turns used
    /// counts into remaining ones: remaining = max − used, e.g. s_OutSideMaxTime 2 with 1 used
    /// gives 1. The indexer writes into m_OutSideTimes and m_SpecialTimes, so those lists must
    /// already hold at least as many entries as the reply lists.
    /// </summary>
    private void SetChapterData(CSRespondData.LoginResult result)
    {
        foreach (CSRespondData.Score _score in result.scoreList)
        {
            int ChapterID = int.Parse(_score.ch_id);
            CSDatabase.ChapterInfo TeachInfo = CSDatabase.instance.GetChapterInfoById(ChapterID);

            for (int i = 0; i < _score.score.Count; ++i)
            {
                TeachInfo.m_Evaluate[i] = _score.score[i];
            }

            TeachInfo.m_DayAccTimes = _score.times;
            TeachInfo.m_DayResetTimes = _score.refresh_times;
        }

        for (int i = 0; i < result.player.ch_outer_times.Count; ++i)
        {
            m_OutSideTimes[i] = s_OutSideMaxTime - result.player.ch_outer_times[i];
        }

        for (int i = 0; i < result.player.ch_special_times.Count; ++i)
        {
            m_SpecialTimes[i] = s_SpecialMaxTime - result.player.ch_special_times[i];
        }

        m_BattleNpcTimes = result.player.passers_times;

        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.EliteBattleReset, result.player.eb_re_times);
    }

    /// <summary>
    /// Callback for GetGeneralChapterOK; it is not cleared after running.
    /// </summary>
    System.Action m_GetGeneralChapterCB;
    /// <summary>
    /// Offline, builds a status list from the normal chapter table: among stages up to
    /// m_ch_progress, stages whose ids share their first six digits form a group and only the
    /// highest id is kept, and a group is started only by a stage with m_PosType 1. Example:
    /// 1001101 and 1001105 both start with "100110", so 1001105 replaces 1001101.
    /// </summary>
    public void GetGeneralChapterFromServer(System.Action getGeneralChapterCB)
    {
        m_GetGeneralChapterCB = getGeneralChapterCB;

        System.Collections.Hashtable QueryTable = null;

        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("size", "0");
            System.Collections.ArrayList Temp = new System.Collections.ArrayList();
            System.Collections.ArrayList All = CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.Noraml);

            for (int i = 0; i < All.Count; i++)
            {
                CSDatabase.ChapterInfo Temp_ChapterInfo = All[i] as CSDatabase.ChapterInfo;
                int m_ch_progress_num = int.Parse(m_ch_progress);
                if (Temp_ChapterInfo.m_ID <= m_ch_progress_num)
                {
                    bool m_bFind = false;
                    for (int j = 0; j < Temp.Count; j++)
                    {
                        int number = int.Parse(Temp[j].ToString());

                        if (Temp[j].ToString().Substring(0, 6) == Temp_ChapterInfo.m_ID.ToString().Substring(0, 6))
                        {
                            m_bFind = true;

                            if (Temp_ChapterInfo.m_ID > number)
                            {
                                Temp[j] = Temp_ChapterInfo.m_ID;
                            }
                        }
                    }

                    if (m_bFind == false)
                    {
                        if (Temp_ChapterInfo.m_PosType == 1)
                        {
                            Temp.Add(Temp_ChapterInfo.m_ID);
                        }
                    }
                }
            }
            QueryTable.Add("chapters", Temp);
        }
        getGeneralChapterC2S.Send(QueryTable);
    }

    /// <summary>
    /// Appends every reply status to ChapterLevel_Status without clearing it first; res is not
    /// read.
    /// </summary>
    public void GetGeneralChapterOK(int res,System.Collections.Generic.List<int> status)
    {
        for (int i = 0; i< status.Count; i++)
        {
            m_PKHallRoad.ChapterLevel_Status.Add(status[i]);
        }

        if (m_GetGeneralChapterCB != null)
        {
            m_GetGeneralChapterCB();
        }
    }

    /// <summary>
    /// Updates chapter progress after a stage report and returns whether a new normal stage opened.
    /// Dream chapters return false with no change. For normal chapters a progress id above
    /// ChapterLevel_General counts as new, and it is stored either way. A pass puts the next stage
    /// on the map: with no new opening it replaces the status entry in the same block of ten ids,
    /// otherwise it appends. Last, the map arrow points at the played stage, or the target is
    /// cleared on a new opening.
    /// </summary>
    public bool SetDataWithReportChapterResult(CSRespondData.ReportChapterResult result)
    {
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            // 夢中劇場
            return false;
        }

        bool NewOpen = false;
        int Temp = 0;
        // An empty or null progress leaves Temp at 0, which is then looked up like any other id.
        if (result.progress != string.Empty && result.progress != null)
        {
            Temp = int.Parse(result.progress);
        }
        CSDatabase.ChapterInfo Data = CSDatabase.instance.GetChapterInfoById(Temp);

        // 總關卡進度紀錄
        if (Data != null && Data.m_Type == CSDatabase.CSChapterType.Noraml)
        {
            if (Temp > m_PKHallRoad.ChapterLevel_General)
            {
                NewOpen = true;
            }
            m_PKHallRoad.ChapterLevel_General = Temp;
        }

        // 傳話關卡紀錄
        if (CSGameManager.s_ChapterData.m_IsPass)
        {
            // 如果過關就顯示下一個關卡在地圖上
            CSDatabase.ChapterInfo NowData = CSDatabase.instance.GetChapterInfoById(CSGameManager.s_ChapterData.m_ID + 1);

            if (NowData != null)
            {
                if (NewOpen == false)
                {
                    for (int i = 0; i < m_PKHallRoad.ChapterLevel_Status.Count; i++)
                    {
                        // Integer division by 10 groups ids into blocks of ten: 1001105 and
                        // 1001106 both give 100110, so the entry 1001105 becomes 1001106.
                        int Data1 = m_PKHallRoad.ChapterLevel_Status[i] / 10;
                        int Data2 = NowData.m_ID / 10;
                       if (Data1 == Data2)
                        {
                            m_PKHallRoad.ChapterLevel_Status[i] = NowData.m_ID;
                        }
                    }
                }
                else
                {
                    m_PKHallRoad.ChapterLevel_Status.Add(NowData.m_ID);
                }
            }
        }

        // 顯示箭頭
        if (!NewOpen)
        {
            CSInterfaceMapGeneral.SetArrow(CSGameManager.s_ChapterData.m_ID);
        }
        else
        {
            CSInterfaceMapGeneral.ClearTarget();
        }
        return NewOpen;
    }
    /// <summary>
    /// Chapters open today, replaced by GetTodayOpenChapterOK on success and emptied on its error.
    /// </summary>
    public System.Collections.Generic.List<CSDatabase.WeekInfo> m_OpenChapter = new System.Collections.Generic.List<CSDatabase.WeekInfo>();
    System.Action m_GetTodayOpenChapterCB;
    /// <summary>
    /// Offline the reply lists six week-chapter ids; server messages 12 and 23 call this with a
    /// null callback.
    /// </summary>
    public void GetTodayOpenChapter(System.Action GetTodayOpenChapterCB)
    {
        m_GetTodayOpenChapterCB = GetTodayOpenChapterCB;

        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            System.Collections.ArrayList Data = new System.Collections.ArrayList();
            Data.Add("1501");
            Data.Add("1502");
            Data.Add("1601");
            Data.Add("1602");
            Data.Add("1603");
            Data.Add("1604");
            QueryTable.Add("list", Data);
        }

        GetTodayOpenChapterC2S.Send(QueryTable);
    }

    /// <summary>
    /// On success the list reference becomes the reply's list; on error the old list is emptied.
    /// Either way, the special and outside chapter screens, if open, re-initialise and show the
    /// download notice, then the callback runs and is cleared.
    /// </summary>
    void GetTodayOpenChapterOK(int Error,System.Collections.Generic.List<CSDatabase.WeekInfo> Data)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetTodayOpenChapter_" + Error.ToString()), 3f);
            m_OpenChapter.Clear();
        }
        else
        {
            m_OpenChapter = Data;
        }
        
        if (CSInterfaceSpecial.s_instance != null)
        {
            CSInterfaceSpecial.s_instance.Init();
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
        }
        if (CSInterfaceOutSide.s_instance != null)
        {
            CSInterfaceOutSide.s_instance.Init();
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
        }

        if (m_GetTodayOpenChapterCB != null)
        {
            m_GetTodayOpenChapterCB();
            m_GetTodayOpenChapterCB = null;
        }
    }

    /// <summary>
    /// True when today's list has an entry matching both the type and the subtype.
    /// </summary>
    public bool CheckWeekChapterIsOpen(int type,int subType)
    {
        foreach (CSDatabase.WeekInfo data in m_OpenChapter)
        {
            if (data.m_Type == type && data.m_SubType == subType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Daily NPC encounter cap, copied into m_BattleNpcTimes by server message 13.
    /// </summary>
    public static int s_BattleNpcTimesMax = 60;

    /// <summary>
    /// Daily caps used to turn used counts into remaining ones in SetChapterData and to refill the
    /// lists on server message 12.
    /// </summary>
    public static int s_SpecialMaxTime = 5;
    public static int s_OutSideMaxTime = 2;
    public static int s_EliteResetFreeTimes = 1;

    /// <summary>
    /// Remaining daily runs per special and outside chapter slot, filled by SetChapterData.
    /// </summary>
    public System.Collections.Generic.List<int> m_SpecialTimes = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> m_OutSideTimes = new System.Collections.Generic.List<int>();

    #region Help
    /// <summary>
    /// m_ch_progress is parsed as the highest stage id in GetGeneralChapterFromServer's offline
    /// reply.
    /// </summary>
    public string m_ch_progress = "1001180";
    public string m_ech_progress = "1001181";
    public string m_elite_progress = string.Empty;
    #endregion

    // Friend ----------------
    public static int s_FriendMax = 40;
    /// <summary>
    /// 10 plus half the hall-road level rounded down; for example LV 25 gives 10 + 12 = 22.
    /// </summary>
    public int GetFriendMaxValue()
    {
        return (10 + (int)UnityEngine.Mathf.Floor(m_PKHallRoad.LV * 0.5f));
    }
    public int GetFriendCount()
    {
        return m_FriendData.Count;
    }

    public static int s_SendCdTime = 86400;
    public static int s_GetApMax = 50;
    public static int s_GetApValue = 2;
    public int m_GetApVale = 0;                                 // 今天可以獲得的體力值
    public bool m_FriendNote_Friend = false;           // 好友UI通知
    public bool m_FriendNote_Request = false;          // 請求UI通知

    /// <summary>
    /// Stores the login reply's count in m_GetApVale; ClearFriendDayData and ClearFriendData set it
    /// back to 0.
    /// </summary>
    private void SetFriendData(CSRespondData.LoginResult result)
    {
        m_GetApVale = result.player.friend_times;
    }

    /// <summary>
    /// Daily reset for server message 27: every friend can be given to again and has nothing to
    /// collect.
    /// </summary>
    private void ClearFriendDayData()
    {
        m_GetApVale = 0;
        foreach (System.Collections.Generic.KeyValuePair<string,CSFriendData> Data in m_FriendData)
        {
            Data.Value.m_GiveState = CSFriendData.GiveState.CanGive;
            Data.Value.m_GetState = CSFriendData.GetState.CanNotGat;
        }
    }

    /// <summary>
    /// Empties the friend list and both notification flags; the request dictionary is emptied by
    /// GetFriendRequestDataFromServer instead.
    /// </summary>
    void ClearFriendData()
    {
        m_FriendData.Clear();
        m_GetApVale = 0;

        SetFriendNote_Friend(false);
        SetFriendNote_Request(false);
    }

    public void SetFriendNote_Friend(bool IsNew)
    {
        m_FriendNote_Friend = IsNew;
    }
    public void SetFriendNote_Request(bool IsNew)
    {
        m_FriendNote_Request = IsNew;
    }

    /// <summary>
    /// Friends keyed by UID; AddFriend replaces any entry with the same UID.
    /// </summary>
    private System.Collections.Generic.Dictionary<string,CSFriendData> m_FriendData = new System.Collections.Generic.Dictionary<string, CSFriendData>();
    public System.Collections.Generic.Dictionary<string, CSFriendData> GetFriendData()
    {
        return m_FriendData;
    }
    public CSFriendData GetFriendByID(string UID)
    {
        if (!m_FriendData.ContainsKey(UID))
        {
            return null;
        }
        return m_FriendData[UID];
    }
    public void AddFriend(CSFriendData Data)
    {
        if (!m_FriendData.ContainsKey(Data.m_UID))
        {
            m_FriendData.Add(Data.m_UID, Data);
        }
        else
        {
            m_FriendData[Data.m_UID] = Data;
        }
    }
    public void AddFriend(CSRespondData.FriendData Data)
    {
        CSFriendData NewData = NewFriend(Data);
        AddFriend(NewData);
    }
    /// <summary>
    /// Matches either the display name or the UID, so text equal to another friend's UID also
    /// counts.
    /// </summary>
    public bool CheckIsFriend(string Text)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, CSFriendData> Data in m_FriendData)
        {
            if (Data.Value.m_Name == Text || Data.Value.m_UID == Text)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Push handler: type 0 is a friend change and type 1 a request change; action 0 adds and
    /// action 1 removes. A new friend also removes any pending request from the same UID. An
    /// unknown type returns without refreshing the friend screen; an unknown action still refreshes
    /// it.
    /// </summary>
    public void NoticeUpdateFriend(CSRespondData.FriendData Data)
    {
        CSFriendData Temp = NewFriend(Data);

        if (Data.type == 0)
        {
            // 好友
            if (Data.action == 0)
            {
                // 好友新增
                SetFriendNote_Friend(true);
                AddFriend(Temp);
                RemoveFriendRequest(Temp.m_UID);
            }
            else if (Data.action == 1)
            {
                // 好友刪除
                RemoveFriend(Temp.m_UID);
            }
        }
        else if (Data.type == 1)
        {
            // 請求
            if (Data.action == 0)
            {
                // 請求新增
                AddFriendRequest(Temp);
                SetFriendNote_Request(true);
            }
            else if (Data.action == 1)
            {
                // 請求刪除
                RemoveFriendRequest(Temp.m_UID);
            }
        }
        else
        {
            return;
        }

        if (CSInterfaceFriend.s_instance != null)
        {
            CSInterfaceFriend.s_instance.ReShow();
        }
    }
    /// <summary>
    /// Refreshes the friend screen only when something was removed.
    /// </summary>
    public void RemoveFriend(string UID)
    {
        if (m_FriendData.ContainsKey(UID))
        {
            m_FriendData.Remove(UID);
            if (CSInterfaceFriend.s_instance != null)
            {
                CSInterfaceFriend.s_instance.ReShow();
            }
        }
    }

    System.Action m_FriendDataCB;
    System.Action m_FriendRequestDataCB;
    private System.Collections.Generic.Dictionary<string, CSFriendData> m_FriendRequestData = new System.Collections.Generic.Dictionary<string, CSFriendData>();
    public System.Collections.Generic.Dictionary<string, CSFriendData> GetFriendRequestData()
    {
        return m_FriendRequestData;
    }
    /// <summary>
    /// Upsert by UID, like AddFriend.
    /// </summary>
    public void AddFriendRequest(CSFriendData Data)
    {
        if (!m_FriendRequestData.ContainsKey(Data.m_UID))
        {
            m_FriendRequestData.Add(Data.m_UID, Data);
        }
        else
        {
            m_FriendRequestData[Data.m_UID] = Data;
        }
    }
    public void RemoveFriendRequest(string UID)
    {
        if (m_FriendRequestData.ContainsKey(UID))
        {
            m_FriendRequestData.Remove(UID);
        }
    }

    /// <summary>
    /// Marks that the friend sent a gift to collect and raises the friend notice; an unknown UID is
    /// ignored.
    /// </summary>
    public void FriendGvieAp(string UID)
    {
        CSFriendData Data = GetFriendByID(UID);

        if (Data != null)
        {
            Data.m_GetState = CSFriendData.GetState.CanGet;
            SetFriendNote_Friend(true);
            if (CSInterfaceFriend.s_instance != null)
            {
                CSInterfaceFriend.s_instance.ReShow();
            }
        }
    }

    /// <summary>
    /// Builds a friend entry in the server's key format ("f_auid", "f_name" and so on) for the
    /// offline replies and the Test helpers.
    /// </summary>
    public System.Collections.Hashtable NewFriendData(string UID, string Name, int Lv, long LoginTime, string RoleIcon,  int GiveState, int GetState = 0)
    {
        System.Collections.Hashtable AddData = new System.Collections.Hashtable();
        AddData.Add("f_auid", UID);
        AddData.Add("f_name", Name);
        AddData.Add("f_lv", Lv);
        AddData.Add("f_ltime", LoginTime);
        AddData.Add("f_rid", RoleIcon);
        AddData.Add("give_flag", GiveState);
        AddData.Add("receive_flag", GetState);
        return AddData;
    }
    /// <summary>
    /// Copies reply fields, casting the numeric flags straight to the GiveState and GetState enums.
    /// </summary>
    public CSFriendData NewFriend(CSRespondData.FriendData _Data)
    {
        CSFriendData NewData = new CSFriendData();
        NewData.m_UID = _Data.uid;
        NewData.m_Name = _Data.name;
        NewData.m_Lv = _Data.lv;
        NewData.m_LoginTime = _Data.ltime;
        NewData.m_RoleIcon = _Data.rid;
        NewData.m_GiveState = (CSFriendData.GiveState)_Data.give_flag;
        NewData.m_GetState = (CSFriendData.GetState)_Data.receive_flag;

        return NewData;
    }

    /// <summary>
    /// Empties the friend list before asking, so it stays empty until the reply arrives. Offline,
    /// seven generated friends are sent, each with a login time of (now − 1 to 29 days) × 1000 ms.
    /// </summary>
    public void GetFriendDataFromServer(System.Action GetFriendDataCB)
    {
        m_FriendDataCB = GetFriendDataCB;
        m_FriendData.Clear();
        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList BlockData = new System.Collections.ArrayList();
            for (int i = 0; i < 7; i++)
            {
                BlockData.Add(NewFriendData(UnityEngine.Random.Range(100000, 199999).ToString(), "Friend" + i.ToString(), UnityEngine.Random.Range(10, 29), (GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000, (1100000 + UnityEngine.Random.Range(1, 6)).ToString(), UnityEngine.Random.Range(0, 2), UnityEngine.Random.Range(0, 3)));
            }
            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("list", BlockData);
        }

        GetFriendC2S.Send(QueryTable);
    }

    /// <summary>
    /// Adds each reply entry through AddFriend; the callback runs and is cleared on error too.
    /// </summary>
    public void GetFriendDataOK(int Error,System.Collections.Generic.List<CSRespondData.FriendData> Result)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetFriend_" + Error.ToString()), 3f);
        }
        else
        {
            foreach (CSRespondData.FriendData Data in Result)
            {
                AddFriend(Data);
            }
        }

        if (m_FriendDataCB != null)
        {
            m_FriendDataCB();
            m_FriendDataCB = null;
        }
    }

    /// <summary>
    /// Same pattern as GetFriendDataFromServer for pending requests, with five generated entries
    /// offline.
    /// </summary>
    public void GetFriendRequestDataFromServer(System.Action GetFriendRequestDataCB)
    {
        m_FriendRequestDataCB = GetFriendRequestDataCB;
        m_FriendRequestData.Clear();
        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList BlockData = new System.Collections.ArrayList();
            for (int i = 0; i < 5; i++)
            {
                BlockData.Add(NewFriendData(UnityEngine.Random.Range(100000, 199999).ToString(),"Request" + i.ToString(),UnityEngine.Random.Range(10, 29), (GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000,(1100000 + UnityEngine.Random.Range(1, 6)).ToString(),0,0));
            }
            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("list", BlockData);
        }

        GetAskAddFriendC2S.Send(QueryTable);
    }
    /// <summary>
    /// A null result with no error skips the loop; the request notice is raised only when at least
    /// one request is pending after the merge.
    /// </summary>
    public void GetFriendRequestDataOK(int Error, System.Collections.Generic.List<CSRespondData.FriendData> Result)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetFriendInfo_" + Error.ToString()), 3f);
        }
        else if (Result != null)
        {
            foreach (CSRespondData.FriendData Data in Result)
            {
                CSFriendData Temp = NewFriend(Data);
                AddFriendRequest(Temp);
            }

            if (m_FriendRequestData.Count > 0)
            {
                SetFriendNote_Request(true);
            }
        }

        if (m_FriendRequestDataCB != null)
        {
            m_FriendRequestDataCB();
            m_FriendRequestDataCB = null;
        }
    }

    /// <summary>
    /// Sends a generated entry with type 1 and action 1, the values NoticeUpdateFriend reads as a
    /// request removal.
    /// </summary>
    void TestAddFriend()
    {
        System.Collections.Hashtable AddData = NewFriendData(UnityEngine.Random.Range(300000, 399999).ToString(), "Add", UnityEngine.Random.Range(10, 29), (GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000,(1100000 + UnityEngine.Random.Range(1, 6)).ToString(),0,0);
        AddData.Add("type", 1);
        AddData.Add("action", 1);
        NoticeUpdateFriendC2S.Send(AddData);
    }
    /// <summary>
    /// Sends a friend-removal notice for the first friend in enumeration order only.
    /// </summary>
    void TestRemoveFriend()
    {
        foreach (System.Collections.Generic.KeyValuePair<string,CSFriendData> Data in m_FriendData)
        {
            System.Collections.Hashtable RemoveData = new System.Collections.Hashtable();
            RemoveData.Add("type", 0);
            RemoveData.Add("action", 1);
            RemoveData.Add("f_auid",Data.Value.m_UID);
            NoticeUpdateFriendC2S.Send(RemoveData);
            break;
        }
    }

    /// <summary>
    /// Sends a generated request-add notice (type 1, action 0).
    /// </summary>
    void TestRequestFriend()
    {
        System.Collections.Hashtable AddData = NewFriendData(UnityEngine.Random.Range(300000, 399999).ToString(), "Add", UnityEngine.Random.Range(10, 29), (GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000, (1100000 + UnityEngine.Random.Range(1, 6)).ToString(), 0, 0);
        AddData.Add("type", 1);
        AddData.Add("action", 0);
        NoticeUpdateFriendC2S.Send(AddData);
    }
    /// <summary>
    /// Takes its UID from the friend dictionary, not the request dictionary, and stops after the
    /// first entry.
    /// </summary>
    void TestRemoveRequestFriend()
    {
        foreach (System.Collections.Generic.KeyValuePair<string, CSFriendData> Data in m_FriendData)
        {
            System.Collections.Hashtable RemoveData = new System.Collections.Hashtable();
            RemoveData.Add("type", 1);
            RemoveData.Add("action", 1);
            RemoveData.Add("f_auid", Data.Value.m_UID);
            NoticeUpdateFriendC2S.Send(RemoveData);
            break;
        }
    }

    /// <summary>
    /// Sends a gift notice for the first friend only.
    /// </summary>
    void TestFriendGiveAp()
    {
        foreach (System.Collections.Generic.KeyValuePair<string, CSFriendData> Data in m_FriendData)
        {
            System.Collections.Hashtable RemoveData = new System.Collections.Hashtable();
            RemoveData.Add("f_auid", Data.Value.m_UID);
            NoticeFriendGvieC2S.Send(RemoveData);
            break;
        }
    }
    // ----------------

    // ServerMsg ----------------
    private System.Collections.ArrayList m_MessageList = new System.Collections.ArrayList();
    /// <summary>
    /// Handler for server pushes; error −1 is ignored. Before login completes, the codes are queued
    /// (record mode) instead of run.
    /// </summary>
    private void GetServerMsg(int Error, System.Collections.ArrayList Message)
    {
        if (Error != -1)
        {
            ServerMessageEvent(Message, !s_instance.LoginComplete);
        }
    }

    /// <summary>
    /// Runs the queued codes; ServerMessageEvent then swaps in a new empty queue because record
    /// mode is off.
    /// </summary>
    public void RunServerMsg()
    {
        ServerMessageEvent(m_MessageList, false);
    }

    /// <summary>
    /// Applies server push codes. Each element is unboxed as double, so lists must hold doubles. In
    /// record mode every code except 0 and 1 is queued and skipped; those two act at once. Sign-in
    /// and gacha refreshes are collected in flags and run once after the loop. During replay
    /// _Message is m_MessageList itself; with record mode off nothing is added to it while
    /// iterating, and it is replaced at the end.
    /// </summary>
    void ServerMessageEvent(System.Collections.ArrayList _Message,bool _Record)
    {
        bool GetMailEvent = false;
        bool GachaEvent = false;

        foreach (double Message in _Message)
        {
            UnityEngine.Debug.Log("GetServerMsg " + Message.ToString());

            // 登入完成前先記錄事件，登入完成後再執行
            if (_Record && (int)Message != 0 && (int)Message != 1)
            {
                // Queued values keep their double type, which the replay loop relies on.
                m_MessageList.Add(Message);
                continue;
            }

            switch ((int)Message)
            {
                // Shows a blocking message whose only action returns to the login screen.
                case 0: // 斷線免費登出
                    CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("MsgServer"), delegate ()
                    {
                        CSNetworkManager.s_instance.BackLogin(true, "Server close !!!!!!!!");
                    }, false, int.MaxValue);
                    break;
                // Only sets the static flag; no other state changes for this code.
                case 1: // 重複登入即時登出
                    s_anotherForceLogin = true;
                    break;
                // Codes 2 and 3 act the same: clear the lottery items and flag a normal-pool
                // refresh for after the loop.
                case 2: // 抽卡重置(日常)
                    m_LotteryItemArray.Clear();
                    CSInterfaceLottery.LotteryReNewType = CSInterfaceLottery.LotteryType.Normal;
                    GachaEvent = true;
                    break;
                case 3: // 抽卡重置(從後端讀檔之後自動更新)
                    m_LotteryItemArray.Clear();
                    CSInterfaceLottery.LotteryReNewType = CSInterfaceLottery.LotteryType.Normal;
                    GachaEvent = true;
                    break;
                // Each store-refresh code clears one store list; the store screen re-initialises
                // only when it is showing that store type.
                case 5: // 商店刷新(每周)
                    m_StoreItemArray_PVP.Clear();
                    if (CSInterfaceStore.s_instance != null && CSInterfaceStore.s_StoreType == StoreType.PVP)
                    {
                        CSInterfaceStore.s_instance.Init();
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                    }
                    break;
                case 6: // 商店刷新(每日)
                    m_StoreItemArray_Normal.Clear();
                    if (CSInterfaceStore.s_instance != null && CSInterfaceStore.s_StoreType == StoreType.Normal)
                    {
                        CSInterfaceStore.s_instance.Init();
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                    }
                    // The daily store refresh also queues an UpdateStore reaction for the role
                    // display.
                    AddRoleInteractiveData(CSRoleInteractiveType.UpdateStore, 0);
                    break;
                case 7: // 買AP(每天零時)
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyAP, 0);
                    break;
                case 8: // 買練點(每天零時)
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.TrainingPoint, 0);
                    break;
                case 9: // 換金手指
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.ChangeCoin, 0);
                    if (CSInterfaceChangeCoin.s_instance != null)
                    {
                        CSInterfaceChangeCoin.s_instance.Init();
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                    }
                    break;
                case 10: // 清除偵探竊取的零件(每天零時)
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.SlotRemove, 0);
                    break;
                case 11: // 每日章節資料重置(每天零時)
                    CSDatabase.instance.ResetDailyChapterData();
                    if (CSInterfaceMapInfo.s_instance != null)
                    {
                        CSInterfaceMapInfo.s_instance.Reset();
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                    }
                    break;
                // Refills the daily special and outside counts to their caps, then requests
                // today's open chapters.
                case 12: // 取得本日開放章節
                    for (int i = 0; i < m_SpecialTimes.Count; i++)
                    {
                        m_SpecialTimes[i] = s_SpecialMaxTime;
                    }

                    for (int i = 0; i < m_OutSideTimes.Count; i++)
                    {
                        m_OutSideTimes[i] = s_OutSideMaxTime;
                    }

                    GetTodayOpenChapter(null);
                    break;
                case 13: // 每日NPC出現次數(每天零時)
                    m_BattleNpcTimes = s_BattleNpcTimesMax;
                    break;
                case 14: // 競技場次數和CD(每天零時)
                    // Refills the daily arena count to s_PVP_TimesMax and zeroes both arena cost
                    // counters.
                    m_PVP_Times = s_PVP_TimesMax;
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_CD, 0);
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_Times, 0);
                    if (CSInterfacePVP.s_instance != null)
                    {
                        CSInterfacePVP.s_instance.UpdateTimes();
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                    }
                    break;
                case 15: // 每日任務重置(每天零時)
                    // Daily missions go back to Doing; the mission screen re-initialises only
                    // outside the tutorial, but its button icon updates either way.
                    ClearDailyMission();
                    if (!CSTutorialManager.Instance.IsInTutorial() && CSInterfaceMission.s_instance != null)
                    {
                        CSInterfaceMission.s_instance.Init();
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                    }
                    if (CSInterfaceMission.s_instance != null)
                    {
                        CSInterfaceMission.s_instance.UpdateButtonIcon();
                    }
                    break;
                case 16: // 簽到贈品可領取
                    m_SignInCanGet = true;
                    if (CSInterfaceLobby.s_instance != null)
                    {
                        CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.SIGNIN_REWARD, m_SignInCanGet);
                    }
                    break;
                case 17: // 簽到清除
                    // Sets the flag that makes the block after the loop refetch sign-in data.
                    GetMailEvent = true;
                    m_SignInCanGet = true;
                    m_AccSignIn = 0;
                    break;
                case 18: // 抽卡次數
                    // Restores the daily normal draw count from s_LotteryTimes_Normal.
                    m_LotteryTimes_Normal = s_LotteryTimes_Normal;
                    break;
                case 20: // cost時間更新
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyBlood, 0);
                    break;
                case 21: // 郵件收取
                    GetMailEvent = true;
                    break;
                case 22: // IAP更新
                    // Empties the product table; an open IAP screen re-initialises from it.
                    ClearIapList();
                    if (CSInterfaceIAP.s_instance != null)
                    {
                        CSInterfaceIAP.s_instance.Init();
                    }
                    break;
                case 23: // 章節資料更新
                    GetTodayOpenChapter(null);
                    break;
                case 24: // vip掉month
                    // SubMonth lowers the month count without recomputing the VIP tier.
                    SubMonth();
                    break;
                case 25: // 菁英章節商店刷新(每周)
                    m_StoreItemArray_Elite.Clear();
                    if (CSInterfaceStore.s_instance != null && CSInterfaceStore.s_StoreType == StoreType.Elite)
                    {
                        CSInterfaceStore.s_instance.Init();
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                    }
                    break;
                case 26: // 清空菁英次數
                    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.EliteBattleReset, 0);
                    break;
                case 27: // 好友一天的狀態重置
                    ClearFriendDayData();
                    if (CSInterfaceFriend.s_instance != null)
                    {
                        CSInterfaceFriend.s_instance.UpdateFriendButtonState();
                    }
                    break;
                case 28: // 日常轉蛋活動匯率更新
                    // Codes 28 and 29 only flag a normal-pool refresh, without clearing the
                    // lottery item list.
                    CSInterfaceLottery.LotteryReNewType = CSInterfaceLottery.LotteryType.Normal;
                    GachaEvent = true;
                    break;
                case 29: // 日常轉蛋活動匯率更新
                    CSInterfaceLottery.LotteryReNewType = CSInterfaceLottery.LotteryType.Normal;
                    GachaEvent = true;
                    break;
            }
        }

        // Codes 17 and 21 both lead to a sign-in data refetch, after which an open sign-in screen
        // re-initialises. Otherwise, while a sign-in reward is claimable and that screen is open,
        // ClickGet runs on it; m_SignInCanGet may have been set by the login reply or an earlier
        // message, not only by this batch.
        if (GetMailEvent)
        {
            GetSignInDataFromServer(delegate ()
            {
                if (CSInterfaceSignInReward.s_instance != null)
                {
                    CSInterfaceSignInReward.s_instance.Init();
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                }
            });
        }
        else
        {
            if (m_SignInCanGet)
            {
                if (CSInterfaceSignInReward.s_instance != null)
                {
                    CSInterfaceSignInReward.s_instance.ClickGet();
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
                }
            }
        }

        // Lottery refreshes run only when the lottery screen exists; GachaType is reset to 0
        // before Init.
        if (GachaEvent)
        {
            if (CSInterfaceLottery.s_instance != null)
            {
                GachaType = 0;
                CSInterfaceLottery.s_instance.Init();
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload"), 2f);
            }
        }

        // A replay empties the queue by replacing it; a recording pass keeps the codes it just
        // queued.
        if (!_Record)
        {
            m_MessageList = new System.Collections.ArrayList();
        }
    }
    // ----------------

    public System.Collections.Generic.List<string> m_IAP_BuyList = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Products keyed by product id, filled by GetIapDataOK and emptied by GetIapDataFromServer and
    /// ClearIapList.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, CSIAP> m_IAPData = new System.Collections.Generic.Dictionary<string, CSIAP>();

    public static string s_DmmProductId;
    public static string s_DmmOrderId;

    /// <summary>
    /// Sets m_Month directly, so ResetVipData does not run and m_VIP keeps its last tier until
    /// Month is set again; the product table is kept.
    /// </summary>
    public void ClearIAP()
    {
        m_Month = 0;
        m_IAP_BuyList.Clear();
    }

    public void ClearIapList()
    {
        m_IAPData.Clear();
    }

    /// <summary>
    /// Records the product's note, not its id, because CheckIsFirstIap compares notes. The product
    /// must be in m_IAPData, since the lookup result is dereferenced.
    /// </summary>
    public void AddFirstIap(string ID)
    {
        ID = GetIAPData(ID).m_Note;
        m_IAP_BuyList.Add(ID);
    }

    /// <summary>
    /// True when the product's note is already in the buy list, meaning this product was bought
    /// before; a "1" entry anywhere in the list makes it true for every product.
    /// </summary>
    public bool CheckIsFirstIap(string ID)
    {
        ID = GetIAPData(ID).m_Note;

        foreach (string BuyData in m_IAP_BuyList)
        {
            if (BuyData == "1")
            {
                return true; // 排除未綁id
            }
            if (BuyData == ID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the product whose vip field is 30; GetIapDataOK copies that field into m_IsMonth.
    /// </summary>
    public CSIAP GetMonthIAP()
    {
        foreach (System.Collections.Generic.KeyValuePair<string, CSIAP> Data in m_IAPData)
        {
            if (Data.Value.m_IsMonth == 30)
            {
                return Data.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Also sets m_AccSignIn from signin_times, as SetSignInData does; the buy list becomes the
    /// login result's own list object.
    /// </summary>
    public void SetIapData(CSRespondData.LoginResult result)
    {
        m_AccSignIn = result.player.signin_times;
        m_IAP_BuyList = result.player.frist_buy_iapb;
    }

    System.Action m_GetIapDataCB;
    /// <summary>
    /// Product-list type passed to GetIapbInfoC2S and IAPBC2S; GetIapDataFromServer sets it to 1.
    /// </summary>
    int m_IapType;

    /// <summary>
    /// Empties the product table before asking. With IAP turned off in CSIAPManager the callback
    /// runs at once; otherwise it runs after GetIapDataOK and, where billing is supported, after
    /// the store's product query reports back. Offline, seven products are sent in reply format.
    /// </summary>
    public void GetIapDataFromServer(System.Action GetIapDataCB)
    {
        m_IAPData.Clear();
        m_GetIapDataCB = GetIapDataCB;

        // The early return still runs the callback, so the caller's flow continues with an empty
        // product table.
        if (CSIAPManager.instance.m_IsUseIAP == false)
        {
            DoGetIapDataCallback();
            return;
        }

        m_IapType = 1;
        m_IapType = 1;
        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            UnityEngine.Debug.Log("IAP_TEST");
            System.Collections.ArrayList Replay = new System.Collections.ArrayList();
            Replay.Add(NewIapData("mono.gp_dia175", "9098001", "70", 175, 350, 0, "UI_Money_01", 0, 0, 0));
            Replay.Add(NewIapData("mono.gp_dia260", "9098002", "100", 260, 520, 0, "UI_Money_02", 0, 0, 0));
            Replay.Add(NewIapData("mono.gp_dia650", "9098003", "250", 650, 1300, 0, "UI_Money_03", 0, 0, 0));
            Replay.Add(NewIapData("mono.gp_dia1220", "9098004", "450", 1220, 2440, 0, "UI_Money_04", 0, 0, 0));
            Replay.Add(NewIapData("mono.gp_dia2700", "9098005", "1000", 2700, 5400, 0, "UI_Money_05", 0, 0, 0));
            Replay.Add(NewIapData("mono.gp_dia3750", "9098006", "1500", 4500, 7500, 0, "UI_Money_06", 0, 0, 0));
            Replay.Add(NewIapData("mono.gp_dia8400", "9098007", "3000", 8400, 16800, 0, "UI_Money_07", 0, 0, 0));

            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("list", Replay);
        }
        GetIapbInfoC2S.Send(m_IapType, QueryTable);
    }

    /// <summary>
    /// Builds one product in reply format; first_percentage is always 200 and price is set equal to
    /// coin.
    /// </summary>
    System.Collections.Hashtable NewIapData(string id,string name,string note,int coin,int first_coin,int preferential,string icon,int vip,int hiden,float activity_coin)
    {
        System.Collections.Hashtable Data = new System.Collections.Hashtable();
        Data.Add("id", id);
        Data.Add("name", name);
        Data.Add("note", note);
        Data.Add("coin", coin);
        Data.Add("first_coin", first_coin);
        Data.Add("first_percentage", 200);
        Data.Add("icon", icon);
        Data.Add("vip", vip);
        Data.Add("hiden", hiden);
        Data.Add("preferential", preferential);
        Data.Add("activity_coin", activity_coin);
        Data.Add("price", coin);
        return Data;
    }

    /// <summary>
    /// Handler for the product list. Each entry becomes a CSIAP, with hiden and preferential turned
    /// into booleans (non-zero is true), upserted by id. Where billing is supported, the callback
    /// waits for CSIAPManager.QueryProductList, whose success or failure handler calls
    /// DoGetIapDataCallback; otherwise it runs now. On error it runs immediately.
    /// </summary>
    public void GetIapDataOK(int Error, CSRespondData.IapAllData Result)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetIapbInfo_" + Error.ToString()), 3f);
            DoGetIapDataCallback();
        }
        else
        {
            foreach (CSRespondData.IapData Data in Result.list)
            {
                CSIAP TempIap = new CSIAP();
                TempIap.m_ID = Data.id;
                TempIap.m_ItemName = CSLocalization.Get(Data.name);
                TempIap.m_Description = CSLocalization.Get(Data.note);
                TempIap.m_Value_Second = Data.coin;
                TempIap.m_Value_First = Data.first_coin;
                TempIap.m_Bonus_First = Data.first_percentage;
                TempIap.m_Bonus = Data.preferential;
                TempIap.m_Icon = Data.icon;
                TempIap.m_ActivityAdd = Data.activity_coin;
                TempIap.m_Note = Data.note;
                TempIap.m_Price = Data.price;
                TempIap.m_IsMonth = Data.vip;

                if (Data.hiden == 0)
                {
                    TempIap.m_IsHide = false;
                }
                else
                {
                    TempIap.m_IsHide = true;
                }

                if (Data.preferential == 0)
                {
                    TempIap.m_IsOnSale = false;
                }
                else
                {
                    TempIap.m_IsOnSale = true;
                }

                if (m_IAPData.ContainsKey(TempIap.m_ID) == false)
                {
                    m_IAPData.Add(TempIap.m_ID, TempIap);
                }
                else
                {
                    m_IAPData[TempIap.m_ID] = TempIap;
                }
            }

            if (CSIAPManager.isBillingSupported)
            {
                System.Collections.Generic.List<CSIAP> ProductList = GetAllIAPData();
                string[] m_ProductID = new string[ProductList.Count];
                for (int i = 0; i < ProductList.Count; i++)
                {
                    m_ProductID[i] = ProductList[i].m_ID;
                }
                CSIAPManager.QueryProductList(m_ProductID);
            }
            else
            {
                DoGetIapDataCallback();
            }
        }
    }

    /// <summary>
    /// Ignores IsSupport and restarts the game through CSSceneManager.
    /// </summary>
    public void IAP_Change(bool IsSupport)
    {
        CSSceneManager.s_instance.ResetGame(true, true, "IAP_Change !!!!!!!!!", 1);
    }

    #region GooglePurchase

    /// <summary>
    /// Pending store purchases, rebuilt after each successful product query.
    /// </summary>
    System.Collections.Generic.List<CSIAPManager.TransactionInfo> m_TransactionInfoList = new System.Collections.Generic.List<CSIAPManager.TransactionInfo>();
    /// <summary>
    /// Turned off while pending purchases are replayed so their errors show no messages, and back
    /// on when the replay ends.
    /// </summary>
    public bool m_ShowErrorMessage = true;
    CSIAP m_IAP;
    CSIAPManager.TransactionInfo m_TransactionInfo;

    /// <summary>
    /// After a product query succeeds, each purchase the store still holds becomes a
    /// TransactionInfo. If any exist they are replayed one at a time through DoPurchase, and the
    /// data callback waits until the last one is done; otherwise the callback runs now.
    /// </summary>
    void OnQueryProductListSucceeded(System.Collections.Generic.List<CSIAPManager.ProductInfo> productInfoList)
    {
        m_TransactionInfoList.Clear();

        if (CSIAPManager.s_purchases != null && CSIAPManager.s_purchases.Count > 0)
        {
            foreach (GooglePurchase item in CSIAPManager.s_purchases)
            {
                CSIAPManager.TransactionInfo Transaction = new CSIAPManager.TransactionInfo();
                Transaction.productIdentifier = item.productId;
                Transaction.transactionIdentifier = item.orderId;
                Transaction.signature = item.signature;
                Transaction.originalJson = item.originalJson;

                m_TransactionInfoList.Add(Transaction);
            }
        }

        if (m_TransactionInfoList.Count > 0)
        {
            UnityEngine.Debug.Log("********************** 有尚未處理完成的交易 " + m_TransactionInfoList.Count);

            m_TransactionIndex = 0;
            m_DoPurchase = true;
            m_ShowErrorMessage = false;

            DoPurchase();
        }
        else
        {
            DoGetIapDataCallback();
        }
    }

    /// <summary>
    /// Index of the next pending purchase, and whether a replay is running.
    /// </summary>
    int m_TransactionIndex;
    bool m_DoPurchase;
    /// <summary>
    /// Sends the next pending purchase for verification; OnIAPBRespond calls this again while
    /// m_DoPurchase is set. Example with two pending: index 0 is sent, its reply sends index 1, and
    /// the next reply finds index 2 ≥ 2, ends the replay and runs the callback.
    /// </summary>
    void DoPurchase()
    {
        if (m_TransactionIndex >= m_TransactionInfoList.Count)
        {
            UnityEngine.Debug.Log("************* DoPurchase 處理未完成的交易結束");
            m_DoPurchase = false;
            m_ShowErrorMessage = true;
            DoGetIapDataCallback();
            return;
        }

        UnityEngine.Debug.Log("************* DoPurchase 處理未完成的交易 " + m_TransactionIndex);
        m_TransactionInfo = m_TransactionInfoList[m_TransactionIndex];
        m_TransactionIndex++;
        SendPurchaseSucceeded();
    }

    /// <summary>
    /// A failed product query still releases the waiting data callback.
    /// </summary>
    void OnQueryProductListFailed(string error)
    {
        DoGetIapDataCallback();
    }
    #endregion

    /// <summary>
    /// Runs the stored product-data callback at most once per request.
    /// </summary>
    void DoGetIapDataCallback()
    {
        if (m_GetIapDataCB != null)
        {
            m_GetIapDataCB();
            m_GetIapDataCB = null;
        }
    }

    /// <summary>
    /// First product with that note in dictionary enumeration order, or null.
    /// </summary>
    public CSIAP GetIAPDataByNote(string note)
    {
        foreach (System.Collections.Generic.KeyValuePair<string, CSIAP> Data in m_IAPData)
        {
            if (Data.Value.m_Note == note)
            {
                return Data.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Null for a null or empty id and for an unknown id, which is also logged.
    /// </summary>
    public CSIAP GetIAPData(string id)
    {
        if (string.IsNullOrEmpty(id)) { return null; }

        if (m_IAPData.ContainsKey(id) == false)
        {
            UnityEngine.Debug.Log("can not found iap:" + id);
            return null;
        }

        return m_IAPData[id];
    }

    /// <summary>
    /// Returns a new list, so callers can change it without touching m_IAPData.
    /// </summary>
    public System.Collections.Generic.List<CSIAP> GetAllIAPData()
    {
        System.Collections.Generic.List<CSIAP> AllIAP = new System.Collections.Generic.List<CSIAP>();
        foreach (System.Collections.Generic.KeyValuePair<string, CSIAP> Data in m_IAPData)
        {
            AllIAP.Add(Data.Value);
        }
        return AllIAP;
    }

    /// <summary>
    /// Shows the wait overlay, reports the charge request to CSTalkingData outside sandbox mode,
    /// and starts the store purchase; the result arrives through OnPurchaseSucceeded or
    /// OnPurchaseFailed.
    /// </summary>
    public void PurchaseProduct(CSIAP Data)
    {
        UnityEngine.Debug.Log("***************** PurchaseProduct " + Data.m_ID);

        CSMessageWaitServer.s_instance.SetVisible(true);

        if (!CSIAPManager.instance.isSandBox && CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnChargeRequest(Data);
        }

        CSIAPManager.PurchaseProduct(Data.m_ID, string.Empty);
    }

    /// <summary>
    /// Offline verification path: completes mission "3006901" if it is in progress, then builds the
    /// IAPB reply locally and sends it.
    /// </summary>
    void ClientTestIapResult()
    {
        // 模擬完成購買任務
        CSDatabase.MissionInfo Info = CSDatabase.instance.GetMissionInfoById("3006901");
        if (Info != null)
        {
            if (Info.m_State == CSDatabase.MissionState.Doing)
            {
                System.Collections.ArrayList Data = new System.Collections.ArrayList();
                Data.Add("3006901");
                SetMissionFromServer(Data);
            }
        }

        System.Collections.Hashtable testGameResult = new System.Collections.Hashtable();
        testGameResult.Add("res", "0");

        // Needs m_TransactionInfo from OnPurchaseSucceeded or DoPurchase and a product that exists
        // in m_IAPData.
        m_IAP = GetIAPData(m_TransactionInfo.productIdentifier);

        // A product bought before grants m_Value_Second plus m_ActivityAdd; a first purchase
        // grants m_Value_First.
        if (CheckIsFirstIap(m_IAP.m_ID))
        {
            testGameResult.Add("coin", m_IAP.m_Value_Second + m_IAP.m_ActivityAdd);
        }
        else
        {
            testGameResult.Add("coin", m_IAP.m_Value_First);
        }

        // vip_times is the current Month plus the product's m_IsMonth, e.g. 10 + 30 = 40.
        testGameResult.Add("vip_times", Month + m_IAP.m_IsMonth);
        testGameResult.Add("tp_time", GetNowTime() * 1000);
        testGameResult.Add("purchaseID", m_IAP.m_ID);

        IAPBC2S.Send(m_IapType, string.Empty, string.Empty, string.Empty, testGameResult);
    }

    /// <summary>
    /// Store purchase success: hides the overlay, keeps the product and transaction for the
    /// verification reply, and reports the charge outside sandbox mode. Offline, or when
    /// CSIAPManager is not waiting for a server result, verification is sent at once; otherwise
    /// this only logs.
    /// </summary>
    void OnPurchaseSucceeded(CSIAPManager.TransactionInfo info)
    {
        UnityEngine.Debug.Log("***************** OnPurchaseSucceeded");
        CSMessageWaitServer.s_instance.SetVisible(false);
        m_IAP = GetIAPData(info.productIdentifier);
        m_TransactionInfo = info;

        if (m_IAP != null)
        {
            if (CSIAPManager.instance.isSandBox == false)
            {
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnChargeSuccess(m_IAP);
                }
            }
        }

        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            SendPurchaseSucceeded();
            return;
        }

        if (CSIAPManager.s_IsWaitServerResult == false)
        {
            SendPurchaseSucceeded();
        }
        else
        {
            UnityEngine.Debug.Log("***************** Waiting server result");
        }
    }

    /// <summary>
    /// Maps the store error text to a message: "PayCancel" and any text containing "-1005" show the
    /// cancel message, while "PayFailed" and everything else show the failure message; all but
    /// "PayCancel" are also reported to CSTalkingData.
    /// </summary>
    void OnPurchaseFailed(string error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error.Equals("PayCancel"))
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseCancel"), 3f);
        }
        else if (error.Equals("PayFailed"))
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("充值", "SDK", "失敗");
            }
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseFailed"), 3f);
        }
        else if (error.Contains("-1005"))
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("充值", "server", "取消 " + error);
            }
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseCancel"), 3f);
        }
        else
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("充值", "server", "失敗 " + error);
            }
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseFailed"), 3f);
        }

        UnityEngine.Debug.Log("***************** OnPurchaseFailed " + error);
    }

    /// <summary>
    /// Sends the current transaction for server verification with the overlay shown. Offline it
    /// runs ClientTestIapResult. Otherwise packageName, productId and purchaseToken are read from
    /// the purchase's original JSON through MiniJSON; if the JSON lacks any of them, empty strings
    /// are sent instead.
    /// </summary>
    public void SendPurchaseSucceeded()
    {
        UnityEngine.Debug.Log("************** PurchaseSucceeded");

        CSMessageWaitServer.s_instance.SetVisible(true);
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            ClientTestIapResult();
            return;
        }

        System.Collections.Hashtable hash = MiniJSON.jsonDecode(m_TransactionInfo.originalJson) as System.Collections.Hashtable;
        if (hash == null || !hash.ContainsKey("packageName") || !hash.ContainsKey("productId") || !hash.ContainsKey("purchaseToken"))
        {
            IAPBC2S.Send(m_IapType, string.Empty, string.Empty, string.Empty, null);
            return;
        }

        string package = hash["packageName"].ToString();
        string productID = hash["productId"].ToString();
        string purchaseToken = hash["purchaseToken"].ToString();

        IAPBC2S.Send(m_IapType, purchaseToken, productID, package, null);
    }

    /// <summary>
    /// Verification reply. On success it reports the pay order when connected, stops on a pay order
    /// already handled, consumes the store product, applies VIP months and training-point time
    /// unless they equal int.MaxValue or long.MaxValue, shows a success message, adds the coins and
    /// refreshes the IAP screen. On error 1020 the product is consumed too. Afterwards the charge
    /// amount is reported and the pending-purchase replay continues.
    /// </summary>
    public void OnIAPBRespond(int error, CSRespondData.IAP result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error == 0)
        {
            if (CSNetworkManager.s_NowNetwork.m_Connection && !string.IsNullOrEmpty(result.pay_order))
            {
                ReportIAPBC2S.Send(result.pay_order, null);
            }

            // A duplicate pay order returns here, before coins are credited and before the replay
            // step at the end of this method.
            if (CheckProducte(result))
            {
                return;
            }

            if (m_TransactionInfo != null)
            {
                CSIAPManager.ConsumeProduct(m_TransactionInfo.productIdentifier);
            }

            // Setting Month runs ResetVipData, so the VIP tier follows the new month count.
            if (result.vip_times != int.MaxValue)
            {
                Month = result.vip_times;
            }

            if (result.tp_time != long.MaxValue)
            {
                m_PKHallRoad.PT_Time = result.tp_time;
            }

            CSIAP IAP = s_instance.GetIAPData(result.purchaseID);

            if (IAP != null)
            {
                string temp = string.Empty;
                // Month products show the new month total; other products show the coins granted
                // and record the purchase by note.
                if (IAP.m_IsMonth > 0)
                {
                    temp = Localization.Get("IAP_MonthSuccess");
                    temp = temp.Replace("##", CSMessage.s_Color + Month.ToString() + "[-]");
                }
                else
                {
                    temp = Localization.Get("IAP_Success");
                    temp = temp.Replace("##", CSMessage.s_Color + result.coin.ToString() + "[-]");

                    AddFirstIap(IAP.m_ID);
                }
                CSMessageClick.s_instance.OnMessageDisplay(temp, null, true, int.MaxValue);
            }
            // Coins are added even when the product id is not in m_IAPData.
            m_PKHallRoad.Coin_Virtual += result.coin;
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnReward("IAP", result.coin);
            }

            if (CSInterfaceIAP.s_instance != null)
            {
                CSInterfaceIAP.s_instance.ProductFinish();
            }
        }
        else
        {
            if (m_ShowErrorMessage)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("IAPB_" + error.ToString()), 3f);
            }

            // Error 1020 consumes the store product as a success does, but grants nothing.
            if (error == 1020)
            {
                if (m_TransactionInfo != null)
                {
                    CSIAPManager.ConsumeProduct(m_TransactionInfo.productIdentifier);
                }
            }
        }

        if (m_TransactionInfo != null)
        {
            if (CSTalkingData.s_instance != null)
            {
                CSIAP TempIAP = s_instance.GetIAPData(result.purchaseID);

                if (TempIAP != null)
                {
                    CSTalkingData.s_instance.OnEvent("充值", "金額", TempIAP.m_Price.ToString() );
                }
            }
        }

        // Continues the pending-purchase replay, if one is running.
        if (m_DoPurchase)
        {
            DoPurchase();
        }
    }

    System.Collections.Generic.Dictionary<string, CSRespondData.IAP> m_ProducteData = new System.Collections.Generic.Dictionary<string, CSRespondData.IAP>();
    /// <summary>
    /// True when the pay order was already seen; the first sighting is recorded and returns false,
    /// and an empty pay order is never recorded.
    /// </summary>
    bool CheckProducte(CSRespondData.IAP Data)
    {
        if (string.IsNullOrEmpty(Data.pay_order))
        {
            return false;
        }

        if (m_ProducteData.ContainsKey(Data.pay_order))
        {
            return true;
        }
        else
        {
            m_ProducteData.Add(Data.pay_order, Data);
        }
        return false;
    }

    // Invite ----------------
    public string m_SelfInviteCode = string.Empty;
    public string m_InputInviteCode = string.Empty;
    public int m_InviteCount = 0;
    System.Action m_GetInviteDataFromServerCB;

    /// <summary>
    /// The own invite code is the role's auid; an empty entertain_flag keeps the previous input
    /// code.
    /// </summary>
    public void SetInviteData(CSRespondData.LoginResult result)
    {
        m_SelfInviteCode = result.role.auid;
        m_InviteCount = result.player.entertain_times;

        if (result.player.entertain_flag.Length > 0)
        {
            m_InputInviteCode = result.player.entertain_flag;
        }
    }

    public void ClearInvoteCode()
    {
        m_SelfInviteCode = string.Empty;
        m_InputInviteCode = string.Empty;
        m_InviteCount = 0;
    }
    /// <summary>
    /// Updates the invite screen only when its object is active.
    /// </summary>
    public void UpdateInviteCount(int Count)
    {
        m_InviteCount = Count;
        if (CSInterfaceSettingInvite.s_instance != null)
        {
            if (CSInterfaceSettingInvite.s_instance.gameObject.activeSelf)
            {
                CSInterfaceSettingInvite.s_instance.UpdateInfo();
            }
        }
    }
    // ----------------

    // LotteryData ----------------

    public bool m_LotteryWithFree = false;
    public int m_LotteryTimes_Normal = 0;
    public long m_LotteryTime_Normal = 0;
    public int m_LotteryTimes_Virtual = 0;
    public long m_LotteryTime_Virtual = 0;
    public int m_LotteryAccTimes_Choice = 0;
    public int m_LotteryAccTimes_Cosplay = 0;
    /// <summary>
    /// Instance field despite the s_ prefix; server message 18 copies it into
    /// m_LotteryTimes_Normal.
    /// </summary>
    public int s_LotteryTimes_Normal = 5;

    /// <summary>
    /// Recovery times in the seconds that GetNowTime uses: 600 s is 10 minutes and 144000 s is 40
    /// hours.
    /// </summary>
    public static int s_RecoveryTime_LotteryNormal = 600;
    public static int s_RecoveryTime_LotteryVirtual = 144000;
    public static int s_LotteryFreeChooseTimes = 6;
    /// <summary>
    /// Raw item list from the last gacha reply; cleared by server messages 2 and 3 and before each
    /// reply is applied.
    /// </summary>
    public System.Collections.ArrayList m_LotteryItemArray = new System.Collections.ArrayList();
    /// <summary>
    /// Event ids from the gacha reply; a full refresh reads indices 0–2 (normal, virtual, choice or
    /// cosplay), a single-type refresh reads only index 0.
    /// </summary>
    public System.Collections.ArrayList GachaEventID = new System.Collections.ArrayList();
    public LotteryDetialItemArray m_LotteryItemArrayNormal = new LotteryDetialItemArray();
    public LotteryDetialItemArray m_LotteryItemArrayVirtual = new LotteryDetialItemArray();
    public LotteryDetialItemArray m_LotteryItemArrayChoice = new LotteryDetialItemArray();
    public LotteryDetialItemArray m_LotteryItemArrayCosplay = new LotteryDetialItemArray();
    /// <summary>
    /// 1 selects the choice pool and 2 the cosplay pool in the parse and download code;
    /// ServerMessageEvent sets it to 0 before the lottery screen re-initialises.
    /// </summary>
    public static int GachaType = 0;
    /// <summary>
    /// Banner sprites by download index: 0 normal, 1 virtual, 2 choice or cosplay.
    /// </summary>
    public UnityEngine.Sprite[] m_GachaEventImage = new UnityEngine.Sprite[3];

    void ClearLotteryData()
    {
        m_LotteryItemArray.Clear();
        m_GachaEventImage = new UnityEngine.Sprite[3];
    }

    /// <summary>
    /// Overwrites the cost of tier Times for that cost type; a missing tier is ignored.
    /// </summary>
    public void UpdateGachaCost(CSDatabase.CostType Type, int Times, int Value)
    {
        CSDatabase.CSCostData TempCost = CSDatabase.instance.GetCostDataByIndex(Type, Times, true);
        if (TempCost != null)
        {
            TempCost.m_Cost = Value;
        }
    }
    
    /// <summary>
    /// A zero draw timestamp means no recorded draw and is replaced by now minus the recovery time,
    /// so the free draw is ready at once. Example: now 100000 s and normal recovery 600 s give
    /// 99400, and GetLotteryFreeTime then returns 99400 + 600 − 100000 = 0.
    /// </summary>
    public void UpdateGacha(int gacha_cosplay_times, int gacha_choice_times, int gacha_normal_times, long gacha_normal_flag, int gacha_virtual_times, long gacha_virtual_flag)
    {
            m_LotteryAccTimes_Cosplay = gacha_cosplay_times;
            m_LotteryAccTimes_Choice = gacha_choice_times;

            m_LotteryTimes_Normal = gacha_normal_times;
            if (gacha_normal_flag == 0)
            {
                gacha_normal_flag = GetNowTime() - s_RecoveryTime_LotteryNormal;
            }
            m_LotteryTime_Normal = gacha_normal_flag;

            m_LotteryTimes_Virtual = gacha_virtual_times;
            if (gacha_virtual_flag == 0)
            {
                gacha_virtual_flag = GetNowTime() - s_RecoveryTime_LotteryVirtual;
            }
            m_LotteryTime_Virtual = gacha_virtual_flag;
    }

    /// <summary>
    /// Seconds until the next free draw; zero or negative means it is available. Types other than
    /// Normal and Virtual return long.MaxValue.
    /// </summary>
    public long GetLotteryFreeTime(CSInterfaceLottery.LotteryType Type)
    {
        long Time = long.MaxValue;
        switch (Type)
        {
            case CSInterfaceLottery.LotteryType.Normal:
                Time = m_LotteryTime_Normal + s_RecoveryTime_LotteryNormal - GetNowTime();
                break;
            case CSInterfaceLottery.LotteryType.Virtual:
                Time = m_LotteryTime_Virtual + s_RecoveryTime_LotteryVirtual - GetNowTime();
                break;
        }

        return Time;
    }

    public System.Action m_GetLotteryItemFromServerCB;
    /// <summary>
    /// Shows the overlay and requests gacha info; offline the reply carries six items, three event
    /// ids and three cost lists.
    /// </summary>
    public void GetLotteryItemFromServer(System.Action GetLotteryItemFromServerCB)
    {
        m_GetLotteryItemFromServerCB = GetLotteryItemFromServerCB;

        CSMessageWaitServer.s_instance.SetVisible(true);
        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList FakeReward = new System.Collections.ArrayList();
            FakeReward.Add(NewLobbyData("0102052", 1));
            FakeReward.Add(NewLobbyData("0105053", 1));
            FakeReward.Add(NewLobbyData("0106053", 1));
            FakeReward.Add(NewLobbyData("0105056", 1));
            FakeReward.Add(NewLobbyData("0102058", 1));
            FakeReward.Add(NewLobbyData("0106061", 1));

            System.Collections.ArrayList FakeEventID = new System.Collections.ArrayList();
            FakeEventID.Add("1");
            FakeEventID.Add("2");
            FakeEventID.Add("精選推1");

            System.Collections.ArrayList FakeCost = new System.Collections.ArrayList();

            System.Collections.ArrayList CostTemp1 = new System.Collections.ArrayList();
            CostTemp1.Add(10000);
            CostTemp1.Add(90000);
            FakeCost.Add(CostTemp1);

            System.Collections.ArrayList CostTemp2 = new System.Collections.ArrayList();
            CostTemp2.Add(250);
            CostTemp2.Add(2390);
            FakeCost.Add(CostTemp2);

            System.Collections.ArrayList CostTemp3 = new System.Collections.ArrayList();
            CostTemp3.Add(500);
            FakeCost.Add(CostTemp3);

            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("info", FakeReward);
            QueryTable.Add("type",2);
            QueryTable.Add("id", FakeEventID);
            QueryTable.Add("coin", FakeCost);
        }

        GetGachaInfoC2S.Send(0, QueryTable);
    }

    System.Collections.Hashtable NewLobbyData(string ID, int Amount)
    {
        System.Collections.Hashtable AddItem = new System.Collections.Hashtable();
        AddItem.Add("id", ID);
        AddItem.Add("amount", Amount);

        return AddItem;
    }

    /// <summary>
    /// Handler for gacha info. The item list and event ids are cleared first, then on success
    /// replaced by the reply and parsed. Cost type 1 sets normal tiers 0 and 1, type 2 virtual
    /// tiers 0 and 1, and type 3 a single choice tier: tier 0 when the gacha type is 1, tier 1
    /// otherwise. The callback runs and is cleared on error too.
    /// </summary>
    public void GetLotteryItemDataOK(int Error, CSRespondData.GachaData GachaData)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        m_LotteryItemArray.Clear();
        GachaEventID.Clear();
        if (Error == 0)
        {
            m_LotteryItemArray = GachaData.info;
            GachaType = GachaData.gachatype;
            GachaEventID = GachaData.eventid;

            PraseLotteryItemArray();

            foreach (CSRespondData.GachaCost cost in GachaData.cost)
            {
                if (cost.type == 1)
                {
                    UpdateGachaCost(CSDatabase.CostType.Lottery_Normal,0, cost.coin1);
                    UpdateGachaCost(CSDatabase.CostType.Lottery_Normal, 1, cost.coin2);
                }
                else if (cost.type == 2)
                {
                    UpdateGachaCost(CSDatabase.CostType.Lottery_Virtual, 0, cost.coin1);
                    UpdateGachaCost(CSDatabase.CostType.Lottery_Virtual, 1, cost.coin2);
                }
                else if (cost.type == 3)
                {
                    if (GachaData.gachatype == 1)
                    {
                        UpdateGachaCost(CSDatabase.CostType.Lottery_Choice, 0, cost.coin1);
                    }
                    else
                    {
                        UpdateGachaCost(CSDatabase.CostType.Lottery_Choice, 1, cost.coin1);
                    }
                }
            }
        }
        else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetGachaInfo_" + Error.ToString()), 3f);
        }
        
        if (m_GetLotteryItemFromServerCB != null)
        {
            m_GetLotteryItemFromServerCB();
            m_GetLotteryItemFromServerCB = null;
        }
    }

    /// <summary>
    /// Reloads event data for the pools named by CSInterfaceLottery.LotteryReNewType. None reloads
    /// normal and virtual plus choice or cosplay by GachaType, reading event ids 0–2. A single type
    /// reloads just that pool from event id 0 and updates its banner panel (0–3), so
    /// CSInterfaceLottery.s_instance must exist in those cases.
    /// </summary>
    public void PraseLotteryItemArray()
    {
        // The data file name comes from the "Lottery_Info" text data.
        string UrlFile = CSDatabase.instance.LoadTextData("Lottery_Info", "UrlFile", true);
        switch (CSInterfaceLottery.LotteryReNewType)
        {
            case CSInterfaceLottery.LotteryType.None:
                m_LotteryItemArrayNormal.PraseLotteryEventData(UrlFile, "Normal", GachaEventID[0].ToString());
                m_LotteryItemArrayVirtual.PraseLotteryEventData(UrlFile, "Virtual", GachaEventID[1].ToString());
                if (GachaType == 1)
                {
                    m_LotteryItemArrayChoice.PraseLotteryEventData(UrlFile, "Choice", GachaEventID[2].ToString());
                }
                else if (GachaType == 2)
                {
                    m_LotteryItemArrayCosplay.PraseLotteryEventData(UrlFile, "Cosplay", GachaEventID[2].ToString());
                }
                break;

            case CSInterfaceLottery.LotteryType.Normal:
                m_LotteryItemArrayNormal.PraseLotteryEventData(UrlFile, "Normal", GachaEventID[0].ToString());
                CSInterfaceLottery.s_instance.m_Panel[0].UpdateBanner();
                break;

            case CSInterfaceLottery.LotteryType.Virtual:
                m_LotteryItemArrayVirtual.PraseLotteryEventData(UrlFile, "Virtual", GachaEventID[0].ToString());
                CSInterfaceLottery.s_instance.m_Panel[1].UpdateBanner();
                break;

            case CSInterfaceLottery.LotteryType.Choice:
                if (GachaType == 1)
                {
                    m_LotteryItemArrayChoice.PraseLotteryEventData(UrlFile, "Choice", GachaEventID[0].ToString());
                    CSInterfaceLottery.s_instance.m_Panel[2].UpdateBanner();
                }
                else if (GachaType == 2)
                {
                    m_LotteryItemArrayCosplay.PraseLotteryEventData(UrlFile, "Cosplay", GachaEventID[0].ToString());
                    CSInterfaceLottery.s_instance.m_Panel[3].UpdateBanner();
                }
                break;
        }
    }

    /// <summary>
    /// Runs the banner downloads one after another: type 0 fetches all three, types 1–3 fetch index
    /// type − 1; it ends by yielding true.
    /// </summary>
    public System.Collections.IEnumerator GetImages(int _type)
    {
        switch (_type)
        {
            case 0:
                yield return StartCoroutine(DownloadImages(0));
                yield return StartCoroutine(DownloadImages(1));
                yield return StartCoroutine(DownloadImages(2));
                break;

            case 1:
                yield return StartCoroutine(DownloadImages(0));
                break;

            case 2:
                yield return StartCoroutine(DownloadImages(1));
                break;

            case 3:
                yield return StartCoroutine(DownloadImages(2));
                break;
        }
        yield return true;
    }

    /// <summary>
    /// Loads the banner for index 0–2 from the cache or downloads it, and stores it as a sprite.
    /// The URL uses the pool's ImageID, while the cache file name uses the pool name, e.g. network
    /// id 3 and index 0 give "3_Normal.png".
    /// </summary>
    public System.Collections.IEnumerator DownloadImages(int _gachatype)
    {
        string _URL = CSSceneManager.s_instance.m_LotteryEventImage;
        string storageName = string.Empty;

        switch (_gachatype)
        {
            case 0:
                _URL += m_LotteryItemArrayNormal.ImageID + ".png";
                storageName = "Normal";
                break;
            case 1:
                _URL += m_LotteryItemArrayVirtual.ImageID + ".png";
                storageName = "Virtual";
                break;
            case 2:
                if (GachaType == 1)
                {
                    _URL += m_LotteryItemArrayChoice.ImageID + ".png";
                    storageName = "Choice";
                }
                else if (GachaType == 2)
                {
                    _URL += m_LotteryItemArrayCosplay.ImageID + ".png";
                    storageName = "Cosplay";
                }
                break;
        }

        storageName = CSDataManager.s_instance.GetCurrentNetworkId() + "_" + storageName + ".png";
        string targetPath = System.IO.Path.Combine(UnityEngine.Application.temporaryCachePath, storageName);
        UnityEngine.Texture2D _texture = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.ARGB32, false);

        if (System.IO.File.Exists(targetPath))
        {
            System.IO.FileStream fs = new System.IO.FileStream(targetPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] contents = new byte[fs.Length];
            fs.Read(contents, 0, (int)fs.Length);

            _texture.LoadImage(contents);
        }
        else 
        {
            UnityEngine.WWW wwwImage = new UnityEngine.WWW(_URL + "?abc=" + UnityEngine.Random.Range(100000, 999999));
            yield return wwwImage;

            // A download error ends the coroutine before the sprite is set, so the previous sprite
            // stays.
            if (!string.IsNullOrEmpty(wwwImage.error))
            {
                UnityEngine.Debug.LogWarning("gachatype:" + _gachatype + " " + _URL + "  圖片ID不存在 " + wwwImage.error);

                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("下載錯誤", "下載pic錯誤", wwwImage.error);
                }
                yield break;
            }

            try
            {
                System.IO.File.WriteAllBytes(targetPath, wwwImage.bytes);
                _texture = wwwImage.texture;
            }
            catch (System.IO.IOException e)
            {
                UnityEngine.Debug.Log(e);
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "pic", e.ToString());
                }
                CSUIsManager.BalckAndCanNotClick(e.ToString());
            }
        }
        // The sprite spans the whole texture with a centred pivot; after a cache-write error this
        // is the initial 4×4 texture.
        m_GachaEventImage[_gachatype] = UnityEngine.Sprite.Create(_texture, new UnityEngine.Rect(0, 0, _texture.width, _texture.height), new UnityEngine.Vector2(0.5f, 0.5f));
    }

    // ----------------

    // Mail ----------------
    private System.Collections.Generic.Dictionary<long, MailData> m_Mail = new System.Collections.Generic.Dictionary<long, MailData>();

    /// <summary>
    /// One mail as kept on the client; times are milliseconds and m_ItemData holds reward info
    /// objects built by AddMail.
    /// </summary>
    public class MailData
    {
        public long m_ID;                           // 郵件流水號
        public string m_Title;                      // 郵件標題
        public string m_Description;                // 郵件內文
        public string m_Sender;                     // 郵件寄件人
        public long m_Day;                          // 郵件發送時間――UTC零時為基準(unit:ms)
        public System.Collections.ArrayList m_ItemData = new System.Collections.ArrayList();       // 郵件附加物
        public long m_DayDelete;                    // 郵件刪除時間――UTC零時為基準(unit:ms)
        public MailState m_State;                   // 郵件讀取
    }

    public enum MailState
    {
        NotRead = 0,            // 未讀      灰
        Read = 1,               // 已讀      紅
    }

    public System.Collections.Generic.Dictionary<long,MailData> GetAllMail()
    {
        return m_Mail;
    }

    public void ClearMail()
    {
        m_Mail.Clear();
    }

    /// <summary>
    /// Adds one mail unless its id is present, in which case the existing entry is kept unchanged.
    /// Title, body and sender go through CSLocalization; a positive PVP value replaces "%s" in the
    /// body, so 12 turns "rank %s" into "rank 12". Attachments become reward info entries.
    /// </summary>
    public void AddMail(long ID, string Title, string Description, string Sender, long Day, System.Collections.Generic.List<CSRespondData.MailItemData> ItemData, long DayDelete, int State, int PVP)
    {
        if (m_Mail.ContainsKey(ID))
        {
            return;
        }
        MailData Data = new MailData();

        Data.m_ID = ID;
        Data.m_Title = CSLocalization.Get(Title);
        Data.m_Description = CSLocalization.Get(Description);
        if (PVP >0)
        {
            Data.m_Description = Data.m_Description.Replace("%s", "" + PVP);
        }
        Data.m_Sender = CSLocalization.Get(Sender);
        Data.m_Day = Day;

        foreach (CSRespondData.MailItemData Temp in ItemData)
        {
            Data.m_ItemData.Add(CSDatabase.NewRewardInfo(Temp.id, Temp.amount, string.Empty, 0));
        }

        Data.m_DayDelete = DayDelete;
        Data.m_State = (MailState)State;

        m_Mail.Add(Data.m_ID,Data);
    }

    /// <summary>
    /// Removing an absent id changes nothing, but the lobby mail notice is still recomputed.
    /// </summary>
    public void RemoveMail(long MailID)
    {
        m_Mail.Remove(MailID);
        UpdateMailIcon();
    }

    /// <summary>
    /// Unknown ids are ignored without touching the notice.
    /// </summary>
    public void SetMailState(long MailID, CSDataCenter.MailState State)
    {
        CSDataCenter.MailData Data = GetMail(MailID);
        if (Data != null)
        {
            Data.m_State = State;
            UpdateMailIcon();
        }
    }
    public MailData GetMail(long MailID)
    {
        if (!m_Mail.ContainsKey(MailID))
        {
            return null;
        }

        return m_Mail[MailID];
    }

    /// <summary>
    /// Builds one mail in reply format for the offline path; it expires 2592000 s (30 days) after
    /// now, stored in ms.
    /// </summary>
    System.Collections.Hashtable NewTestMail(long ID, string Title, string Description, string Sender)
    {
        System.Collections.Hashtable TestMail = new System.Collections.Hashtable();

        TestMail.Add("serial", ID);
        TestMail.Add("sendTime", GetNowTime() * 1000);
        TestMail.Add("sender", "9011001");
        TestMail.Add("sender_uid", "A" + ID);
        TestMail.Add("title", "9755101");
        TestMail.Add("content", "9765001");
        TestMail.Add("read_flag", UnityEngine.Random.Range(0, 2));
        TestMail.Add("annex", NewItem(int.Parse(TestMail["read_flag"].ToString() )));
        TestMail.Add("expiryTime", (GetNowTime() + 2592000) * 1000);

        System.Collections.ArrayList AddList = new System.Collections.ArrayList();
        AddList.Add(0);
        AddList.Add(100);
        TestMail.Add("content_parm", AddList);

        return TestMail;
    }
    System.Collections.Hashtable NewItem(string ID, int Amount)
    {
        System.Collections.Hashtable NewData = new System.Collections.Hashtable();
        NewData.Add("id", ID);
        NewData.Add("amount", Amount);

        return NewData;
    }
    /// <summary>
    /// Only unread mails (state 0) get attachments, and then with 7 chances in 10, since
    /// Random.Range(0, 10) &gt; 2 holds for 3–9. Attachments are four currencies, 0–9 items with
    /// ids "0" + (201001 + i), e.g. "0201001" for i = 0, and one more item.
    /// </summary>
    System.Collections.ArrayList NewItem(int State)
    {
        System.Collections.ArrayList AddData = new System.Collections.ArrayList();

        if (State == 0 && UnityEngine.Random.Range(0, 10) > 2)
        {
            AddData.Add(NewItem("gcoin", UnityEngine.Random.Range(1000, 9999)));
            AddData.Add(NewItem("vcoin", UnityEngine.Random.Range(1000, 9999)));
            AddData.Add(NewItem("pcoin", UnityEngine.Random.Range(1000, 9999)));
            AddData.Add(NewItem("ecoin", UnityEngine.Random.Range(1000, 9999)));

            int Reward = UnityEngine.Random.Range(0, 10);
            for(int i=0 ; i <Reward ; ++i)
            {
                AddData.Add(NewItem("0" + (201001 + i).ToString(), UnityEngine.Random.Range(5, 10)));
            }

            AddData.Add(NewItem("0101001", 1));
        }
     
        return AddData;
    }

    System.Action m_GetMailCB;
    /// <summary>
    /// Does not clear m_Mail first; AddMail skips ids already held, so repeated fetches only add
    /// new mail.
    /// </summary>
    public void GetMailFromServer(System.Action GetMailCB)
    {
        m_GetMailCB = GetMailCB;

        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList NewData = new System.Collections.ArrayList();
            for (int i = 0; i < 10; i++)
            {
                NewData.Add(NewTestMail(i, "系統維護通知", "系統維護補償", "客服一號"));
            }

            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", 0);
            QueryTable.Add("size", 0);
            QueryTable.Add("list", NewData);
        }

        GetMailC2S.Send(0, QueryTable);
    }

    /// <summary>
    /// On error the message is shown and the callback is kept, not run.
    /// </summary>
    public void GetMailResult(int Error, System.Collections.Generic.List<CSRespondData.MailData> Result)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetMail_" + Error.ToString()), 3f);
            return;
        }

        AddMail(Result);

        if (m_GetMailCB != null)
        {
            m_GetMailCB();
            m_GetMailCB = null;
        }
    }
    /// <summary>
    /// Push of new mail: queues a Mail reaction for the role display, then adds the mail.
    /// </summary>
    public void GetMail(System.Collections.Generic.List<CSRespondData.MailData> Result)
    {
        AddRoleInteractiveData(CSRoleInteractiveType.Mail, 0);
        AddMail(Result);
    }

    public void AddMail(System.Collections.Generic.List<CSRespondData.MailData> Result)
    {
        foreach (CSRespondData.MailData Temp in Result)
        {
            AddMail(Temp.serial, Temp.title, Temp.content, Temp.sender, Temp.send_time, Temp.annex, Temp.expiry_time, Temp.read_flag, Temp.pvp);
        }
        UpdateMailIcon();
    }
    /// <summary>
    /// Turns the lobby mail notice on if any mail is unread and off otherwise; without a lobby
    /// nothing happens.
    /// </summary>
    public void UpdateMailIcon()
    {
        foreach (System.Collections.Generic.KeyValuePair<long, MailData> Data in m_Mail)
        {
            if (Data.Value.m_State == CSDataCenter.MailState.NotRead)
            {
                if (CSInterfaceLobby.s_instance != null)
                {
                    CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.MAIL, true);
                }
                return;
            }
        }

        if (CSInterfaceLobby.s_instance != null)
        {
            CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.MAIL, false);
        }
    }
    // ----------------

    // Mission ----------------
    System.Action m_GetMissionCB;
    /// <summary>
    /// Offline, 17 missions are sent, each with status 1 and progress 1.
    /// </summary>
    public void GetMissionFromServer(System.Action GetMissionCB)
    {
        m_GetMissionCB = GetMissionCB;

        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.ArrayList MissionList = new System.Collections.ArrayList();
            MissionList.Add(NewTestMission("3005001"));
            MissionList.Add(NewTestMission("3005002"));
            MissionList.Add(NewTestMission("3005003"));
            MissionList.Add(NewTestMission("3006001"));
            MissionList.Add(NewTestMission("3016001"));
            MissionList.Add(NewTestMission("3016002"));
            MissionList.Add(NewTestMission("3006013"));
            MissionList.Add(NewTestMission("3006014"));
            MissionList.Add(NewTestMission("3006015"));
            MissionList.Add(NewTestMission("3011001"));
            MissionList.Add(NewTestMission("3011002"));
            MissionList.Add(NewTestMission("3011003"));
            MissionList.Add(NewTestMission("3011004"));
            MissionList.Add(NewTestMission("3011005"));
            MissionList.Add(NewTestMission("3017001"));
            MissionList.Add(NewTestMission("3018001"));
            MissionList.Add(NewTestMission("3018002"));

            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", 0);
            QueryTable.Add("list", MissionList);
        }

        GetMissionC2S.Send(QueryTable);
    }

    System.Collections.Hashtable NewTestMission(string ID)
    {
        System.Collections.Hashtable TestMission = new System.Collections.Hashtable();
        TestMission.Add("id", ID);
        TestMission.Add("status", 1);
        TestMission.Add("progress", 1);
        return TestMission;
    }

    /// <summary>
    /// On error the message is shown and the callback is kept, not run; otherwise missions are
    /// updated without completion popups.
    /// </summary>
    public void GetMissionResult(int Error, System.Collections.Generic.List<CSRespondData.MissionData> Result)
    {
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetMission_" + Error.ToString()), 3f);
            return;
        }

        UpdataMissionData(Result, false);

        if (m_GetMissionCB != null)
        {
            m_GetMissionCB();
            m_GetMissionCB = null;
        }
    }

    /// <summary>
    /// If mission "3006016" is in progress, sends an update marking it status 1.
    /// </summary>
    public void SetMission()
    {
        CSDatabase.MissionInfo Info = CSDatabase.instance.GetMissionInfoById("3006016");
        if (Info != null)
        {
            UnityEngine.Debug.Log("mmmmmmmmmmmmmmmmmmmmmmmm" + Info.m_State.ToString());
        }

        if (Info != null && Info.m_State == CSDatabase.MissionState.Doing)
        {
            System.Collections.ArrayList Data = new System.Collections.ArrayList();
            Data.Add("3006016");
            SetMissionFromServer(Data);
            UnityEngine.Debug.Log("mmmmmmmmmmmmmmmmmmmmmmmm" + Info.m_State.ToString());
        }
    }

    public void SetMission2()
    {
    }

    /// <summary>
    /// Wraps each id as a mission update with status 1 and progress 1 and sends the batch through
    /// NoticeUpdateMissionC2S.
    /// </summary>
    public void SetMissionFromServer(System.Collections.ArrayList DataList)
    {
        System.Collections.ArrayList MissionList = new System.Collections.ArrayList();
        foreach (string ID in DataList)
        {
            System.Collections.Hashtable Mission = new System.Collections.Hashtable();
            Mission.Add("id", ID);
            Mission.Add("status", 1);
            Mission.Add("progress", 1);
            UnityEngine.Debug.Log("mmmmmmmmmmmmmmmmmmmmmmmmXXXXXXXXs");
            MissionList.Add(Mission);
        }

        System.Collections.Hashtable QueryTable = new System.Collections.Hashtable();
        QueryTable.Add("res", 0);
        QueryTable.Add("list", MissionList);
        NoticeUpdateMissionC2S.Send(QueryTable);
    }

    /// <summary>
    /// Push of mission changes: updates with completion popups, then shows the mission screen if it
    /// exists.
    /// </summary>
    public void GetMission(System.Collections.Generic.List<CSRespondData.MissionData> Result)
    {
        UpdataMissionData(Result, true);

        if (CSInterfaceMission.s_instance != null)
        {
            CSInterfaceMission.s_instance.Show();
        }
    }

    /// <summary>
    /// Writes each update into CSDatabase and, when IsShow, queues a completion popup for finished
    /// missions. Daily missions skip the popup while tutorial step 22 is unfinished and the
    /// daily-mission lock check returns true; normal missions skip it while step 10 is unfinished
    /// and the glove lock check returns true. The lobby notice is refreshed at the end.
    /// </summary>
    public void UpdataMissionData(System.Collections.Generic.List<CSRespondData.MissionData> Result, bool IsShow)
    {
        foreach (CSRespondData.MissionData Data in Result)
        {
            CSDatabase.MissionInfo Info = CSDatabase.instance.SetMissionData(Data.id, Data.status, Data.progress);

            if (IsShow && Info != null && Info.m_State == CSDatabase.MissionState.Finish)
            {
                if (Info.m_cycle == CSDatabase.MissionCycleType.Daily)
                {
                    if (!CSTutorialManager.Instance.CheckIsFinish(22) && CSDatabase.instance.GetLockResult(CSDatabase.LockType.MissionDaily, false))
                    {
                        continue;
                    }
                }
                else if (Info.m_cycle == CSDatabase.MissionCycleType.Mission && !CSTutorialManager.Instance.CheckIsFinish(10) && CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipGloves, false))
                {
                    continue;
                }

                CSMessageMissionDisplay.s_instance.AddText(Info.m_name);
            }
        }

        UpdateMissionIcon();
    }

    public void UpdateMissionIcon()
    {
        if (CSInterfaceLobby.s_instance != null)
        {
            CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.ACTIVITY_CENTER, CSDatabase.instance.IsMissionFinish());
        }
    }

    /// <summary>
    /// Sets daily missions back to Doing with zero progress, then refreshes the lobby notice.
    /// </summary>
    public void ClearDailyMission()
    {
        foreach (System.Collections.Generic.KeyValuePair<string, CSDatabase.MissionInfo> Data in CSDatabase.instance.GetMissionTable())
        {
            if (Data.Value.m_cycle == CSDatabase.MissionCycleType.Daily)
            {
                Data.Value.m_State = CSDatabase.MissionState.Doing;
                Data.Value.m_finishAmount = 0;
            }
        }

        UpdateMissionIcon();
    }
    // ----------------

    // NPC ----------------
    public CSNpcData m_NpcData;

    /// <summary>
    /// Rival NPC generated for one chapter; m_IsDead and m_IsWin are set from battle results.
    /// </summary>
    public class CSNpcData
    {
        public int m_ChapterID;
        public CSDatabase.NpcInfo m_NpcInfo;
        public string m_Role;
        public string m_RoleName;
        public bool m_IsDead;
        public bool m_IsWin;
    }

    /// <summary>
    /// May create a rival NPC for this chapter. Nothing happens if one exists, the chapter is null,
    /// NPCs are off in the scene, today's count exceeds the cap, or, unless m_ShowNPC forces it,
    /// the roll lands in the 90 of 100 skip values, leaving a 10% chance.
    /// </summary>
    public void CreateNPC(CSDatabase.ChapterInfo ChapterInfo)
    {
        if (m_NpcData != null || ChapterInfo == null || !CSSceneManager.s_instance.m_IsNPC || s_instance.m_BattleNpcTimes > s_BattleNpcTimesMax || (!s_instance.m_ShowNPC && UnityEngine.Random.Range(0, 100) < 90))
        {
            return;
        }

        m_NpcData = new CSNpcData();
        m_NpcData.m_IsDead = false;

        // The chapter id is capped by GetOpenSection, then rebuilt as 1000000 + chapter × 1000 +
        // mode, so chapter 3 and mode 1 give 1003001.
        int Chapter = ChapterInfo.m_Chapter;
        int Mode = ChapterInfo.m_Mode;
        CSDatabase.ChapterInfo OpenInfo = CSDatabase.instance.GetChapterFirstInfo(CSDatabase.CSChapterType.Noraml, Chapter, Mode);
        m_NpcData.m_ChapterID = s_instance.GetOpenSection(OpenInfo.m_ID);
        OpenInfo = CSDatabase.instance.GetChapterInfoById(m_NpcData.m_ChapterID);
        m_NpcData.m_ChapterID = 1000000 + OpenInfo.m_Chapter * 1000 + Mode;

        CSDatabase.RoleInfo RoleInfo = CSDatabase.instance.GetOpenRandomRole();
        m_NpcData.m_Role = RoleInfo.m_id;

        CSDatabase.NpcInfo NpcInfo = new CSDatabase.NpcInfo();
        m_NpcData.m_NpcInfo = NpcInfo;
        NpcInfo.m_name = CSReadNickname.s_instance.GetRandomName();
        NpcInfo.m_lv = m_PKHallRoad.LV;

        // Stats are drawn from [LV × 3, LV × 6), since integer Random.Range excludes the maximum;
        // LV 20 gives 60–119.
        int MinValue = NpcInfo.m_lv * 3;
        int MaxValue = NpcInfo.m_lv * 6;
        NpcInfo.m_jab = UnityEngine.Random.Range(MinValue, MaxValue);
        NpcInfo.m_hook = UnityEngine.Random.Range(MinValue, MaxValue);
        NpcInfo.m_uppercut = UnityEngine.Random.Range(MinValue, MaxValue);
        NpcInfo.m_spirit = UnityEngine.Random.Range(MinValue, MaxValue);
        NpcInfo.m_vigor = UnityEngine.Random.Range(MinValue, MaxValue);
        NpcInfo.m_jabSpeed = 1f;
        NpcInfo.m_hookSpeed = 1f;
        NpcInfo.m_uppercutSpeed = 1f;
        NpcInfo.m_critLv = 0f;
        NpcInfo.m_bloodReply = 0f;
        NpcInfo.m_cirtDamage = 0f;
        NpcInfo.m_bloodAddition = 0f;
        NpcInfo.m_faceId = RoleInfo.m_defaultFace;
        NpcInfo.m_skinId = RoleInfo.m_defaultSkin;
        NpcInfo.m_breastId = RoleInfo.m_defaultBreast;
        NpcInfo.m_sound = RoleInfo.m_sound;
        NpcInfo.m_jabDefense = RoleInfo.m_baseDefenseJab;
        NpcInfo.m_hookDefense = RoleInfo.m_baseDefenseHook;
        NpcInfo.m_uppercutDefense = RoleInfo.m_baseDefenseUpper;

        // Equipment slots 1, 2 and 4 take random list entries 2, 0 and 1; slot 0 is the role's
        // default hair and slots 3 and 5 stay empty, so GetNpcEquipRandom must return at least
        // three items.
        System.Collections.ArrayList EquipList = CSDatabase.instance.GetNpcEquipRandom();
        NpcInfo.m_equipIn = new string[6];
        NpcInfo.m_equipIn[0] = RoleInfo.m_defaultHair;
        NpcInfo.m_equipIn[1] = EquipList[2].ToString();
        NpcInfo.m_equipIn[2] = EquipList[0].ToString();
        NpcInfo.m_equipIn[3] = string.Empty;
        NpcInfo.m_equipIn[4] = EquipList[1].ToString();
        NpcInfo.m_equipIn[5] = string.Empty;

        // Only the first skill slot can get a skill, with a 69-in-100 chance (31–99 exceed 30);
        // ids are "0" + 301001–301005 and each level is 1–5.
        for (int i = 0; i < 2; i++)
        {
            CSDatabase.NpcInfo.Skill SkillData = new CSDatabase.NpcInfo.Skill();
            if (i == 0 && UnityEngine.Random.Range(0, 100) > 30)
            {
                SkillData.m_Id = "0" + UnityEngine.Random.Range(301001, 301006).ToString();
                SkillData.m_LvBlood = UnityEngine.Random.Range(1, 6);
                SkillData.m_LvDamage = UnityEngine.Random.Range(1, 6);
                SkillData.m_LvRage = UnityEngine.Random.Range(1, 6);
                SkillData.m_LvTime = UnityEngine.Random.Range(1, 6);
                SkillData.m_LvSuccess = UnityEngine.Random.Range(1, 6);
            }
            else
            {
                SkillData.m_Id = string.Empty;
                SkillData.m_LvBlood = 0;
                SkillData.m_LvDamage = 0;
                SkillData.m_LvRage = 0;
                SkillData.m_LvTime = 0;
                SkillData.m_LvSuccess = 0;
            }
            NpcInfo.m_Skill[i] = SkillData;
        }

        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NpcAppear"), 3f);
    }

    /// <summary>
    /// Both setters need m_NpcData, which is null until CreateNPC succeeds and after ClearNPC.
    /// </summary>
    public void SetNPCIsDead()
    {
        m_NpcData.m_IsDead = true;
    }

    public void SetNPCIsWin()
    {
        m_NpcData.m_IsWin = true;
    }

    public void ClearNPC()
    {
        m_NpcData = null;
    }
    // ----------------

    // PVP ----------------
    public string m_PVP_Role = string.Empty;

    public System.Collections.ArrayList m_PVP_RecordData = new System.Collections.ArrayList();


    public void ClearPvpData()
    {
        m_PVP_RecordData.Clear();
        m_IsGetPvpRecord = false;
    }

    /// <summary>
    /// Remaining arena fights = s_PVP_TimesMax − used, e.g. 5 − 2 = 3.
    /// </summary>
    public void SetPvpData(CSRespondData.LoginResult result)
    {
        m_PVP_Times = s_PVP_TimesMax - result.player.pvp_times;
        m_PVP_Time = result.player.pvp_flag;
        m_PVP_Rank = result.player.pvp_rank;
        m_PVP_Role = result.player.pvp_role;
        m_PVP_Win = result.player.pvp_victory;
        m_PVP_Lose = result.player.pvp_fail;

        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_CD, result.player.refresh_pvp_times);
        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_Times, result.player.buy_pvp_times);
    }

    public static int s_PVP_RecoveryTime = 600;
    public static int s_PVP_TimesMax = 5;

    /// <summary>
    /// Generates an opponent with a random id, level, win count and a role from a fixed range; its
    /// six equipment pieces are the role's defaults with level and quality 1 or 2, and both skill
    /// slots are empty.
    /// </summary>
    public CSPVP_PlayerData NewPlayerData(int Rank)
    {
        CSPVP_PlayerData PlayerData = new CSPVP_PlayerData();

        PlayerData.m_RoleUID = UnityEngine.Random.Range(100000, 999999).ToString();
        PlayerData.m_RoleRank = Rank;
        PlayerData.m_RoleID = (1100001 + UnityEngine.Random.Range(0, 6)).ToString();
        PlayerData.m_RoleName = "Beleive" + UnityEngine.Random.Range(1, 100).ToString();
        PlayerData.m_RoleLv = UnityEngine.Random.Range(50, 100);
        PlayerData.m_Win = UnityEngine.Random.Range(50, 100);

        CSDatabase.RoleInfo Data = null;

        // Before a login role id exists, role "1100001" supplies the default equipment.
        if (CSInterfaceLogin.s_RloeId == null)
        {
            Data = CSDatabase.instance.GetRoleInfoById("1100001");
        }
        else
        {
            Data = CSDatabase.instance.GetRoleInfoById(PlayerData.m_RoleID);
        }
        PlayerData.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), Data.m_defaultHair));
        PlayerData.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), Data.m_defaultBikini));
        PlayerData.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), Data.m_defaultGloves));
        PlayerData.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), Data.m_defaultWaist));
        PlayerData.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), Data.m_defaultShoes));
        PlayerData.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), Data.m_defaultAccessory));
        
        for (int i = 0; i < 2; i++)
        {
            CSDatabase.NpcInfo.Skill SkillData = new CSDatabase.NpcInfo.Skill();
            SkillData.m_Id = string.Empty;
            SkillData.m_LvBlood = 0;
            SkillData.m_LvDamage = 0;
            SkillData.m_LvRage = 0;
            SkillData.m_LvTime = 0;
            PlayerData.m_Skill[i] = SkillData;
        }

        return PlayerData;
    }
    public CSPVP_PlayerEquip NewEquip(int Lv, int Quality, string ID)
    {
        CSPVP_PlayerEquip PlayerEquip = new CSPVP_PlayerEquip();
        PlayerEquip.m_Lv = Lv;
        PlayerEquip.m_Quality = Quality;
        PlayerEquip.m_ID = ID;
        return PlayerEquip;
    }

    public void AddPvpRecord(long ctime, string opponent_auid, string opponent_name, string opponent_rid, int opponent_lv, int variation)
    {
        CSPVP_PlayerData TempData = new CSPVP_PlayerData();
        TempData.m_BattleTime = ctime;
        TempData.m_RoleUID = opponent_auid;
        TempData.m_RoleName = opponent_name;
        TempData.m_RoleID = opponent_rid;
        TempData.m_RoleLv = opponent_lv;
        TempData.m_Change = variation;
        m_PVP_RecordData.Add(TempData);
    }

    /// <summary>
    /// Push of a lost defence: a record is appended only when records are already loaded, the loss
    /// count comes from the reply, and the rank moves by −variation, so 120 with variation −3
    /// becomes 123.
    /// </summary>
    public void PvpRankChange(CSRespondData.PvpBattleRecord result)
    {
        m_PvpLogChange = true;
        if (m_PVP_RecordData.Count > 0)
        {
            AddPvpRecord(result.ctime, result.opponent_auid, result.opponent_name, result.opponent_rid, result.opponent_lv, result.variation);
        }
        m_PVP_Lose = result.fail;
        m_PVP_Rank = m_PVP_Rank - result.variation;

        if (CSInterfaceLobby.s_instance != null)
        {
            CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.PVP, true);
        }

        if (CSInterfacePVP.s_instance != null)
        {
            CSInterfacePVP.s_instance.Init();
        }
    }

    public int m_PVP_Times;
    public long m_PVP_Time;
    public int m_PVP_Rank;
    public int m_PVP_Win;
    public int m_PVP_Lose;
    public bool m_IsGetPvpRecord;
    public bool m_PvpLogChange;
    // ----------------

    // Role ----------------
    private System.Collections.Generic.Dictionary<string, PacketRoleInfo> m_roleData = new System.Collections.Generic.Dictionary<string, PacketRoleInfo>();
    /// <summary>
    /// Static table entry for the current role, set by SetNowRole.
    /// </summary>
    public CSDatabase.RoleInfo m_PlayerRoleInfo = new CSDatabase.RoleInfo();

    /// <summary>
    /// Packet data of the current role, set by SetNowRole; the static property helpers read it.
    /// </summary>
    public static PacketRoleInfo m_PKRoleInfo;

    public System.Collections.Generic.Dictionary<string, PacketRoleInfo> GetAllRoleData()
    {
        return m_roleData;
    }

    /// <summary>
    /// Returns the first role in dictionary enumeration order, or null when none are held.
    /// </summary>
    public PacketRoleInfo GetFirstRole()
    {
        foreach (System.Collections.Generic.KeyValuePair<string, PacketRoleInfo> pair in m_roleData)
        {
            return pair.Value;
        }

        return null;
    }

    public void ClearRole()
    {
        m_roleData.Clear();
    }

    /// <summary>
    /// Resets elite HP to 100 and rage to 0 for every owned role.
    /// </summary>
    public void ResetRoleEliteData()
    {
        foreach (System.Collections.Generic.KeyValuePair<string, PacketRoleInfo> pair in m_roleData)
        {
            pair.Value.EliteHP = 100;
            pair.Value.EliteRage = 0;
        }
    }

    /// <summary>
    /// A duplicate role id is logged and ignored, keeping the existing entry.
    /// </summary>
    public void NewRole(PacketRoleInfo role)
    {
        if (m_roleData.ContainsKey(role.RoleID))
        {
            UnityEngine.Debug.Log("玩家角色資料重複");
            return;
        }

        m_roleData.Add(role.RoleID, role);
    }

    public PacketRoleInfo GetRoleById(string roleID)
    {
        if (m_roleData.ContainsKey(roleID))
        {
            return m_roleData[roleID];
        }
        else
        {
            return null;
        }
    }

    private string m_nowRoleID;

    /// <summary>
    /// Unknown ids are logged and ignored. Otherwise it records the role, updates both role
    /// statics, recalculates passive skill levels and refreshes the role icon.
    /// </summary>
    public void SetNowRole(string roleID)
    {
        if (!m_roleData.ContainsKey(roleID))
        {
            UnityEngine.Debug.Log("找不到玩家角色資料");
            return;
        }

        m_nowRoleID = roleID;
        m_PKRoleInfo = m_roleData[roleID];
        m_PlayerRoleInfo = CSDatabase.instance.GetRoleInfoById(roleID);
        CSDatabase.instance.CalculatePassiveSkillLv();

        if (CSInterfaceBasicInfo.s_instance != null)
        {
            CSInterfaceBasicInfo.s_instance.UpdateRoleIcon();
        }
    }
    
    public string GetNowRole()
    {
        return m_nowRoleID;
    }

    /// <summary>
    /// Equipment totals for the current role plus the additions held by character control index 1.
    /// </summary>
    public static CSPropertyValue GetRoleEquipPropertyValue()
    {
        CSPropertyValue PropertyValue = GetRoleEquipPropertyValue(m_PKRoleInfo);

        PropertyValue.Add(CSCharManager.instance.m_CSCharControl[1].m_RoleInfoAddition.m_prop);

        return PropertyValue;
    }
    /// <summary>
    /// Sums GetEquipmentPropertyValue over every equipped id; empty or unknown ids find no
    /// inventory info and add zeros.
    /// </summary>
    public static CSPropertyValue GetRoleEquipPropertyValue(PacketRoleInfo RoleInfo)
    {
        CSPropertyValue TempValue = new CSPropertyValue();
        foreach (string Id in RoleInfo.EquipIn)
        {
            CSPropertyValue Temp = GetEquipmentPropertyValue(Id);
            TempValue.Add(Temp);
        }

        return TempValue;
    }

    /// <summary>
    /// Runs each suit skill matching the equipment set through a throwaway passive skill bound to a
    /// fresh CSRoleInfoAddition, and returns the properties that object accumulated.
    /// </summary>
    public static CSPropertyValue GetEquipAddition(string[] _EquipIn)
    {
        CSPropertyValue Value = new CSPropertyValue();
        CSRoleInfoAddition Test = new CSRoleInfoAddition();
        CSBattleSkill_Passive Passivetemp = new CSBattleSkill_Passive();
        Passivetemp.UseInit(Test);

        CSDatabase.SuitSkill SuitA = CSDatabase.instance.GetSuitSkillByEquip(_EquipIn);

        if (SuitA != null)
        {
            foreach (CSDatabase.SuitInfo Info in SuitA.Values)
            {
                Passivetemp.Use(Info.m_skillInfo);
            }
        }

        Value.Add(Test.m_prop);

        return Value;
    }

    public static CSPropertyValue GetEquipmentPropertyValue(string equipId, int type = 0) // 0 valid, 1 perfect, 2 naked
    {
        return CalculateEquipmentPropertyValue(CSDatabase.instance.GetInventoryInfoById(equipId), type);
    }

    /// <summary>
    /// Property total for one piece. Owned: its attributes (types 0 and 2), its base, the total so
    /// far multiplied by the level addition at index lv − 1 (lv 3 uses index 2), then components in
    /// its slots (types 0 and 1), then its buff. Components and buff come after the multiplication,
    /// so level scaling does not touch them. Unowned: base × the addition at index m_initLv − 1. A
    /// null piece gives zeros.
    /// </summary>
    public static CSPropertyValue CalculateEquipmentPropertyValue(CSDatabase.InventoryInfo equipInfo, int type = 0)
    {
        CSPropertyValue propertyValue = new CSPropertyValue();

        if (equipInfo == null)
        {
            return propertyValue;
        }

        if (equipInfo.m_currentOwn)
        {
            if (type == 0 || type == 2)
            {
                propertyValue.AddAttribute(equipInfo.m_prop);
            }

            propertyValue.Add(equipInfo.m_EquipBaseProperty);

            if (equipInfo.m_lv > 0)
            {
                int additionIndex = equipInfo.m_lv - 1;

                if (equipInfo.m_levelAddition.Count > additionIndex)
                {
                    propertyValue.Mul(equipInfo.m_levelAddition[additionIndex]);
                }
            }

            if (type == 0 || type == 1)
            {
                foreach (string componentId in equipInfo.Slot)
                {
                    if (!string.IsNullOrEmpty(componentId))
                    {
                        AddPropertyValue(propertyValue, componentId);
                    }
                }
            }

            propertyValue.Add(equipInfo.m_BuffProperty);
        }
        else
        {
            propertyValue.Add(equipInfo.m_EquipBaseProperty);

            int additionIndex = equipInfo.m_initLv - 1;

            if (equipInfo.m_levelAddition.Count > additionIndex)
            {
                propertyValue.Mul(equipInfo.m_levelAddition[additionIndex]);
            }
        }

        return propertyValue;
    }

    /// <summary>
    /// Same calculation as the owned, type-0 case, but from a reply table with "id", "lv", "slot",
    /// "prop" and optional "buff". A missing key or unknown equipment id returns zeros. Buff keys
    /// are effect codes; unknown codes and unparsable values contribute 0.
    /// </summary>
    public static CSPropertyValue GetEquipmentPropertyValue(System.Collections.Hashtable paramater)
    {
        CSPropertyValue propertyValue = new CSPropertyValue();

        if (paramater == null || !paramater.Contains("id") || !paramater.Contains("lv") || !paramater.Contains("slot") || !paramater.Contains("prop"))
        {
            return propertyValue;
        }

        string equipId = paramater["id"].ToString();
        int equipLv = int.Parse(paramater["lv"].ToString());
        System.Collections.Generic.List<string> slot = new System.Collections.Generic.List<string>();

        foreach (object componentId in (System.Collections.ArrayList)paramater["slot"])
        {
            slot.Add(componentId.ToString());
        }

        System.Collections.Generic.Dictionary<string, float> prop = new System.Collections.Generic.Dictionary<string, float>();

        foreach (System.Collections.DictionaryEntry entry in (System.Collections.Hashtable)paramater["prop"])
        {
            prop.Add(entry.Key.ToString(), float.Parse(entry.Value.ToString()));
        }

        CSPropertyValue buff = new CSPropertyValue();
        if (paramater.ContainsKey("buff") && !string.IsNullOrEmpty(paramater["buff"].ToString()))
        {
            foreach (System.Collections.DictionaryEntry entry in (System.Collections.Hashtable)paramater["buff"])
            {
                int key = -1;
                // A key that fails to parse stays −1 and matches no case.
                int.TryParse(entry.Key.ToString(), out key);

                switch ((CSBattleSkill_Passive.BattleSkillPassiveEffectCode)key)
                {
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Jab:
                        float.TryParse(entry.Value.ToString(), out buff.Jab);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Hook:
                        float.TryParse(entry.Value.ToString(), out buff.Hook);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Upper:
                        float.TryParse(entry.Value.ToString(), out buff.Upper);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Spirit:
                        float.TryParse(entry.Value.ToString(), out buff.Spirit);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Vigor:
                        float.TryParse(entry.Value.ToString(), out buff.Vigor);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Defense_Jab:
                        float.TryParse(entry.Value.ToString(), out buff.Defense_Jab);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Defense_Hook:
                        float.TryParse(entry.Value.ToString(), out buff.Defense_Hook);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Defense_Upper:
                        float.TryParse(entry.Value.ToString(), out buff.Defense_Upper);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Speed_Jab:
                        float.TryParse(entry.Value.ToString(), out buff.Speed_Jab);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Speed_Hook:
                        float.TryParse(entry.Value.ToString(), out buff.Speed_Hook);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.Speed_Upper:
                        float.TryParse(entry.Value.ToString(), out buff.Speed_Upper);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.CriticalChance:
                        float.TryParse(entry.Value.ToString(), out buff.CritLV);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.CriticalRecover:
                        float.TryParse(entry.Value.ToString(), out buff.BloodReply);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.CriticalDamage:
                        float.TryParse(entry.Value.ToString(), out buff.CritDamage);
                        break;
                    case CSBattleSkill_Passive.BattleSkillPassiveEffectCode.CriticalAddition:
                        float.TryParse(entry.Value.ToString(), out buff.BloodAddition);
                        break;
                }
            }
        }

        CSDatabase.InventoryInfo equip = CSDatabase.instance.GetInventoryInfoById(equipId);

        if (equip == null)
        {
            return propertyValue;
        }

        propertyValue.AddAttribute(prop);
        propertyValue.Add(equip.m_EquipBaseProperty);

        if (equipLv > 0)
        {
            int additionIndex = equipLv - 1;

            if (equip.m_levelAddition.Count > additionIndex)
            {
                propertyValue.Mul(equip.m_levelAddition[additionIndex]);
            }
        }

        foreach (string componentId in slot)
        {
            if (!string.IsNullOrEmpty(componentId))
            {
                AddPropertyValue(propertyValue, componentId);
            }
        }

        propertyValue.Add(buff);
        return propertyValue;
    }

    public static CSPropertyValue GetRoleSelfPropertyValue()
    {
        return GetRolePropertyValue(m_PKRoleInfo);
    }

    public static CSPropertyValue GetRolePropertyValue(PacketRoleInfo PKRoleInfo)
    {
        return GetRolePropertyValue(PKRoleInfo.RoleID, PKRoleInfo.PT);
    }

    /// <summary>
    /// Offence stats are (base + training points) × growth; defences are base + points with no
    /// growth. Example: base 10, points 5 and growth 1.2 give 18.
    /// </summary>
    public static CSPropertyValue GetRolePropertyValue(string RoleId ,CSPropertyValue PT)
    {
        CSPropertyValue propertyValue = new CSPropertyValue();
        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(RoleId);

        propertyValue.Jab = (roleInfo.m_baseJab + PT.Jab) * roleInfo.m_grownJab;
        propertyValue.Hook = (roleInfo.m_baseHook + PT.Hook) *  roleInfo.m_grownHook;
        propertyValue.Upper = (roleInfo.m_baseUppercut + PT.Upper) * roleInfo.m_grownUppercut;
        propertyValue.Vigor = (roleInfo.m_baseVigor + PT.Vigor) * roleInfo.m_grownVigor;
        propertyValue.Spirit = (roleInfo.m_baseSpirit + PT.Spirit) * roleInfo.m_grownSpirit;

        propertyValue.Defense_Jab = roleInfo.m_baseDefenseJab + PT.Defense_Jab;
        propertyValue.Defense_Hook = roleInfo.m_baseDefenseHook + PT.Defense_Hook;
        propertyValue.Defense_Upper = roleInfo.m_baseDefenseUpper + PT.Defense_Upper;

        return propertyValue;
    }

    /// <summary>
    /// Properties of a single component on its own.
    /// </summary>
    public static CSPropertyValue GetComponentPropertyValue(string componentId)
    {
        CSPropertyValue propertyValue = new CSPropertyValue();
        AddPropertyValue(propertyValue, componentId);
        return propertyValue;
    }

    /// <summary>
    /// Adds a component's attribute; an unknown id adds nothing, and an item whose effect code is
    /// not Components is logged and skipped.
    /// </summary>
    public static void AddPropertyValue(CSPropertyValue PropertyValue, string componentId)
    {
        CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(componentId);

        if (itemInfo != null)
        {
            if (itemInfo.m_effectCode != CSDatabase.ItemEffectCode.Components)
            {
                UnityEngine.Debug.LogWarning(itemInfo.m_id + " " + itemInfo.m_name + " 的裝備零件的效果編號設定錯誤!");
                return;
            }

            AddPropertyValue(PropertyValue, itemInfo.m_attrValue);
        }
    }

    /// <summary>
    /// Maps attribute keys 1–8 and 21–23 to fields; any other key adds nothing.
    /// </summary>
    static void AddPropertyValue(CSPropertyValue PropertyValue, CSDatabase.AttrValue attrValue)
    {
        switch (attrValue.m_key)
        {
            case 1:
                PropertyValue.Jab += attrValue.m_value;
                break;
            case 2:
                PropertyValue.Hook += attrValue.m_value;
                break;
            case 3:
                PropertyValue.Upper += attrValue.m_value;
                break;
            case 4:
                PropertyValue.Spirit += attrValue.m_value;
                break;
            case 5:
                PropertyValue.Vigor += attrValue.m_value;
                break;
            case 6:
                PropertyValue.Defense_Jab += attrValue.m_value;
                break;
            case 7:
                PropertyValue.Defense_Hook += attrValue.m_value;
                break;
            case 8:
                PropertyValue.Defense_Upper += attrValue.m_value;
                break;
            case 21:
                PropertyValue.CritLV += attrValue.m_value;
                break;
            case 22:
                PropertyValue.BloodReply += attrValue.m_value;
                break;
            case 23:
                PropertyValue.CritDamage += attrValue.m_value;
                break;
        }
    }

    /// <summary>
    /// Records the bought role as owned, gives its two free skills level 1 with their upgradable
    /// effects if not learned yet, subtracts the price from virtual coins and shows the deduction.
    /// </summary>
    public void SetDataWithBuyRoleResult(CSDatabase.RoleInfo roleInfo)
    {
        if (m_PKHallRoad.m_ownRoles.ContainsKey(roleInfo.m_id) == false)
        {
            m_PKHallRoad.m_ownRoles.Add(roleInfo.m_id, roleInfo.m_lv);
        }
        
        CSDatabase.SkillInfo SkillData = CSDatabase.instance.GetSkillInfoById(roleInfo.m_GiveFreeSkill1);
        if (SkillData != null)
        {
            if (SkillData.skilllv <1)
            {
                SkillData.skilllv = 1;
                CSDatabase.SkillEffect AttributeData = null;
                for (int i = 0; i < SkillData.m_CanLevelUpSkillEffects.Count; i++)
                {
                    AttributeData = CSDatabase.instance.GetCanLevelUpAttribute(SkillData.m_id, SkillData.m_CanLevelUpSkillEffects[i]);
                    if (AttributeData != null)
                    {
                        AttributeData.Lv = 1;
                    }
                }
            }
        }

        SkillData = CSDatabase.instance.GetSkillInfoById(roleInfo.m_GiveFreeSkill2);
        if (SkillData != null)
        {
            if (SkillData.skilllv < 1)
            {
                SkillData.skilllv = 1;
                CSDatabase.SkillEffect AttributeData = null;
                for (int i = 0; i < SkillData.m_CanLevelUpSkillEffects.Count; i++)
                {
                    AttributeData = CSDatabase.instance.GetCanLevelUpAttribute(SkillData.m_id, SkillData.m_CanLevelUpSkillEffects[i]);
                    if (AttributeData != null)
                    {
                        AttributeData.Lv = 1;
                    }
                }
            }
        }

        m_PKHallRoad.Coin_Virtual -= roleInfo.m_price;

        CSUIJumpOutNumberPanel.ShowVirtualCoin(-roleInfo.m_price);
    }

    /// <summary>
    /// Applies a role switch; Last_Use always changes. A role not yet held is added only when IsNow
    /// is true, and its equipped items are made owned at level 1. m_roleData must hold the role
    /// before CheckEquipInOwn swaps unowned equipment, and SetNowRole runs last.
    /// </summary>
    public void SetDataWithChangeRoleResult(CSRespondData.Role role,bool IsNow = false)
    {
        m_PKHallRoad.Last_Use = role.rid;

        // & evaluates both sides; the result equals && here because neither side has side effects.
        if (!m_roleData.ContainsKey(role.rid) & IsNow)
        {
            NewRole(new PacketRoleInfo(role));

            for (int i = 0; i < role.equip_in.Count; i++)
            {
                CSDatabase.InventoryInfo Info = CSDatabase.instance.GetInventoryInfoById(role.equip_in[i]);

                if (Info != null)
                {
                    if (!Info.m_currentOwn)
                    {
                        CSRespondData.Equip Data = new CSRespondData.Equip();

                        Data.id = Info.m_id;
                        Data.lv = 1;
                        Data.prop = Info.m_prop;
                        Data.quality = Info.Quality;
                        Data.slot = Info.Slot;
                        Data.buffProperty = Info.m_BuffProperty;
                        Data.buffSlot = Info.m_BuffSlot;

                        CSDatabase.instance.SetInventoryOwn(Data, true);
                    }

                    Info.m_currentOwn = true;
                }
            }
        }

        CheckEquipInOwn(m_roleData[role.rid]);


        SetNowRole(role.rid);
    }

    /// <summary>
    /// For each slot whose equipped id is not owned, equips the first owned item whose equip order
    /// equals the slot index and sends SetupEquipC2S; a slot with no such item keeps its id.
    /// </summary>
    public void CheckEquipInOwn(PacketRoleInfo roleInfo)
    {
        for (int i = 0; i < roleInfo.EquipIn.Length; i++)
        {
            if (!string.IsNullOrEmpty(roleInfo.EquipIn[i]) && CSDatabase.instance.GetInventoryOwn(roleInfo.EquipIn[i]) == null)
            {
                System.Collections.Generic.Dictionary<string, CSDatabase.InventoryInfo> data = CSDatabase.instance.GetInventoryInfoOwn();

                foreach (CSDatabase.InventoryInfo inventoryInfo in data.Values)
                {
                    if (CSDatabase.instance.GetEquipOrderById(inventoryInfo.m_id) != (CSDatabase.EquipOrder)i)
                    {
                        continue;
                    }

                    roleInfo.EquipIn[i] = inventoryInfo.m_id;

                    // Offline, a reply table with res 0 accompanies each setup request.
                    System.Collections.Hashtable testHash = null;
                    if (CSNetworkManager.s_NowNetwork.m_Connection == false)
                    {
                        testHash = new System.Collections.Hashtable();
                        testHash.Add("res", 0);
                    }

                    SetupEquipC2S.Send(inventoryInfo.m_id, i, roleInfo.RoleID, testHash);

                    break;
                }
            }
        }
    }

    System.Action<CSRespondData.Role> m_ChangeRoleCB;
    /// <summary>
    /// Shows the overlay and asks to switch role; offline it sends a role with the defaults, level
    /// 1, training points of 1 and the inspector skill ids. The callback runs from
    /// OnChangeRoleRespond.
    /// </summary>
    public void ChangeRole(string RoleId, System.Action<CSRespondData.Role> ChangeRoleCB)
    {
        m_ChangeRoleCB = ChangeRoleCB;

        CSMessageWaitServer.s_instance.SetVisible(true);
        System.Collections.Hashtable testHash = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(RoleId);

            System.Collections.ArrayList eqipIn = new System.Collections.ArrayList();
            eqipIn.Add(roleInfo.m_defaultHair);
            eqipIn.Add(roleInfo.m_defaultBikini);
            eqipIn.Add(roleInfo.m_defaultGloves);
            eqipIn.Add(roleInfo.m_defaultWaist);
            eqipIn.Add(roleInfo.m_defaultShoes);
            eqipIn.Add(roleInfo.m_defaultAccessory);

            System.Collections.Hashtable pt = new System.Collections.Hashtable();
            pt.Add("1", 1);
            pt.Add("2", 1);
            pt.Add("3", 1);
            pt.Add("4", 1);
            pt.Add("5", 1);
            pt.Add("6", 1);

            System.Collections.Hashtable role = new System.Collections.Hashtable();
            role.Add("auid", "1110910578");
            role.Add("rid", roleInfo.m_id);
            role.Add("exp", 0);
            role.Add("pt", pt);
            role.Add("lv", 1);
            role.Add("pt_amount", 10);
            role.Add("pt_time", 0);
            role.Add("skill", s_instance.m_TestSkillID);
            role.Add("skill2", s_instance.m_TestSkillID2);
            role.Add("equip_in", eqipIn);

            testHash = new System.Collections.Hashtable();
            testHash.Add("role", role);
            testHash.Add("res", 0);
        }

        ChangeRoleC2S.Send(RoleId, testHash);
    }

    /// <summary>
    /// Errors 1002, 1003 and 1005 have localized texts; others show the raw code. On error the
    /// callback is kept and not run.
    /// </summary>
    void OnChangeRoleRespond(int error, CSRespondData.Role role)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error != 0)
        {
            if (error == 1002 || error == 1003 || error == 1005 )
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ChangeRole_" + error.ToString()), 3f);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3f);
            }
            return;
        }

        if (m_ChangeRoleCB != null)
        {
            m_ChangeRoleCB(role);
            m_ChangeRoleCB = null;
        }
    }
    // ----------------

    // Touch ----------------
    int m_AccTouch = 0;
    /// <summary>
    /// Reaction queue per location; index 0 is what GetRoleInteractiveData returns.
    /// </summary>
    System.Collections.Generic.Dictionary<CSRoleInteractiveLoc, System.Collections.Generic.List<CSDatabase.CSRoleInteractive>> m_ShowList = new System.Collections.Generic.Dictionary<CSRoleInteractiveLoc, System.Collections.Generic.List<CSDatabase.CSRoleInteractive>>();

    /// <summary>
    /// Adds the two lists once; GetRoleInteractiveData, RemoveRoleInteractiveData and
    /// ClearRoleInteractive index these locations without checking.
    /// </summary>
    void InitRoleInteractive()
    {
        if (m_ShowList.Count == 0)
        {
            m_ShowList.Add(CSRoleInteractiveLoc.HallRoad, new System.Collections.Generic.List<CSDatabase.CSRoleInteractive>());
            m_ShowList.Add(CSRoleInteractiveLoc.Lobby, new System.Collections.Generic.List<CSDatabase.CSRoleInteractive>());
        }
    }

    /// <summary>
    /// Empties both queues, the touch count and all touch callbacks.
    /// </summary>
    public void ClearRoleInteractive()
    {
        m_ShowList[CSRoleInteractiveLoc.HallRoad].Clear();
        m_ShowList[CSRoleInteractiveLoc.Lobby].Clear();
        m_AccTouch = 0;
        m_TouchRoleCallBack = new System.Action[3];
    }

    /// <summary>
    /// Indexed by (int)CSRoleInteractiveLoc, so location values must stay below 3.
    /// </summary>
    System.Action[] m_TouchRoleCallBack = new System.Action[3];
    public void SetTouchRoleCallback(CSRoleInteractiveLoc Loc,System.Action TouchRoleCallBack)
    {
        m_TouchRoleCallBack[(int)Loc] = TouchRoleCallBack;
    }
    public void ClearTouchRoleCallback(CSRoleInteractiveLoc Loc)
    {
        m_TouchRoleCallBack[(int)Loc] = null;
    }
    /// <summary>
    /// Queues every SpecialDay reaction whose month and day match the server date.
    /// </summary>
    public void CheckRoleInteractiveSpeacilDay()
    {
        System.DateTime Today = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.GetNowTime());
        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> SpecialDay = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.SpecialDay);

        if (SpecialDay == null || SpecialDay.Count <= 0)
        {
            return;
        }

        foreach (CSDatabase.CSRoleInteractive Data in SpecialDay)
        {
            if (Data.m_Params_1 == Today.Month && Data.m_Params_2 == Today.Day)
            {
                AddRoleInteractiveDataAtLoc(Data);
            }
        }
    }

    /// <summary>
    /// Chooses and queues a role reaction. Training and SkillPoint snap Params to a threshold: an
    /// exact m_Params_1 match, or the first entry where Params lies above the previous threshold
    /// and at or below its own, else the last entry; with thresholds 10, 20, 30, Params 15 gives 20
    /// and 35 gives 30. TouchRole counts touches to choose a level. A random CSDatabase match for
    /// type, Params and level is then queued.
    /// </summary>
    public void AddRoleInteractiveData(CSRoleInteractiveType Type, int Params, CSRoleInteractiveLoc RoleLoc = CSRoleInteractiveLoc.Null )
    {
        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> DataList;
        int Level = -1;

        switch (Type)
        {
            case CSRoleInteractiveType.Training:
            case CSRoleInteractiveType.SkillPoint:
                {
                    System.Collections.Generic.List<CSDatabase.CSRoleInteractive> TrainingDataList = CSDatabase.instance.GetRoleInteractiveDataByType(Type);
                    if (TrainingDataList == null || TrainingDataList.Count == 0)
                    {
                        return;
                    }

                    CSDatabase.CSRoleInteractive TempData = null;
                    CSDatabase.CSRoleInteractive BeforeData = null;
                    foreach (CSDatabase.CSRoleInteractive Data in TrainingDataList)
                    {
                        if (Params == Data.m_Params_1)
                        {
                            TempData = Data;
                            break;
                        }
                        if (BeforeData == null)
                        {
                            BeforeData = Data;
                            continue;
                        }

                        if (Params > BeforeData.m_Params_1 && Params <= Data.m_Params_1)
                        {
                            TempData = Data;
                            break;
                        }
                        BeforeData = Data;
                    }
                    Params = TempData == null ? BeforeData.m_Params_1 : TempData.m_Params_1;
                    break;
                }
            default:
                {
                    if (Type == CSRoleInteractiveType.TouchRole)
                    {
                        if (m_TouchRoleCallBack == null)
                        {
                            return;
                        }
                        // Touch level: with m_Params_2 steps 1, 3, 6, a count of 7 reaches the
                        // last step and gives 6, a count of 4 passes step 3 and gives level 3 with
                        // Params 0, and a count of 2 stays at level 1.
                        m_AccTouch++;

                        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> TouchDataList = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.TouchRole, 0);
                        if (TouchDataList == null || TouchDataList.Count == 0)
                        {
                            return;
                        }
                        Level = 1;
                        CSDatabase.CSRoleInteractive OverTime = TouchDataList[TouchDataList.Count - 1];
                        if (m_AccTouch >= OverTime.m_Params_2)
                        {
                            Level = OverTime.m_Params_2;
                        }
                        else
                        {
                            foreach (CSDatabase.CSRoleInteractive Data in TouchDataList)
                            {
                                if (Data.m_Params_2 <= 1)
                                {
                                    continue;
                                }
                                if (m_AccTouch > Data.m_Params_2)
                                {
                                    Params = 0;
                                    Level = Data.m_Params_2;
                                    break;
                                }
                            }
                        }
                        
                    }
                    else
                    {
                        Level = -1;
                    }
                    break;
                }
        }
        DataList = CSDatabase.instance.GetRoleInteractiveDataByType(Type, Params, Level);
        if (DataList != null && DataList.Count > 0)
        {
            CSDatabase.CSRoleInteractive Data = DataList[UnityEngine.Random.Range(0, DataList.Count)];
            AddRoleInteractiveDataAtLoc(Data, RoleLoc);
        }
    }

    /// <summary>
    /// An explicit location overrides the reaction's own m_RoleLoc.
    /// </summary>
    void AddRoleInteractiveDataAtLoc(CSDatabase.CSRoleInteractive Data , CSRoleInteractiveLoc RoleLoc = CSRoleInteractiveLoc.Null)
    {
        if (RoleLoc != CSRoleInteractiveLoc.Null)
        {
            AddRoleInteractiveData(Data, RoleLoc);
            return;
        }
        AddRoleInteractiveData(Data, Data.m_RoleLoc);
    }

    /// <summary>
    /// Queues by priority. Below 90 a reaction takes the single slot only if nothing queued is 90
    /// or higher or above it; it then replaces the list. From 90 to 98 it drops entries below 90
    /// and is inserted in descending order after equals, so [95, 92] plus 93 gives [95, 93, 92]. At
    /// 99 it goes first, entries below 90 drop, and the location's touch callback fires. Above 99
    /// nothing changes.
    /// </summary>
    void AddRoleInteractiveData(CSDatabase.CSRoleInteractive Data, CSRoleInteractiveLoc RoleLoc)
    {
        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> DataList = m_ShowList[RoleLoc];

        if (Data.m_Priority < 90)
        {
            foreach (CSDatabase.CSRoleInteractive item in DataList)
            {
                if (item.m_Priority >= 90)
                {
                    return;
                }
                if (item.m_Priority > Data.m_Priority)
                {
                    return;
                }
            }

            DataList.Clear();
            DataList.Add(Data);
        }
        else if (Data.m_Priority >= 90 && Data.m_Priority < 99)
        {
            System.Collections.Generic.List<CSDatabase.CSRoleInteractive> NewList = new System.Collections.Generic.List<CSDatabase.CSRoleInteractive>();
            bool IsAdd = false;
            foreach (CSDatabase.CSRoleInteractive item in DataList)
            {
                if (item.m_Priority < 90)
                {
                    continue;
                }
                if (IsAdd == false)
                {
                    if (Data.m_Priority > item.m_Priority)
                    {
                        NewList.Add(Data);
                        IsAdd = true;
                    }
                }
                NewList.Add(item);
            }
            if (IsAdd == false)
            {
                NewList.Add(Data);
            }
            m_ShowList[RoleLoc] = NewList;
        }
        else if (Data.m_Priority == 99)
        {
            System.Collections.Generic.List<CSDatabase.CSRoleInteractive> NewList = new System.Collections.Generic.List<CSDatabase.CSRoleInteractive>();

            NewList.Add(Data);

            foreach (CSDatabase.CSRoleInteractive item in DataList)
            {
                if (item.m_Priority < 90)
                {
                    continue;
                }
                NewList.Add(item);
            }
            m_ShowList[RoleLoc] = NewList;

            if (m_TouchRoleCallBack[(int)RoleLoc] != null)
            {
                m_TouchRoleCallBack[(int)RoleLoc]();
            }
        }
    }

    /// <summary>
    /// Returns a new list without the entries of Data's type; the input list is unchanged.
    /// </summary>
    System.Collections.Generic.List<CSDatabase.CSRoleInteractive> RemoveRoleInteractiveSameData(CSDatabase.CSRoleInteractive Data, System.Collections.Generic.List<CSDatabase.CSRoleInteractive> DataList)
    {
        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> List = new System.Collections.Generic.List<CSDatabase.CSRoleInteractive>();

        for (int i = 0; i < DataList.Count; ++i)
        {
            if (DataList[i].m_Type != Data.m_Type)
            {
                List.Add(DataList[i]);
            }
        }

        return List;
    }

    /// <summary>
    /// Returns the head of the queue. With an empty queue, a random idle reaction for the location
    /// is queued and returned; with no idle data it returns null.
    /// </summary>
    public CSDatabase.CSRoleInteractive GetRoleInteractiveData(CSRoleInteractiveLoc RoleLoc)
    {
        if (m_ShowList[RoleLoc].Count > 0)
        {
            return m_ShowList[RoleLoc][0];
        }

        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> DataList = null;
        switch (RoleLoc)
        {
            case CSRoleInteractiveLoc.Lobby:
                DataList = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.IdleLobby);
                break;
            case CSRoleInteractiveLoc.HallRoad:
                DataList = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.IdleHallRoad);
                break;
        }

        if (DataList != null)
        {
            if (DataList.Count > 0)
            {
                int num = UnityEngine.Random.Range(0, DataList.Count);
                CSDatabase.CSRoleInteractive Info = DataList[num];
                AddRoleInteractiveData(Info, RoleLoc);
                return DataList[num];
            }
        }

        return null;
    }

    /// <summary>
    /// Drops the head by copying the rest into a new list; an empty queue stays empty.
    /// </summary>
    public void RemoveRoleInteractiveData(CSRoleInteractiveLoc RoleLoc)
    {
        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> List = m_ShowList[RoleLoc];
        System.Collections.Generic.List<CSDatabase.CSRoleInteractive> NewList = new System.Collections.Generic.List<CSDatabase.CSRoleInteractive>();

        for (int i = 0; i < List.Count; ++i)
        {
            if (i > 0)
            {
                NewList.Add(List[i]);
            }
        }

        m_ShowList[RoleLoc] = NewList;
    }
    // ----------------

    // ServerList ----------------
    private System.Collections.Generic.List<CSServerList> m_ServerList = new System.Collections.Generic.List<CSServerList>();

    public System.Collections.Generic.List<CSServerList> GetServerListAll()
    {
        return m_ServerList;
    }

    public void ClearServerList()
    {
        m_ServerList.Clear();
    }
    /// <summary>
    /// Falls back to the first server when the id is unknown; returns null only when the list is
    /// empty.
    /// </summary>
    public CSServerList GetServerListByID(string _ID)
    {
        if (m_ServerList == null)
        {
            return null;
        }

        if (m_ServerList.Count <= 0)
        {
            return null;
        }

        foreach (CSServerList _Temp in m_ServerList)
        {
            if (_Temp.m_ID == _ID)
            {
                return _Temp;
            }
        }

        return m_ServerList[0];
    }

    /// <summary>
    /// Appends and points CSNetworkManager at this server, so the last saved server is the
    /// connection target.
    /// </summary>
    public void SaveServerList(CSServerList _ServerList)
    {
        m_ServerList.Add(_ServerList);

        CSNetworkManager.host = _ServerList.m_IP;
        CSNetworkManager.port = _ServerList.m_Port;
        CSNetworkManager.serverId = _ServerList.m_ID;
    }
    // ----------------

    // SignIn ----------------
    public bool m_SignInCanGet = false;
    public int m_AccSignIn = 0;
    public long m_SignInStartTime = 0;
    public long m_SignInEndTime = 0;
    public System.Collections.ArrayList m_SignInReward = new System.Collections.ArrayList();

    /// <summary>
    /// A signin_flag of 0 means today's reward is still claimable.
    /// </summary>
    public void SetSignInData(CSRespondData.LoginResult result)
    {
        m_AccSignIn = result.player.signin_times;
        if (result.player.signin_flag == 0)
        {
            m_SignInCanGet = true;
        }
        else
        {
            m_SignInCanGet = false;
        }
    }

    /// <summary>
    /// The accumulated sign-in count is not reset here.
    /// </summary>
    void ClearSignIn()
    {
        m_SignInReward.Clear();
        m_SignInCanGet = false;
        m_SignInStartTime = 0;
        m_SignInEndTime = 0;
    }

    public System.Collections.ArrayList GetSignInData()
    {
        return m_SignInReward;
    }

    System.Action m_GetSignInDataFromServerCB;
    /// <summary>
    /// Clears the reward list and dates before asking, with the overlay shown. Offline it builds up
    /// to 31 rewards from the fragment table: a fragment with 1 chance in 10 (only 9 passes &gt;
    /// 8), otherwise vcoin on a 6-in-10 roll, else gcoin on a second 6-in-10 roll, else pcoin. The
    /// window runs from 6 days before to 6 days after now, in ms.
    /// </summary>
    public void GetSignInDataFromServer(System.Action GetSignInDataFromServerCB)
    {
        m_SignInReward.Clear();
        m_SignInStartTime = 0;
        m_SignInEndTime = 0;
        CSMessageWaitServer.s_instance.SetVisible(true);
        m_GetSignInDataFromServerCB = GetSignInDataFromServerCB;
        System.Collections.Hashtable testHash = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            testHash = new System.Collections.Hashtable();

            CSDatabase.FragmentTable TempTable = CSDatabase.instance.GetFragmentTable();
            System.Collections.ArrayList testArray = new System.Collections.ArrayList();
            foreach (System.Collections.Generic.KeyValuePair<string, CSDatabase.FragmentInfo> data in TempTable)
            {
                System.Collections.Hashtable testData = new System.Collections.Hashtable();
                if (UnityEngine.Random.Range(0, 10) > 8)
                {
                    testData.Add("id", data.Value.m_id);
                    testData.Add("amount", UnityEngine.Random.Range(5, 8));
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 10) > 3)
                    {
                        testData.Add("id", "vcoin");
                    }
                    else if (UnityEngine.Random.Range(0, 10) > 3)
                    {
                        testData.Add("id", "gcoin");
                    }
                    else
                    {
                        testData.Add("id", "pcoin");
                    }
                    testData.Add("amount", UnityEngine.Random.Range(100, 1000));
                }
                testArray.Add(testData);

                if (testArray.Count >= 31)
                {
                    break;
                }
            }
            System.Collections.ArrayList Date = new System.Collections.ArrayList();
            Date.Add(CSCommonFunctionScript.GetGMTInMS() - (System.Int64)(86400000f * 6));
            Date.Add(CSCommonFunctionScript.GetGMTInMS() + (System.Int64)(86400000f * 6));

            testHash.Add("res", "0");
            testHash.Add("list", testArray);
            testHash.Add("expiration", Date);
        }

        GetSigninC2S.Send(testHash); 
    }

    /// <summary>
    /// On success the reward list reference and dates come from the reply. The callback runs on
    /// error too and is not cleared.
    /// </summary>
    public void GetSignInDataOK(int Error, CSRespondData.SignInAllData ResultData)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetSignin_" + Error.ToString()), 3f);
        }
        else
        {
            m_SignInReward = ResultData.data;
            m_SignInStartTime = ResultData.start;
            m_SignInEndTime = ResultData.end;
        }
        if (m_GetSignInDataFromServerCB != null)
        {
            m_GetSignInDataFromServerCB();
        }

    }
    // ----------------

    // Store ----------------
    public System.Collections.ArrayList m_StoreItemArray_Normal = new System.Collections.ArrayList();
    public System.Collections.ArrayList m_StoreItemArray_PVP = new System.Collections.ArrayList();
    public System.Collections.ArrayList m_StoreItemArray_Elite = new System.Collections.ArrayList();

    public void ClearStore()
    {
        m_StoreItemArray_Normal.Clear();
        m_StoreItemArray_PVP.Clear();
        m_StoreItemArray_Elite.Clear();
    }

    /// <summary>
    /// Null for an unknown store type.
    /// </summary>
    public System.Collections.ArrayList GetStoreDataByType(StoreType Type)
    {
        System.Collections.ArrayList Ret = null;
        switch (Type)
        {
            case StoreType.Normal:
                return s_instance.m_StoreItemArray_Normal;
            case StoreType.PVP:
                return s_instance.m_StoreItemArray_PVP;
            case StoreType.Elite:
                return m_StoreItemArray_Elite;
        }

        return Ret;
    }

    /// <summary>
    /// Six generated goods, each [flag 0 or 1, id, amount 1–3, price, price mode]; mode 0 prices
    /// 1000–1900 in steps of 100 and mode 1 prices 10–90 in steps of 10. Only the first six ids are
    /// used.
    /// </summary>
    System.Collections.ArrayList RandomStoreItem()
    {
        System.Collections.ArrayList Ret = new System.Collections.ArrayList();

        string[] testItemID = { "0201001", "0201005", "0503060", "0503061", "0201017", "0201021", "0201022", "0201026", "0201030", "0201032" };
        int testAmountMode = 0;
        int testAmount = 0;

        for (int i =0 ; i<6;++i)
        {
            System.Collections.ArrayList ItemArray = new System.Collections.ArrayList();

            ItemArray.Add(UnityEngine.Random.Range(0, 2));
            ItemArray.Add(testItemID[i]);
            ItemArray.Add(UnityEngine.Random.Range(1, 4));

            testAmountMode = UnityEngine.Random.Range(0, 2);
            if (testAmountMode == 0)
            {
                testAmount = UnityEngine.Random.Range(10, 20) * 100;
            }
            else
            {
                testAmount = UnityEngine.Random.Range(1, 10) * 10;
            }

            ItemArray.Add(testAmount);
            ItemArray.Add(testAmountMode);

            Ret.Add(ItemArray);
        }

        return Ret;
    }

    System.Action m_GetStoreItemCB;
    StoreType m_StoreType;

    /// <summary>
    /// The type is kept in m_StoreType for GetStoreResult, so only one store request should be in
    /// flight at a time.
    /// </summary>
    public void GetStoreItemFromServer(StoreType Type , System.Action GetStoreItemCB)
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        m_GetStoreItemCB = GetStoreItemCB;
        m_StoreType = Type;

        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("commodity_list", RandomStoreItem());
        }

        GetStoreC2S.Send((int)m_StoreType, QueryTable);
    }

    /// <summary>
    /// Store contents replace the list for m_StoreType with no coin charged.
    /// </summary>
    public void GetStoreResult(int Error, CSRespondData.StoreData ResultData)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetStore_" + Error.ToString()), 3f);
        }
        else
        {
            SetStoreData(ResultData.commodity_list, m_StoreType, 0, ResultData.refresh_times);
        }

        if (m_GetStoreItemCB != null)
        {
            m_GetStoreItemCB();
            m_GetStoreItemCB = null;
        }
    }

    System.Action m_RefreshStoreCB;
    StoreType m_RefreshStoreType;

    /// <summary>
    /// Types other than Normal and PVP refresh as Elite. Offline the reply carries the current
    /// cost, the next tier's cost (0 when there is none) and the refresh count plus 1.
    /// </summary>
    public void RefreshStore(StoreType Type, System.Action RefreshStoreCB)
    {
        m_RefreshStoreType = Type;
        m_RefreshStoreCB = RefreshStoreCB;

        CSDatabase.CostType Cost;
        switch (Type)
        {
            case StoreType.Normal:
                Cost = CSDatabase.CostType.StoreRefresh_Normal;
                break;
            case StoreType.PVP:
                Cost = CSDatabase.CostType.StoreRefresh_PVP;
                break;
            default:
                Cost = CSDatabase.CostType.StoreRefresh_Elite;
                break;
        }

        CSMessageWaitServer.s_instance.SetVisible(true);
        System.Collections.Hashtable QueryTable = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            CSDatabase.CSCostData temp = CSDatabase.instance.GetCostData(Cost, true);

            QueryTable = new System.Collections.Hashtable();
            QueryTable.Add("res", "0");
            QueryTable.Add("new_commodity_list", RandomStoreItem());
            QueryTable.Add("coin", temp.m_Cost);
            CSDatabase.CSCost TempCost = CSDatabase.instance.GetCost(Cost);
            temp = CSDatabase.instance.GetCostDataByIndex(Cost,TempCost.m_Times + 1, true);
            if (temp != null)
            {
                QueryTable.Add("next_coin", temp.m_Cost);
            }
            else
            {
                QueryTable.Add("next_coin", 0);
            }

            QueryTable.Add("refresh_times", TempCost.m_Times + 1);
        }

        RefreshStoreC2S.Send((int)Type, QueryTable);
    }

    /// <summary>
    /// Only Normal refreshes are reported as purchases to CSTalkingData. The stored callback runs
    /// and is cleared on error too.
    /// </summary>
    public void RefreshStoreOK(int Error, CSRespondData.RefreshStore RefreshStore)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RefreshStore_" + Error.ToString()), 3f);
        }
        else
        {
            // TalkingData
            if (CSTalkingData.s_instance != null)
            {
                if (m_RefreshStoreType == StoreType.Normal)
                {
                    CSTalkingData.s_instance.OnPurchase("RefreshStore", RefreshStore.coin, 1);
                }
            }

            SetStoreData(RefreshStore.new_commodity_list, m_RefreshStoreType, RefreshStore.coin, RefreshStore.refresh_times);
        }

        if (m_RefreshStoreCB != null)
        {
            m_RefreshStoreCB();
            m_RefreshStoreCB = null;
        }
    }

    /// <summary>
    /// Builds CSStoreData entries; buyFlag 1 is sold out, 0 is not, and other values keep the
    /// default. Any refresh cost is taken from that store's own currency, the refresh count is
    /// stored, and the list for that type is replaced.
    /// </summary>
    void SetStoreData(System.Collections.Generic.List<CSRespondData.StoreItem> DataList, StoreType Type, int Coin, int RefreshTimes)
    {
        System.Collections.ArrayList TempList = new System.Collections.ArrayList();

        foreach (CSRespondData.StoreItem Item in DataList)
        {
            CSStoreData Data = new CSStoreData();
            Data.m_ID = Item.index;
            Data.m_ItemID = Item.itemID;
            Data.m_ItemAmount = Item.itemAmount;
            Data.m_Cost = Item.itemCost;
            Data.m_CostType = Item.coinType;

            if (Item.buyFlag == 0)
            {
                Data.m_IsSoldOut = false;
            }
            else if (Item.buyFlag == 1)
            {
                Data.m_IsSoldOut = true;
            }

            TempList.Add(Data);
        }

        switch (Type)
        {
            case StoreType.Normal:
                if (Coin != 0)
                {
                    m_PKHallRoad.Coin_Virtual = m_PKHallRoad.Coin_Virtual - Coin;
                }
                CSDatabase.instance.SetCostTimes(CSDatabase.CostType.StoreRefresh_Normal, RefreshTimes);
                m_StoreItemArray_Normal = TempList;
                break;
            case StoreType.PVP:
                if (Coin != 0)
                {
                    m_PKHallRoad.Coin_PVP = m_PKHallRoad.Coin_PVP - Coin;
                }
                CSDatabase.instance.SetCostTimes(CSDatabase.CostType.StoreRefresh_PVP, RefreshTimes);
                m_StoreItemArray_PVP = TempList;
                break;
            case StoreType.Elite:
                if (Coin != 0)
                {
                    m_PKHallRoad.Coin_Elite = m_PKHallRoad.Coin_Elite - Coin;
                }
                CSDatabase.instance.SetCostTimes(CSDatabase.CostType.StoreRefresh_Elite, RefreshTimes);
                m_StoreItemArray_Elite = TempList;
                break;
        }
    }
    // ----------------

    // VIP ----------------
    public CSDatabase.CSVIP m_VIP;
    int m_Month = 0;
    /// <summary>
    /// Every set recomputes m_VIP through ResetVipData.
    /// </summary>
    public int Month
    {
        set
        {
            m_Month = value;
            ResetVipData();
        }
        get { return m_Month; }
    }

    public void SetVipData(CSRespondData.LoginResult result)
    {
        Month = result.player.vip_times;
    }

    /// <summary>
    /// Mode 1 when any months remain, else 0. In mode 0 after login, the skill slot count is raised
    /// to mode 1's when LV has reached the Skill2 unlock level, and set to the initial count
    /// otherwise.
    /// </summary>
    public void ResetVipData()
    {
        int Mode = 0;
        if (Month > 0)
        {
            Mode = 1;
        }

        m_VIP = CSDatabase.instance.GetVipDataByLevel(Mode);

        if (Mode == 0)
        {
            if (m_PKHallRoad != null)
            {
                CSDatabase.CSTutorialAndLock UnlockLv = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.Skill2.ToString());
                if (m_PKHallRoad.LV >= UnlockLv.m_Value)
                {
                    m_VIP.m_SkillAmount = CSDatabase.instance.GetVipDataByLevel(1).m_SkillAmount;
                }
                else
                {
                    m_VIP.m_SkillAmount = m_VIP.m_InitSkillAmount;
                }
            }
        }
    }

    /// <summary>
    /// Decrements m_Month directly, so the VIP tier is not recomputed here. When the current tier
    /// allows one skill, the second skill slot is emptied, and the server is told when connected.
    /// </summary>
    public void SubMonth()
    {
        if (m_Month <= 0)
        {
            return;
        }

        m_Month--;
        
        if (m_VIP.m_SkillAmount == 1)
        {
            m_PKRoleInfo.Nirvana_Use[1] = string.Empty;
            if (CSNetworkManager.s_NowNetwork.m_Connection)
            {
                UnloadSkillC2S.Send(1, null);
                m_PKRoleInfo.Nirvana_Use[1] = string.Empty;
            }
        }
    }
    // ----------------

    // WishPool ----------------
    public void GetWishPoolDataFromServer(System.Action wishPoolCallback)
    {
        // Connected, sends null. Offline it sends two replies in order: step 1 with costs for the
        // first 35 component items, so at least 35 must exist, then step 0 with one pool whose
        // star intervals map string thresholds to item id lists.
        m_WishPoolCallback = wishPoolCallback;

        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            System.Collections.Hashtable testGetWishPoolData = new System.Collections.Hashtable();
            testGetWishPoolData.Add("res", 0);
            testGetWishPoolData.Add("step", 1);
            testGetWishPoolData.Add("size", 0);
            testGetWishPoolData.Add("type", 31);

            System.Collections.ArrayList testArray = new System.Collections.ArrayList();


            System.Collections.Generic.List<CSDatabase.ItemInfo> TempInfo = CSDatabase.instance.GetItemListByItemEffectCode(CSDatabase.ItemEffectCode.Components);
            for (int i = 0; i < 35; i++)
            {
                System.Collections.Hashtable testData = new System.Collections.Hashtable();
                testData.Add(TempInfo[i].m_id, i);
                testArray.Add(testData);
            }

            System.Collections.Generic.Dictionary<string, CSDatabase.InventoryInfo> list = CSDatabase.instance.GetInventoryInfoOwn();
            foreach (System.Collections.Generic.KeyValuePair<string, CSDatabase.InventoryInfo> own in list)
            {
                System.Collections.Hashtable testData = new System.Collections.Hashtable();
                testData.Add(own.Key, 20);
            }

            testGetWishPoolData.Add("consume", testArray);

            getWishPoolDataC2S.Send(testGetWishPoolData);

            System.Collections.Hashtable testGetWishPoolData2 = new System.Collections.Hashtable();
            testGetWishPoolData2.Add("res", 0);
            testGetWishPoolData2.Add("step", 0);
            testGetWishPoolData2.Add("size", 0);

            System.Collections.ArrayList DataArray = new System.Collections.ArrayList();


            System.Collections.Hashtable TestValue = new System.Collections.Hashtable();

            TestValue.Add("id", "TEST99999");
            TestValue.Add("type", 31);
            TestValue.Add("icon", "http://cdn.example/test_pic/ecoin.png");
            TestValue.Add("title", "許願池-1");
            TestValue.Add("content", "萬惡許願池扭蛋測試");
            TestValue.Add("note", "許願池測試");
            TestValue.Add("stime", "1462258800000");
            TestValue.Add("etime", "1469001600000");

            System.Collections.Hashtable Interval = new System.Collections.Hashtable();
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            arrayList.Add("0101001");
            arrayList.Add("0101002");
            arrayList.Add("0101003");
            Interval.Add("100", arrayList);
            arrayList = new System.Collections.ArrayList();
            arrayList.Add("0102001");
            arrayList.Add("0102002");
            arrayList.Add("0102003");
            arrayList.Add("0102004");
            Interval.Add("300", arrayList);
            arrayList = new System.Collections.ArrayList();
            arrayList.Add("0103001");
            arrayList.Add("0103002");
            arrayList.Add("0103003");
            arrayList.Add("0103004");
            arrayList.Add("0103005");
            Interval.Add("500", arrayList);
            arrayList = new System.Collections.ArrayList();
            arrayList.Add("0104001");
            arrayList.Add("0104002");
            arrayList.Add("0104003");
            arrayList.Add("0104004");
            arrayList.Add("0104005");
            arrayList.Add("0104006");
            Interval.Add("1000", arrayList);

            TestValue.Add("interval", Interval);
                                
            DataArray.Add(TestValue);


            testGetWishPoolData2.Add("data", DataArray);

            getWishPoolDataC2S.Send(testGetWishPoolData2);
        }
        else
        {
            getWishPoolDataC2S.Send(null);
        }
    }

    /// <summary>
    /// On success the whole list is replaced by the converted reply; a type that does not parse
    /// becomes 0. The callback runs for every reply and is not cleared, so it runs once per reply.
    /// </summary>
    void WishPoolDataOK(int res, System.Collections.Generic.List<CSRespondData.WishPoolData> wishPoolData)
    {
        if (res == 0)
        {
            System.Collections.Generic.List<CSWishPoolData> wpltList = new System.Collections.Generic.List<CSWishPoolData>();
            foreach (CSRespondData.WishPoolData item in wishPoolData)
            {
                CSWishPoolData wpltd = new CSWishPoolData();
                int.TryParse(item.type, out wpltd.m_Type);
                wpltd.m_Id = item.id;
                wpltd.m_Ttile = item.title;
                wpltd.m_Icon = item.icon;
                wpltd.m_Content = item.content;
                wpltd.m_Note = item.note;
                wpltd.m_StartTime = item.stime;
                wpltd.m_EndTime = item.etime;
                wpltd.m_Consumables = item.consume;
                wpltd.m_StarInterval = item.interval;
                wpltList.Add(wpltd);
            }
            s_instance.SetWishPoolDataList(wpltList);
        }

        if (m_WishPoolCallback != null)
        {
            m_WishPoolCallback();
        }
    }

    public void ClearWishPoolData()
    {
        m_WishPoolDataList.Clear();
    }

    public System.Collections.Generic.List<CSWishPoolData> GetWishPoolDataList()
    {
        return m_WishPoolDataList;
    }

    public void SetWishPoolDataList(System.Collections.Generic.List<CSWishPoolData> dataList)
    {
        m_WishPoolDataList = dataList;
    }

    System.Collections.Generic.List<CSWishPoolData> m_WishPoolDataList = new System.Collections.Generic.List<CSWishPoolData>();

    /// <summary>
    /// Wish-pool entry; m_StarInterval maps star thresholds to item id lists and m_Consumables maps
    /// item ids to amounts.
    /// </summary>
    public class CSWishPoolData
    {
        public string m_Id;
        public int m_Type;
        public string m_Ttile;
        public string m_Icon;
        public string m_Content;
        public string m_Note;
        public System.DateTime m_StartTime;
        public System.DateTime m_EndTime;
        public System.Collections.Generic.Dictionary<string, int> m_Consumables = new System.Collections.Generic.Dictionary<string, int>();
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>> m_StarInterval = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>();
    }
    // ----------------

    System.Action m_WishPoolCallback;
}
