/*
 * Drives one lobby entry point whose behaviour is set entirely by m_LobbyButtonType. Awake settles
 * visibility first, hiding this object or its parent when an activity, URL or IAP support is
 * missing, and then caches the lock state in m_LockResult. OnEnable runs after Awake and on each
 * reactivation; it refreshes the unlock visuals and hides the button while m_VisibleLockType is
 * locked. FixedUpdate polls CSDatabase until the lock lifts, then keeps the GASHAPON and FRIEND
 * note markers current through SetNoteActive. A click goes to ChangeScene, which swaps the main
 * UI, or to LoadChildUI, which opens panels over the lobby; while the lock holds, both only play
 * the sound.
 */
using UnityEngine;

public class CSLobbyButton : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Each value picks a branch in Awake, Start, ChangeScene, LoadChildUI and the FixedUpdate note
    /// updates; a value with no case in a switch takes no action there.
    /// </summary>
    public enum LOBBYBUTTONTYPE {
        OUTSIDEGAME,
        GASHAPON,
        HALLROAD,
        SPECIAL,
        ELITE,
        FIGHTING,
        PVP,
        STORE,
        MAIL,
        STOREDVALUE,
        SIGNIN_REWARD,
        SERVER_ACTIVITY,
        ACTIVITY_CENTER,
        SEPCIAL_BATTLE,
        FRIEND,
        NEWS,
        RANK,
        LOVE_ROOM,
        ROLE_INTERACTIVE,
        FORTIFICATION,
        ASSASSIN,
        WISH,
        DMM_WEB
    }

    public LOBBYBUTTONTYPE m_LobbyButtonType;
    /// <summary>
    /// This lock gates both click handlers and is polled by FixedUpdate through m_LockResult; for
    /// SEPCIAL_BATTLE, Awake replaces it with the lock type of one of m_SubButton.
    /// </summary>
    public CSDatabase.LockType m_LockType;
    /// <summary>
    /// Governs visibility only: while GetLockResult reports it locked, OnEnable deactivates the
    /// whole button.
    /// </summary>
    public CSDatabase.LockType m_VisibleLockType;
    /// <summary>
    /// Either note field may be left null; SetNoteActive checks each one before use.
    /// </summary>
    public TweenColor m_NoteEffect;
    public GameObject m_NoteObject;
    public GameObject m_TutorialEffectAttach;
    /// <summary>
    /// Read only by Awake for SEPCIAL_BATTLE, where it must be assigned because Awake reads its
    /// Length directly.
    /// </summary>
    public CSLobbyButton[] m_SubButton;

    /// <summary>
    /// Cached lock state. While it is true, FixedUpdate keeps calling SetUnLockButten and stores
    /// the return value, so it turns false as soon as that call returns false. Only after that do
    /// the GASHAPON and FRIEND note updates run.
    /// </summary>
    bool m_LockResult;
    /// <summary>
    /// The checks run in a fixed order. The early returns in the FORTIFICATION and ASSASSIN
    /// branches also skip SetNoteActive(false), the SEPCIAL_BATTLE lock choice and the caching of
    /// m_LockResult, which then keeps its default false.
    /// </summary>
    void Awake()
    {
        if (m_LobbyButtonType == LOBBYBUTTONTYPE.FORTIFICATION)
        {
            // FORTIFICATION is offered only when the scene manager's m_IsExchange is set;
            // otherwise this object, not its parent, is hidden.
            if (!CSSceneManager.s_instance.m_IsExchange)
            {
                gameObject.SetActive(false);
                return;
            }
            // Mirror of the ASSASSIN branch below: the parent is shown only while no Assassin
            // activity exists. When one exists, the parent is hidden and Awake carries on.
            if (CSDataCenter.s_instance.GetActivityDataByType(ActivityType.Assassin) == null)
            {
                this.gameObject.transform.parent.gameObject.SetActive(true);
                return;
            }
            else
            {
                this.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }

        //強制隱藏戀愛度(連線)
        if (CSNetworkManager.s_NowNetwork.m_Connection)
        {
            if (m_LobbyButtonType == LOBBYBUTTONTYPE.LOVE_ROOM)
            {
                // There is no return here, so the remaining checks still run on the now inactive
                // object.
                gameObject.SetActive(false);
            }
        }

        // NEWS and DMM_WEB hide their parent when the scene manager has no URL; LoadChildUI falls
        // back to these same fields when the network supplies none.
        if (m_LobbyButtonType == LOBBYBUTTONTYPE.NEWS)
        {
            if (string.IsNullOrEmpty(CSSceneManager.s_instance.m_NewsURL))
            {
                transform.parent.gameObject.SetActive(false);
            }
        }
        if (m_LobbyButtonType == LOBBYBUTTONTYPE.DMM_WEB)
        {
            if (string.IsNullOrEmpty(CSSceneManager.s_instance.m_DMMURL))
            {
                transform.parent.gameObject.SetActive(false);
            }
        }

        // The parent is hidden when there is no Assassin activity or its m_TimeStart is still
        // ahead of GetNowTime. For example, a start of 1000 with now at 900 hides it, while now at
        // 1000 shows it, because the test is strictly greater. A started activity is stored on the
        // data center as m_NowAsnActivity.
        if (m_LobbyButtonType == LOBBYBUTTONTYPE.ASSASSIN)
        {
            CSActivityData assassinActivity = CSDataCenter.s_instance.GetActivityDataByType(ActivityType.Assassin);
            if (assassinActivity == null)
            {
                this.gameObject.transform.parent.gameObject.SetActive(false);
                return;
            }
            if (assassinActivity.m_TimeStart > CSDataCenter.s_instance.GetNowTime())
            {
                this.gameObject.transform.parent.gameObject.SetActive(false);
                return;
            }
            else
            {
                CSDataCenter.s_instance.m_NowAsnActivity = assassinActivity;
                this.gameObject.transform.parent.gameObject.SetActive(true);
            }
        }

        // The note marker starts off; FixedUpdate turns it on later for GASHAPON and FRIEND.
        SetNoteActive(false);

        if (m_LobbyButtonType == LOBBYBUTTONTYPE.STOREDVALUE)
        {
            // The stored-value button stays active only when IAP is in use.
            gameObject.SetActive(CSIAPManager.instance.m_IsUseIAP);
        }
        else if (m_LobbyButtonType == LOBBYBUTTONTYPE.SEPCIAL_BATTLE)
        {
            // Adopts the lock type of the sub-button whose unlock data has the smallest m_Value.
            // With values 5, 3 and 3 the second sub-button wins, since a tie does not replace the
            // current pick. Sub-buttons without data are skipped, and if none has data, m_LockType
            // keeps its assigned value.
            int nearTutorialValue = int.MaxValue;
            for (int i = 0; i < m_SubButton.Length; i++)
            {
                CSDatabase.CSTutorialAndLock data = CSDatabase.instance.GetUnLockData(m_SubButton[i].m_LockType.ToString());
                if (data != null && data.m_Value < nearTutorialValue)
                {
                    nearTutorialValue = data.m_Value;
                    m_LockType = m_SubButton[i].m_LockType;
                }
            }
        }

        // An empty wish pool tints black the first UISprite found on this object or its children;
        // LoadChildUI then shows a closed message instead of opening the panel.
        if (m_LobbyButtonType == LOBBYBUTTONTYPE.WISH && CSDataCenter.s_instance.GetWishPoolDataList().Count == 0)
        {
            UISprite back = gameObject.GetComponentInChildren<UISprite>();
            if (back != null)
            {
                back.color = Color.black;
            }

        }

        // Cached after the SEPCIAL_BATTLE branch, so it reflects the lock type chosen there.
        m_LockResult = CSDatabase.instance.GetLockResult(m_LockType, false);
	}
	// Use this for initialization
	void Start () {
        // Registers this transform with CSPromptManager for each target type tied to the button;
        // only FIGHTING, HALLROAD and PVP register anything.
        switch (m_LobbyButtonType)
        {
            case LOBBYBUTTONTYPE.FIGHTING:
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Fight_Elite);
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Fight_General);
                break;

            case LOBBYBUTTONTYPE.HALLROAD:
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Hallroad_Training);
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Hallroad_Equip_Hair);
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Hallroad_Equip_Bikini);
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Hallroad_Equip_Glove);
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Hallroad_Equip_Shoes);
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Hallroad_Equip_Decorative);
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Hallroad_Equip_Waist);
                break;
            case LOBBYBUTTONTYPE.PVP:
                CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.PVP);
                break;
            case LOBBYBUTTONTYPE.SPECIAL:
            case LOBBYBUTTONTYPE.ELITE:
                break;
            default: 
                break;
        }
	}
    /// <summary>
    /// Touches the object or the tween only when its state differs, so the per-frame calls from
    /// FixedUpdate leave an already matching marker alone.
    /// </summary>
    public void SetNoteActive(bool Active)
    {
        if (m_NoteObject != null && m_NoteObject.gameObject.activeSelf != Active)
        {
            m_NoteObject.gameObject.SetActive(Active);
        }
        if (m_NoteEffect != null && m_NoteEffect.enabled != Active)
        {
            m_NoteEffect.enabled = Active;
        }
    }
    /// <summary>
    /// Unity runs this after Awake and on every later activation, but not if Awake left the object
    /// inactive. Deactivating for m_VisibleLockType also stops FixedUpdate until the button is
    /// enabled again.
    /// </summary>
    void OnEnable()
    {
        CSDatabase.instance.SetUnLockButten(this.gameObject, m_LockType);
        if (CSDatabase.instance.GetLockResult(m_VisibleLockType, false) == true)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the confirm sound even when locked. Once the lock passes, it shows the battle loading
    /// overlay, reports Click(0) to the tutorial manager and disables the BoxCollider, so the
    /// button cannot fire again while the new main UI loads.
    /// </summary>
    public void ChangeScene()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        if (CSDatabase.instance.GetLockResult(m_LockType, true) == false)
        {
            CSInterfaceBattleLoading.s_instance.SetVisible(true);
            CSTutorialManager.Instance.Click(0);
            BoxCollider collider = GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = false;
            }

            // Types whose case only breaks, and WISH and DMM_WEB, which have no case, load nothing
            // from here; STORE, MAIL, NEWS and similar types act in LoadChildUI.
            switch (m_LobbyButtonType)
            {
                case LOBBYBUTTONTYPE.OUTSIDEGAME:
                    CSUIsManager.s_LoadMainUI("InterfaceOutSideGame", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.GASHAPON:
                    CSUIsManager.s_LoadMainUI("InterfaceLottery", "InterfaceLobby");
                    CSTutorialManager.Instance.TutorialEnd(false);
                    break;
                case LOBBYBUTTONTYPE.HALLROAD:
                    // HALLROAD is the one main screen opened through CSUIBoxingHallPanel.OpenPanel
                    // rather than s_LoadMainUI.
                    CSUIBoxingHallPanel.OpenPanel("InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.FIGHTING:
                    CSUIsManager.s_LoadMainUI("InterfaceMapGeneral", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.PVP:
                    CSUIsManager.s_LoadMainUI("InterfacePVP", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.SPECIAL:
                    CSUIsManager.s_LoadMainUI("InterfaceSpecial", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.STORE:
                    break;
                case LOBBYBUTTONTYPE.MAIL:
                    break;
                case LOBBYBUTTONTYPE.ACTIVITY_CENTER:
                    CSUIsManager.s_LoadMainUI("InterfaceMission", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.STOREDVALUE:
                    break;
                case LOBBYBUTTONTYPE.ELITE:
                    CSUIsManager.s_LoadMainUI("InterfaceElite", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.SIGNIN_REWARD:
                    break;
                case LOBBYBUTTONTYPE.SEPCIAL_BATTLE:
                    break;
                case LOBBYBUTTONTYPE.FRIEND:
                    break;
                case LOBBYBUTTONTYPE.NEWS:
                    break;
                case LOBBYBUTTONTYPE.RANK:
                    CSUIsManager.s_LoadMainUI("InterfaceRank", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.LOVE_ROOM:
                    CSUIsManager.s_LoadMainUI("InterfaceLoveRoom", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.ROLE_INTERACTIVE:
                    CSUIsManager.s_LoadMainUI("InterfaceRoleInteractive", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.ASSASSIN:
                    CSUIsManager.s_LoadMainUI("InterfaceAssassin", "InterfaceLobby");
                    break; 
                case LOBBYBUTTONTYPE.FORTIFICATION:
                    break;
            }
        }
    }

    /// <summary>
    /// Opens panels over the lobby. Unlike ChangeScene, it shows no loading overlay and leaves the
    /// collider enabled, so the button stays clickable. ACTIVITY_CENTER is the exception: it still
    /// loads a main UI, the same call as in ChangeScene.
    /// </summary>
    public void LoadChildUI()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        if (CSDatabase.instance.GetLockResult(m_LockType, true) == false)
        {
            CSTutorialManager.Instance.Click(0);
            switch (m_LobbyButtonType)
            {
                case LOBBYBUTTONTYPE.OUTSIDEGAME:
                    break;
                case LOBBYBUTTONTYPE.GASHAPON:
                    break;
                case LOBBYBUTTONTYPE.HALLROAD:
                    break;
                case LOBBYBUTTONTYPE.FIGHTING:
                    break;
                case LOBBYBUTTONTYPE.PVP:
                    break;
                case LOBBYBUTTONTYPE.SPECIAL:
                    break;
                case LOBBYBUTTONTYPE.STORE:
                    // The static store type is set before the load, so it already reads Normal
                    // when the store interface comes up.
                    CSInterfaceStore.s_StoreType = StoreType.Normal;
                    CSUIsManager.s_LoadChildUI("InterfaceStore", null);
                    break;
                case LOBBYBUTTONTYPE.MAIL:
                    CSUIsManager.s_LoadChildUI("InterfaceMailbox", null);
                    break;
                case LOBBYBUTTONTYPE.ACTIVITY_CENTER:
                    CSUIsManager.s_LoadMainUI("InterfaceMission", "InterfaceLobby");
                    break;
                case LOBBYBUTTONTYPE.STOREDVALUE:
                    CSUIsManager.s_Load_IAP();
                    break;
                case LOBBYBUTTONTYPE.ELITE:
                    break;
                case LOBBYBUTTONTYPE.SIGNIN_REWARD:
                    CSUIsManager.s_LoadChildUI("InterfaceSignInReward", null);
                    break;
                case LOBBYBUTTONTYPE.SEPCIAL_BATTLE:
                    CSInterfaceLobby.s_instance.ClickShowSpecialBattlePanel();
                    // SEPCIAL_BATTLE and FRIEND advance the tutorial right after opening their
                    // panels.
                    CSTutorialManager.Instance.DoTutorial();
                    break;
                case LOBBYBUTTONTYPE.FRIEND:
                    CSUIsManager.s_LoadChildUI("InterfaceFriend", null);
                    CSTutorialManager.Instance.DoTutorial();
                    break;
                case LOBBYBUTTONTYPE.NEWS:
                    // A URL from the current network wins; the fallback is the scene manager's
                    // m_NewsURL, the field Awake checks for visibility. DMM_WEB follows the same
                    // pattern and reuses the "InterfaceNews" panel, differing only in the URL
                    // passed through s_WebUrl.
                    string url = CSNetworkManager.s_NowNetwork.m_UrlNews;
                    if (string.IsNullOrEmpty(url) == true)
                    {
                        url = CSSceneManager.s_instance.m_NewsURL;
                    }
                    CSLoginPanel_News.s_WebUrl = url;
                    CSUIsManager.s_LoadChildUI("InterfaceNews", null);
                    break;
                case LOBBYBUTTONTYPE.DMM_WEB:
                    string dmm_url = CSNetworkManager.s_NowNetwork.m_DDMUrl;
                    if (string.IsNullOrEmpty(dmm_url) == true)
                    {
                        dmm_url = CSSceneManager.s_instance.m_DMMURL;
                    }
                    CSLoginPanel_News.s_WebUrl = dmm_url;
                    CSUIsManager.s_LoadChildUI("InterfaceNews", null);
                    break;
                case LOBBYBUTTONTYPE.FORTIFICATION:
                    // FORTIFICATION never opens anything here; it only shows the localized
                    // "NoActivity" message.
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NoActivity"), 3);
                    break;
                case LOBBYBUTTONTYPE.WISH:
                    // Repeats the empty-pool test from Awake at click time, so a pool that has
                    // filled since then opens normally.
                    if (CSDataCenter.s_instance.GetWishPoolDataList().Count > 0)
                    {
                        CSUIsManager.s_LoadChildUI("InterfaceWish", null);
                    }
                    else
                    {
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Wish_Close"), 3);
                    }
                    break;
                case LOBBYBUTTONTYPE.RANK:
                    break;
                case LOBBYBUTTONTYPE.LOVE_ROOM:
                    break;
                case LOBBYBUTTONTYPE.ROLE_INTERACTIVE:
                    CSUIsManager.s_LoadChildUI("InterfaceRoleInteractive", null);
                    break;
                case LOBBYBUTTONTYPE.ASSASSIN:
                    break;
            }
        }
    }

    /// <summary>
    /// Skips the frame while either singleton is missing. Lock polling takes priority: the note
    /// updates start only once m_LockResult has gone false.
    /// </summary>
    void FixedUpdate()
    {
        if (CSDatabase.instance == null || CSDataCenter.s_instance == null)
        {
            return;
        }
        if (m_LockResult == true)
        {
            m_LockResult = CSDatabase.instance.SetUnLockButten(this.gameObject, m_LockType);
        }
        else if (m_LobbyButtonType == LOBBYBUTTONTYPE.GASHAPON)
        {
            UpdateGashapon();
        }
        else if (m_LobbyButtonType == LOBBYBUTTONTYPE.FRIEND)
        {
            UpdateFriend();
        }
    }

    /// <summary>
    /// GachaType 1 compares the choice counter and GachaType 2 the cosplay counter against the
    /// shared s_LotteryFreeChooseTimes. The marker is on once the counter reaches that value, so
    /// with a threshold of 10 a count of 10 lights it and 9 does not. Any other type keeps it off.
    /// </summary>
    void UpdateGashapon()
    {
        if (CSDataCenter.GachaType == 1)
        {//choice
            if (CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= CSDataCenter.s_LotteryFreeChooseTimes)
            {
                SetNoteActive(true);
            }
            else
            {
                SetNoteActive(false);
            }
        }
        else if (CSDataCenter.GachaType == 2)
        {//Cosplay
            if (CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= CSDataCenter.s_LotteryFreeChooseTimes)
            {
                SetNoteActive(true);
            }
            else
            {
                SetNoteActive(false);
            }
        }
        else
        {//old gacha
            SetNoteActive(false);
        }
    }

    /// <summary>
    /// Rechecks the lock each tick; while locked, the marker stays as it was, which is off after
    /// Awake. Once unlocked, the marker lights when either friend flag is set.
    /// </summary>
    void UpdateFriend()
    {
        if (CSDatabase.instance.GetLockResult(m_LockType, true) == false)
        {
            if (CSDataCenter.s_instance.m_FriendNote_Request == true || CSDataCenter.s_instance.m_FriendNote_Friend == true)
            {
                SetNoteActive(true);
            }
            else
            {
                SetNoteActive(false);
            }
        }
    }
}
