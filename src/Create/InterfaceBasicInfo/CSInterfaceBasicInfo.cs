/*
 * Runs the shared top bar: name, role icon, level, both coin counts, AP, the return button and an
 * AP recovery tooltip. Each Update* method copies a value from CSDataCenter.m_PKHallRoad into its
 * labels, and Start calls them all once. OnBasicDisplay switches the bar's sections between fixed
 * layouts. OnReturnClick goes back to the last UI in CSUIsManager's front list, loading its scene
 * first when that differs from the current one. Update picks the store object by the scene
 * manager's name, refreshes the AP tooltip while it is open and hands the return button to
 * CSPromptManager each frame.
 */
using UnityEngine;

public class CSInterfaceBasicInfo : MonoBehaviour
{
	/// <summary>
	/// Set true in Update when the bar sits under a MonoAPK scene manager; nothing shown here sets
	/// it back to false.
	/// </summary>
	public bool MonoAPK = false;
	public GameObject NormalIAP;
	public GameObject MonoIAP;

	void Awake()
	{
        s_instance = this;
	}
    public static CSInterfaceBasicInfo s_instance;

    public GameObject m_All;
    public GameObject m_BG;

    public GameObject m_BasicAll;
    public GameObject m_HallroaInfo;
    public GameObject m_HallroaInfoNoLv;
    public GameObject m_Return;

    public UISprite m_RoleIcon;
    public UILabel Lab_Hallroad;
    public UILabel Lab_Hallroad_1;
    public UILabel Lab_CoinVirtual;
    public UILabel Lab_CoinGeneral;
    public UILabel Lab_AP;
    public UILabel Lab_LevelHallroad;
    public UILabel Lab_LevelHallroad2;

    public GameObject m_APTimeInfo;
    public UILabel m_Lab_APTime;

    public void DeletePVP()
    {
        PlayerPrefs.DeleteKey("PVP");
    }

    void Start()
    {
        // The AP tooltip stays hidden until OnPressAP.
        m_APTimeInfo.SetActive(false);

        UpdateRoleIcon();
        UpdateName();
        UpdateAP();
        UpdateLV();
        UpdateCoinGeneral();
        UpdateCoinVirtual();
    }

    /// <summary>
    /// Destroys the whole bar object and clears the static; does nothing when no instance exists.
    /// </summary>
    public static void DestroyInstance()
    {
        if (s_instance != null)
        {
            Object.Destroy(s_instance.gameObject);
            s_instance = null;
        }
    }

    public void UpdateRoleIcon()
    {
        // The sprite name is "head_" followed by the string form of the current role.
        m_RoleIcon.spriteName = "head_" + CSDataCenter.s_instance.GetNowRole();
    }

    public void UpdateName()
    {
        Lab_Hallroad.text = CSDataCenter.m_PKHallRoad.Name;
        Lab_Hallroad_1.text = CSDataCenter.m_PKHallRoad.Name;
    }

    public void UpdateCoinGeneral()
    {
        Lab_CoinGeneral.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
    }

    public void UpdateCoinVirtual()
    {
        Lab_CoinVirtual.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
    }

    /// <summary>
    /// Maximum AP depends on level. At or above the maximum, the count gets a color tag. For
    /// example, AP 50 with max 50 gives "[00FFFF]50[-]/50", while AP 30 gives "30/50".
    /// </summary>
    public void UpdateAP()
    {
        int _MaxAP = CSDatabase.instance.GetMaxAP(CSDataCenter.m_PKHallRoad.LV);
        string _ApStr = string.Empty;
        if (CSDataCenter.m_PKHallRoad.AP >= _MaxAP)
        {
            _ApStr += "[00FFFF]";
        }
        _ApStr += CSDataCenter.m_PKHallRoad.AP;
        if (CSDataCenter.m_PKHallRoad.AP >= _MaxAP)
        {
            _ApStr += "[-]";
        }
        _ApStr += ("/" + _MaxAP);

        Lab_AP.text = _ApStr;
    }

    public void UpdateLV()
    {
        Lab_LevelHallroad.text = CSDataCenter.m_PKHallRoad.LV.ToString();
        Lab_LevelHallroad2.text = CSDataCenter.m_PKHallRoad.LV.ToString();
    }


    
    public void init(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void InterfaceSwitch(bool enable)
    {
    }

    /// <summary>
    /// Does nothing when the front list is empty. Otherwise the target is its last entry, and the
    /// current main panel name is read before any load so the music check at the end refers to the
    /// panel shown when the click arrived.
    /// </summary>
    public void OnReturnClick()
    {
        if (CSUIsManager.s_FrontList.Count == 0)
        {
            return;
        }

        var _NowUI = CSUIsManager.s_FrontList[CSUIsManager.s_FrontList.Count - 1];
        var _RemovedUI = CSUIsManager.s_MainPanel.name;
        var _NowScene = GetFrontScene(_NowUI);

        // The loading overlay is shown before the load calls below.
        if (CheckReturnLoading())
        {
            CSInterfaceBattleLoading.s_instance.SetVisible(true);
        }

        CSTutorialManager.Instance.Click(float.MaxValue);

        if (CSUIsManager.s_CurrentScene != _NowScene)
        {
            CSUIsManager.s_LoadScene_FrontUI(_NowScene, null);
        }
        else
        {
            CSUIsManager.s_LoadFrontUI(null);
        }

        if (_RemovedUI != null && _RemovedUI == "InterfaceFighting")
        {
            CSAudioManager.m_AudioManager.ChangeMusic((int)SCENE_MUSIC.HALLROOM, true);
        }
    }

    /// <summary>
    /// True when the scene is not "Hallroad", when the main panel is InterfaceBoxingHall, or when
    /// the main panel is InterfaceCharacter and the last front UI is not InterfaceBoxingHall. For
    /// example, returning from InterfaceCharacter to InterfaceEquipment shows loading.
    /// </summary>
    bool CheckReturnLoading()
    {
        //Scene不是主畫面
        if (CSUIsManager.s_CurrentScene != "Hallroad")
        {
            return true;
        }

        //Scene是主畫面，但MainUI不是HallroadUI
        if (CSUIsManager.s_MainPanel.name == "InterfaceBoxingHall")
        {
            return true;
        }
        if (CSUIsManager.s_MainPanel.name == "InterfaceCharacter")
        {
            if (CSUIsManager.s_FrontList[CSUIsManager.s_FrontList.Count - 1] != "InterfaceBoxingHall")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Six hall interfaces map to "Hallroad"; every other UI name maps to the literal string
    /// "Null".
    /// </summary>
    string GetFrontScene(string frontUI)
    {
        string _Scene = "Null";
        if (frontUI == "InterfaceBoxingHall" ||
            frontUI == "InterfaceCharacter" ||
            frontUI == "InterfaceEquipment" ||
            frontUI == "InterfaceTraining" ||
            frontUI == "InterfaceLogistics" ||
            frontUI == "InterfaceItem")
        {
            _Scene = "Hallroad";
        }
        return _Scene;
    }

    

    /// <summary>
    /// RETURN turns on only m_All and the return button. NULL hides m_All alone, leaving children's
    /// own states as they were, and unknown values change nothing.
    /// </summary>
    public void OnBasicDisplay(BASICINFO Index)
    {
        switch (Index)
        {
            case BASICINFO.ALL_HALLROAL:
                {
                    m_All.SetActive(true);
                    m_HallroaInfo.SetActive(true);
                    m_BasicAll.SetActive(true);
                    m_Return.SetActive(false);
                    m_BG.SetActive(true);
                    m_HallroaInfoNoLv.SetActive(false);
                    break;
                }
            case BASICINFO.ALL_RETURN:
                {
                    m_All.SetActive(true);
                    m_HallroaInfo.SetActive(false);
                    m_BasicAll.SetActive(true);
                    m_Return.SetActive(true);
                    m_BG.SetActive(true);
                    m_HallroaInfoNoLv.SetActive(true);
                    break;
                }
            case BASICINFO.ALL_NULL:
                {
                    m_All.SetActive(true);
                    m_HallroaInfo.SetActive(false);
                    m_BasicAll.SetActive(true);
                    m_Return.SetActive(false);
                    m_BG.SetActive(true);
                    m_HallroaInfoNoLv.SetActive(true);
                    break;
                }
            case BASICINFO.RETURN:
                {
                    m_All.SetActive(true);
                    m_Return.SetActive(true);
                    m_HallroaInfo.SetActive(false);
                    m_BasicAll.SetActive(false);
                    m_BG.SetActive(false);
                    m_HallroaInfoNoLv.SetActive(false);
                    break;
                }
            case BASICINFO.NULL:
                {
                    m_All.SetActive(false);
                    break;
                }
            default:
                break;

        }
    }

    /// <summary>
    /// Plays the confirm sound, then opens InterfaceSetting as a child UI.
    /// </summary>
    void ClickName()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSUIsManager.s_LoadChildUI("InterfaceSetting");
    }

    void Update()
    {
        if (transform.parent != null)
        {
            // Needs the object to sit at least three levels below an ancestor; the name three
            // parents up picks which store object is shown.
            if (transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPK" || transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPKTest")
			{
				MonoAPK = true;
				NormalIAP.SetActive(false);
				MonoIAP.SetActive (true);
			}
			else
			{
				NormalIAP.SetActive (true);
				MonoIAP.SetActive (false);
			}
        }

        if (m_APTimeInfo.activeSelf)
        {
            // With AP below max, next = last add time + recovery interval - now, and all = next +
            // interval × (max - AP - 1). For example, AP 47, max 50, interval 300, last add 1000
            // and now 1100 give next 200 and all 800.
            int _MaxAP = CSDatabase.instance.GetMaxAP(CSDataCenter.m_PKHallRoad.LV);
            string _TimeStr;
            if (CSDataCenter.m_PKHallRoad.AP >= _MaxAP)
            {
                _TimeStr = Localization.Get("ApIsFull");
            }
            else
            {
                long _NextTime = CSDataCenter.m_PKHallRoad.APLastAddTime + CSDataCenter.s_RecoveryAPTime - CSDataCenter.s_instance.GetNowTime();
                _TimeStr = Localization.Get("RecoveryApOne");
                _TimeStr = _TimeStr.Replace("##", CSCommonFunctionScript.TimeLongToString(_NextTime, 2));
                long _AllTime = CSDataCenter.m_PKHallRoad.APLastAddTime + CSDataCenter.s_RecoveryAPTime - CSDataCenter.s_instance.GetNowTime() + CSDataCenter.s_RecoveryAPTime * (_MaxAP - CSDataCenter.m_PKHallRoad.AP - 1);
                _TimeStr = _TimeStr + "\n" + Localization.Get("RecoveryApAll");
                // The first "##" was already replaced, so this Replace fills the RecoveryApAll
                // marker, provided RecoveryApOne's text holds just one.
                _TimeStr = _TimeStr.Replace("##", CSCommonFunctionScript.TimeLongToString(_AllTime, 3));
            }
            m_Lab_APTime.text = _TimeStr;
        }

        if (m_Return.activeSelf)
        {
            // Runs every frame the return button is visible.
            CSPromptManager.s_ForReturn(m_Return.transform);
        }
    }
    public void OnPressAP()
    {
        // Opened on press and closed on release, so the tooltip only shows while AP is held.
        m_APTimeInfo.SetActive(true);
    }
    public void OnReleaseAP()
    {
        m_APTimeInfo.SetActive(false);
    }
}
