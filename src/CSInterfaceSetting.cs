/*
 * Runs the settings panel. Start fills it from shared game state: the player's hall road and role
 * progress, the account name, audio volumes, notification switches and the story switch. It also
 * decides which optional buttons are shown. The Click methods are UI handlers. Each on/off switch
 * is a pair of objects where index 0 shows "on" and index 1 shows "off"; a click flips both and
 * then flips the stored flag, so the pair and the flag must agree, and Start sets them up that
 * way. Logout, clearing data and changing language all end by loading a scene or blocking the UI
 * with a restart prompt.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInterfaceSetting : MonoBehaviour
{
    public GameObject FM_;

    [SerializeField]
    private UIPanel m_Panel;

    [SerializeField]
    private UISprite m_RoleIcon;
    [SerializeField]
    private UILabel m_HallRoadName;
    [SerializeField]
    private UILabel m_HallRoadLv;
    [SerializeField]
    private UILabel m_HallRoadLvMax;
    [SerializeField]
    private UILabel m_HallRoadExp;
    [SerializeField]
    private UILabel m_RoleLv;
    [SerializeField]
    private UILabel m_RoleLvMax;
    [SerializeField]
    private UILabel m_RoleExp;
    [SerializeField]
    private UILabel m_Account;

    [SerializeField]
    private GameObject[] m_GetAP;
    [SerializeField]
    private GameObject[] m_RefreshStore;
    [SerializeField]
    private GameObject[] m_FullAP;
    [SerializeField]
    private GameObject[] m_FullSkillPoint;
    [SerializeField]
    private GameObject[] m_ShowStory;

    [SerializeField]
    private UIButton m_RoleButton;

    [SerializeField]
    private GameObject m_ExchangeButton;
    [SerializeField]
    private CSInterfaceSettingExchange m_SettingExchange;

    [SerializeField]
    private GameObject m_LogOutButton;

    [SerializeField]
    private UILabel m_Version;

    [SerializeField]
    private GameObject m_BindingButton;
    [SerializeField]
    private CSInterfaceSettingBinding m_SettingBinding;

    [SerializeField]
    private GameObject m_LanguageButton;
    [SerializeField]
    private UIPanel m_LanguageObject;

    [SerializeField]
    private GameObject m_InviteButton;
    [SerializeField]
    private CSInterfaceSettingInvite m_SettingInvite;

    [SerializeField]
    private GameObject m_AmountCenter;
    [SerializeField]
    private GameObject m_CustomerService;

    [SerializeField]
    private GameObject m_BBS;

    [SerializeField]
    private GameObject m_FavoriteButton;

    [SerializeField]
    private GameObject m_ClearInfo;

    [SerializeField]
    private CSValueControl m_ControlMusic;
    [SerializeField]
    private CSValueControl m_ControlSound;
    [SerializeField]
    private CSValueControl m_ControlRoleAudio;

    [SerializeField]
    private GameObject m_ClearObject;
    public GameObject ExButton;

    void Update()
    {
    }

    /// <summary>
    /// Sets up every widget once, when the panel is created. The language list is hidden, and the
    /// exchange, binding and invite sub-panels start closed until their buttons are clicked.
    /// </summary>
    void Start()
    {
        m_LanguageObject.gameObject.SetActive(false);

        BAPovCamera.HookSettings(this);

        m_SettingInvite.gameObject.SetActive(false);

        m_FavoriteButton.gameObject.SetActive(CSFavoriteManager.s_CheckShow);

        m_LanguageButton.SetActive(CSSceneManager.s_instance.m_IsSelectLanguage);

        // Each slider starts at the audio manager's current volume. Its callback writes every
        // change straight back to the manager, so no separate save step happens here.
        m_ControlMusic.Init(CSAudioManager.m_AudioManager.GetMusic(), new System.Action<int>(this.UpdateMusic));
        m_ControlSound.Init(CSAudioManager.m_AudioManager.GetSound(), new System.Action<int>(this.UpdateSound));
        m_ControlRoleAudio.Init(CSAudioManager.m_AudioManager.GetRoleAudio(), new System.Action<int>(this.UpdateRoleAudio));

        List<CSNetwork> m = CSDatabase.instance.GetNetworkList(false);
        int v = m.Count;

        m_LogOutButton.SetActive(true);

        if (null != m_Version)
        {
            m_Version.text = CSCommonFunctionScript.GetVersion(false);
        }

        // The portrait sprite name is "head_" plus the current role, and the role button reuses
        // that same name as its normal sprite.
        m_RoleIcon.spriteName = "head_" + CSDataCenter.s_instance.GetNowRole();
        m_RoleButton.normalSprite = m_RoleIcon.spriteName;
        m_HallRoadName.text = CSDataCenter.m_PKHallRoad.Name;
        string cColor = string.Empty;
        string cColor_end = string.Empty;
        m_HallRoadLv.text = cColor + Localization.Get("Setting_HallRoadLv") + cColor_end + CSDataCenter.m_PKHallRoad.LV.ToString() + "[-]";
        m_HallRoadLvMax.text = cColor + Localization.Get("Setting_Limits") + cColor_end + "[-]";
        // The database gives the experience needed for the current level, so the label reads
        // current over needed, for example 40/100.
        int iExp = CSDatabase.instance.GetHallroadExp(CSDataCenter.m_PKHallRoad.LV);
        m_HallRoadExp.text = cColor + Localization.Get("Setting_HallRoadExp") + cColor_end + CSDataCenter.m_PKHallRoad.Exp.ToString() + "/" + iExp.ToString();

        m_RoleLv.text = cColor + Localization.Get("Setting_HallRoleLv") + cColor_end + CSDataCenter.m_PKRoleInfo.LV.ToString();
        // The role level cap label shows the hall road level rather than a separate role limit.
        m_RoleLvMax.text = cColor + Localization.Get("Setting_Limits") + cColor_end + CSDataCenter.m_PKHallRoad.LV.ToString();
        iExp = CSDatabase.instance.GetRoleExp(CSDataCenter.m_PKRoleInfo.LV);
        m_RoleExp.text = cColor + Localization.Get("Setting_HallRoleExp") + cColor_end + CSDataCenter.m_PKRoleInfo.Exp.ToString() + "/" + iExp.ToString();

        // The UID is split on underscores and the second part is taken when there is one:
        // "abc_123" gives "123" and "a_b_c" gives "b". A UID with no underscore is shown whole.
        string[] sID = CSDataCenter.m_PKRoleInfo.UID.Split(new string[] { "_" }, System.StringSplitOptions.None);
        string sAccount = sID.Length > 1 ? sID[1] : sID[0];

        m_AmountCenter.SetActive(false);
        m_CustomerService.SetActive(false);
        m_BBS.SetActive(false);
        m_Account.text = cColor + Localization.Get("Setting_Account") + "[-]" + cColor_end + sAccount + "[-]";
        // The displayed account name is also stored in PlayerPrefs under "userid".
        PlayerPrefs.SetString("userid", sAccount);

        // Each notification pair needs at least two elements. Index 0 is active when the manager's
        // flag is on, and index 1 when it is off.
        m_GetAP[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyGetAP);
        m_GetAP[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyGetAP);

        m_RefreshStore[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyStoreRefresh);
        m_RefreshStore[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyStoreRefresh);

        m_FullAP[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyActFull);
        m_FullAP[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyActFull);

        m_FullSkillPoint[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyTrainPointFull);
        m_FullSkillPoint[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyTrainPointFull);

        // The story pair follows the stored story setting in the same way as the notification
        // pairs.
        if (CSDataManager.s_instance.GetShowStory())
        {
            m_ShowStory[0].SetActive(true);
            m_ShowStory[1].SetActive(false);
        }
        else
        {
            m_ShowStory[0].SetActive(false);
            m_ShowStory[1].SetActive(true);
        }

        // The exchange button, the invite button and the optional clear-data object all follow the
        // scene manager's exchange flag.
        m_ExchangeButton.SetActive(CSSceneManager.s_instance.m_IsExchange);
        m_InviteButton.SetActive(CSSceneManager.s_instance.m_IsExchange);

        if (m_ClearObject != null)
        {
            m_ClearObject.SetActive(CSSceneManager.s_instance.m_IsExchange);
        }

        // When exchange is enabled and the BattleAI lock check returns true, the invite button is
        // hidden again.
        if (CSSceneManager.s_instance.m_IsExchange && CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleAI, false))
        {
            m_ExchangeButton.SetActive(true);
            m_InviteButton.SetActive(false);
        }
        m_ExchangeButton.SetActive(true);


        UpdateBindingButton();
        m_SettingExchange.Hide();
        m_SettingBinding.Hide();
    }

    /// <summary>
    /// Sets up the account binding button. This runs in Start and again after each binding flow,
    /// through ClickAccmountBindingCB. Only account type 0, which the code marks as a device
    /// account, goes through the setup steps; every other type just deactivates the button.
    /// </summary>
    private void UpdateBindingButton()
    {
        if (CSDataManager.s_instance.GetCurrentType() == 0)// Device
        {
            m_BindingButton.SetActive(true);

            UIButton button = m_BindingButton.GetComponent<UIButton>();
            if (button != null)
            {
                // Clearing the click list before adding keeps repeated calls from stacking
                // duplicate ClickAccmountBinding handlers.
                button.onClick.Clear();
                EventDelegate.Add(button.onClick, ClickAccmountBinding);
            }

            // Passing true also finds inactive children, so sprites hidden earlier are seen again
            // on later calls.
            UISprite[] sprites = m_BindingButton.GetComponentsInChildren<UISprite>(true);
            foreach (var it in sprites)
            {
                if (it.spriteName != null && it.spriteName.StartsWith("FB"))
                {
                    it.gameObject.SetActive(false); // hide all social media
                }
            }

            UILabel[] labels = m_BindingButton.GetComponentsInChildren<UILabel>(true);
            foreach (var it in labels)
            {
                // A label with a localize component is reactivated and its text is refreshed from
                // its key. A label without one is scanned character by character, and the scan
                // stops at the first character in the range.
                UILocalize il = it.GetComponent<UILocalize>();
                if (il != null)
                {
                    it.gameObject.SetActive(true);
                    it.enabled = true;
                    if (!string.IsNullOrEmpty(il.key))
                    {
                        it.text = Localization.Get(il.key);
                    }
                }
                else if (it.text != null)
                {
                    string str = it.text;
                    for (int i = 0; i < str.Length; ++i)
                    {
                        var c = str[i];
                        if ('\u0e00' <= c && c <= '\u0e7f') // thai lang range
                        {
                            it.gameObject.SetActive(false);
                            break;
                        }
                    }
                }
            }


            m_BindingButton.SetActive(false);
        }
        else
        {
            m_BindingButton.SetActive(false);
        }
    }

    public void ClickCustomerService()
    {
    }

    public void ClickBBS()
    {
    }

    public void ClickAmountCenter()
    {
    }

    /// <summary>
    /// Opens the invite sub-panel, which Start left inactive.
    /// </summary>
    public void ClickInvite()
    {
        m_SettingInvite.Show();
    }

    public void ClickClearData()
    {
        // Shows a confirmation dialog. Only confirming runs ClickClearDataOK, and the cancel
        // callback is null.
        CSMessageChoose.s_instance.OnMessageDisplay(Localization.Get("ClearDataMessage"), ClickClearDataOK, null, false);
    }

    /// <summary>
    /// Clears the engine's asset cache, the stored role audio and the recorded bundle versions. It
    /// then blocks all input with a restart prompt so the game does not keep running on the cleared
    /// data.
    /// </summary>
    private void ClickClearDataOK()
    {
        Caching.ClearCache();

        CSRoleAudio.s_instance.ClearRoleAudioData();

        AssetLoader.instance.ClearBundleVersion(); 

        CSUIsManager.BalckAndCanNotClick(Localization.Get("RestartGame"));
    }

    public void UpdateMusic(int Value)
    {
        CSAudioManager.m_AudioManager.SetMusicVolume(Value);
    }

    public void UpdateSound(int Value)
    {
        CSAudioManager.m_AudioManager.SetSoundVolume(Value);
    }

    public void UpdateRoleAudio(int Value)
    {
        CSAudioManager.m_AudioManager.SetRoleAudioVolume(Value);
    }

    public void ClickLogout()
    {
        this.DoLogout();
    }

    /// <summary>
    /// Loads the scene named "Null" first and resets the game only in the load callback. The reset
    /// therefore happens after this panel's scene has been left.
    /// </summary>
    private void DoLogout()
    {
        CSUIsManager.s_LoadScene("Null", delegate ()
        {
            CSSceneManager.s_instance.ResetGame(false, true, "ClickLogout !!!!!!!!!");
        });

    }

    public void ClickExchasnge()
    {
        m_SettingExchange.Show();
    }

    /// <summary>
    /// Opens the binding sub-panel and passes a callback, so the binding button is rebuilt once the
    /// sub-panel reports back.
    /// </summary>
    public void ClickAccmountBinding()
    {
        m_SettingBinding.Show(ClickAccmountBindingCB);
    }

    private void ClickAccmountBindingCB()
    {
        UpdateBindingButton();
    }

    /// <summary>
    /// Flips the visible pair first, then saves the opposite of the stored value: a stored true is
    /// saved as 0 and a stored false as 1.
    /// </summary>
    public void ClickShowStory()
    {
        m_ShowStory[0].SetActive(!m_ShowStory[0].activeSelf);
        m_ShowStory[1].SetActive(!m_ShowStory[1].activeSelf);

        if (CSDataManager.s_instance.GetShowStory())
        {
            CSDataManager.s_instance.SaveShowStory(0);
        }
        else
        {
            CSDataManager.s_instance.SaveShowStory(1);
        }

    }

    /// <summary>
    /// Flips the pair and the manager's flag together. If anything changed the flag without
    /// updating the pair, the two would stay inverted from then on.
    /// </summary>
    public void ClickGetAP()
    {
        m_GetAP[0].SetActive(!m_GetAP[0].activeSelf);
        m_GetAP[1].SetActive(!m_GetAP[1].activeSelf);

        CSClientPushNotificationManagerScript.Instance.SwitchGetAPNotificationFlag();
    }

    public void ClicFullAP()
    {
        m_FullAP[0].SetActive(!m_FullAP[0].activeSelf);
        m_FullAP[1].SetActive(!m_FullAP[1].activeSelf);

        CSClientPushNotificationManagerScript.Instance.SwitchActNotificationFlag();
    }

    public void ClickFullSkillPoint()
    {
        m_FullSkillPoint[0].SetActive(!m_FullSkillPoint[0].activeSelf);
        m_FullSkillPoint[1].SetActive(!m_FullSkillPoint[1].activeSelf);

        CSClientPushNotificationManagerScript.Instance.SwitchTrainPointNotificationFlag();
    }

    public void ClickRefreshStore()
    {
        m_RefreshStore[0].SetActive(!m_RefreshStore[0].activeSelf);
        m_RefreshStore[1].SetActive(!m_RefreshStore[1].activeSelf);

        CSClientPushNotificationManagerScript.Instance.SwitchStoreRefreshNotificationFlag();
    }

    /// <summary>
    /// Plays the panel's closing effect. CloseFinish runs when it completes, which destroys the
    /// panel and updates the UI manager's child list.
    /// </summary>
    public void ClickClose()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, this.CloseFinish);
    }

    public void CloseFinish()
    {
        Destroy(gameObject);
        CSUIsManager.s_SetChildList(gameObject, false);
    }

    /// <summary>
    /// Does nothing when the ChangeRole lock check returns true. Otherwise it shows the loading
    /// screen and moves to the character screen in the Hallroad scene.
    /// </summary>
    public void ClickRoleIcon()
    {
        if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.ChangeRole, true))
        {
            return;
        }

        CSInterfaceBattleLoading.s_instance.SetVisible(true);
        // The current main panel name is remembered so the character screen knows which panel to
        // return to. It stays empty when the character screen is already the main panel.
        string LastUICache = string.Empty;
        if (CSUIsManager.s_MainPanel.name != "InterfaceCharacter")
        {
            LastUICache = CSUIsManager.s_MainPanel.name;
        }

        CSUIsManager.s_LoadScene_NextUI("Hallroad", "InterfaceCharacter", LastUICache, () =>
        {
            if (CSCharManager.instance != null)
            {
                CSCharManager.instance.ChangePlayerAnimatorController(0, ROLE_TYPE.PLAYER);
                CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
            }

            if (CSInterfaceBasicInfo.s_instance != null)
            {
                CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
            }
        });


        // Closes this panel and clears the map target while the scene load continues.
        this.ClickClose();
        CSInterfaceMapGeneral.ClearTarget();
    }

    public void ClickFavorite()
    {
        CSFavoriteManager.s_instance.Show();
    }

    /// <summary>
    /// Activates the language list before running its opening effect, because the list starts
    /// inactive.
    /// </summary>
    public void ClickLanguage()
    {
        m_LanguageObject.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_LanguageObject, true);
    }

    /// <summary>
    /// Always hides the language list. A restart is needed only when the choice differs from the
    /// current language: the choice is saved to the "GameLanguage" preference and input is blocked
    /// behind a restart prompt. Choosing the current language only closes the list.
    /// </summary>
    public void SetLanguage(CSSceneManager.CSLanguage Language)
    {
        m_LanguageObject.gameObject.SetActive(false);

        if (Language != CSSceneManager.s_instance.m_Language)
        {
            PlayerPrefs.SetInt("GameLanguage", (int)Language);
            PlayerPrefs.Save();

            CSUIsManager.BalckAndCanNotClick(Localization.Get("RestartGame"));
        }
    }

    private void ClickReset()
    {
        CSGameApplication.s_instance.ExitGame();
    }

    /// <summary>
    /// Each Select method passes one fixed language to SetLanguage.
    /// </summary>
    public void SelectEn()
    {
        SetLanguage(CSSceneManager.CSLanguage.English);
    }

    public void SelectCht()
    {
        SetLanguage(CSSceneManager.CSLanguage.TraditionalChinese);
    }

    public void SelectChs()
    {
        SetLanguage(CSSceneManager.CSLanguage.SimpleChinese);
    }
}
