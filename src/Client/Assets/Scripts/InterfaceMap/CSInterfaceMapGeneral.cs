/*
 * Shows the general chapter map as a world-map screen, one chapter at a time. Start picks the
 * chapter to open from saved progress, tutorial state or the static arrow target, then ShowMap
 * loads that chapter's panel prefab asynchronously and LoadFinish fills it with pooled clouds and
 * section buttons. Left and right clicks or drags load the neighbouring chapter and slide it in
 * while the old panel slides out. DestroyOld then returns the pooled items, destroys the old panel
 * and hides m_Box, which blocks further navigation for as long as a transition is running.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;

public class CSInterfaceMapGeneral : MonoBehaviour
{
    public static CSInterfaceMapGeneral s_instance = null;
    /// <summary>
    /// Chapter the map should open on. Zero means no target, and int.MaxValue means the chapter of
    /// the current NPC data; Start may replace it with the resolved open section.
    /// </summary>
    public static int s_ArrowChapterID = 0;
    public static void ClearTarget()
    {
        s_ArrowChapterID = 0;
    }
    public static void SetArrow(int ArrowID)
    {
        s_ArrowChapterID = ArrowID;
    }
    public static int GetArrow()
    {
        return s_ArrowChapterID;
    }
    [SerializeField]
    private GameObject m_Box;
    [SerializeField]
    private GameObject m_MapAttachObject;
    [SerializeField]
    private UILabel m_StageName;
    [SerializeField]
    private UISprite[] m_StageNo;
    [SerializeField]
    private UIButton m_Btn_General;
    [SerializeField]
    private GameObject m_BtnPic_General;
    [SerializeField]
    private UIButton m_Btn_Elite;
    [SerializeField]
    private GameObject m_BtnPic_Elite;
    [SerializeField]
    private UISprite m_EliteObject;

    

    [SerializeField]
    private GameObject m_ItemPrefab;

    /// <summary>
    /// Chapter ID that the General button reopens; ShowMap updates it on every chapter change.
    /// </summary>
    private int m_NowLevel_General = 0;
    private CSDatabase.ChapterInfo m_ChapterData = null;
    /// <summary>
    /// Open general section read once in Start from the player's general progress; nothing else
    /// updates it.
    /// </summary>
    private int m_LastLevel_General = 0;

    [SerializeField]
    private GameObject m_CloudPrefab;

    [SerializeField]
    private GameObject m_Button_Left;

    [SerializeField]
    private GameObject m_Button_Right;

    [SerializeField]
    private GameObject m_BottonUI;

    /// <summary>
    /// Lock rule that Start passes to SetUnLockButten to gate the Elite button.
    /// </summary>
    private CSDatabase.LockType m_BtnEliteLockType = CSDatabase.LockType.KnowElite;

    CSInterfaceMapInfo m_InterfaceMapInfo = null;

    private GameObject m_MapPanel;
    private GameObject m_NewPlane;

    /// <summary>
    /// Number of clouds that ShowCloud takes from the pool for each loaded panel.
    /// </summary>
    private int m_CloudCount = 3;
    /// <summary>
    /// Slide direction of the pending transition: 0 swaps without sliding, 1 brings the previous
    /// chapter in from the left, -1 brings the next chapter in from the right.
    /// </summary>
    private int m_MoveType = 0;
    private int m_NowChapter = 0;

    private float m_MoveTime = 0.7f;

    /// <summary>
    /// Starts at int.MaxValue so that the first ShowMap call never matches a real chapter ID and
    /// always loads.
    /// </summary>
    private int m_NowLevel = int.MaxValue;

    private CSItemPool m_ItemPool;

    private CSItemPool m_CloudPool;

    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // The NPC chapter is the first entry of normal chapter 1 with mode 0.
        if (CSDataCenter.s_instance.m_ShowNPC)
        {
            CSDatabase.ChapterInfo NpcChapterInfo = CSDatabase.instance.GetChapterFirstInfo(CSDatabase.CSChapterType.Noraml, 1, 0);
            CSDataCenter.s_instance.CreateNPC(NpcChapterInfo);
        }
        InitPool();
        CSDatabase.instance.SetUnLockButten(m_Btn_Elite.gameObject, m_BtnEliteLockType);
        m_EliteObject.alpha = 0.0f;//初始化
        // During the BoxingCombo tutorial the arrow target becomes normal chapter 1, section 3.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            s_ArrowChapterID = CSDatabase.instance.GetChapterInfo(CSDatabase.CSChapterType.Noraml, 1, 3, 0).m_ID;
        }
        if (CSSceneManager.s_instance.m_ShowTutorial)
        {
            TutorialType Type = TutorialType.None;
            // Tutorial steps 16, 17 and 19 are checked in that order, so only the first unfinished
            // one selects the tutorial type whose unlock value becomes the arrow target.
            if (!CSTutorialManager.Instance.CheckIsFinish(16))
            {
                Type = TutorialType.BattleButton;
            }
            else if (!CSTutorialManager.Instance.CheckIsFinish(17))
            {
                Type = TutorialType.BattleFree1;
            }
            else if (!CSTutorialManager.Instance.CheckIsFinish(19))
            {
                Type = TutorialType.BattleAI;
            }

            if (Type != TutorialType.None)
            {
                CSDatabase.CSTutorialAndLock lockData = CSDatabase.instance.GetUnLockData(Type.ToString());
                if (lockData != null)
                {
                    s_ArrowChapterID = lockData.m_Value;
                }
            }
        }

        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Fight_General);
        SetPrompt();

        // Before any arrow target is applied, the map defaults to the open section of the player's
        // general progress.
        m_LastLevel_General = CSDataCenter.s_instance.GetOpenSection(CSDataCenter.m_PKHallRoad.ChapterLevel_General);
        m_NowLevel_General = m_LastLevel_General;
        if (s_ArrowChapterID != 0)
        {
            if (s_ArrowChapterID == int.MaxValue)
            {
                m_NowLevel_General = CSDataCenter.s_instance.m_NpcData.m_ChapterID;
            }
            else
            {
                CSDatabase.ChapterInfo arrowData = CSDatabase.instance.GetChapterInfoById(s_ArrowChapterID);
                // Normal-type targets are replaced by their open section and looked up again; when
                // the lookup fails, the arrow is reset to the default level.
                if (arrowData != null && arrowData.m_Type == CSDatabase.CSChapterType.Noraml)
                {
                    s_ArrowChapterID = CSDataCenter.s_instance.GetOpenSection(s_ArrowChapterID);
                    arrowData = CSDatabase.instance.GetChapterInfoById(s_ArrowChapterID);
                }
                if (arrowData != null)
                {
                    m_NowLevel_General = arrowData.m_ID;
                }
                else
                {
                    s_ArrowChapterID = m_NowLevel_General;
                }
            }
        }

        // ShowMap sets m_ChapterData synchronously before any async load, so OnInstObj below can
        // already read its type.
        OnGeneralClick();
        if (CSInterfaceBasicInfo.s_instance != null)
        {
            OnInstObj(null);
        }
        else
        {
            CSUIsManager.s_Load_BasicInfo(OnInstObj);
        }


    }

    void OnInstObj(GameObject GO)
    {
        // Dream chapters hide the bottom UI and show no basic-info buttons; all other types show
        // the return layout.
        if (m_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_NULL);
            m_BottonUI.SetActive(false);
        }
        else
        {
            CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
            m_BottonUI.SetActive(true);
        }

    }

    private void InitPool()
    {
        // Two separate pools live on this object: one reuses section buttons and the other reuses
        // clouds.
        m_ItemPool = this.gameObject.AddComponent<CSItemPool>();
        m_ItemPool.SetItemPrefab(m_ItemPrefab);

        m_CloudPool = this.gameObject.AddComponent<CSItemPool>();
        m_CloudPool.SetItemPrefab(m_CloudPrefab);
    } 

    private void ShowMap(int Level,int MoveType)
    {
        // Level is read as decimal digits. For 1203045, digits 0–1 give type 12, digits 2–3 give
        // chapter 3 and digit 6 gives 5, so Level needs at least seven digits.
        CSDatabase.CSChapterType ChapterType = (CSDatabase.CSChapterType)(int.Parse(Level.ToString().Substring(0, 2)));
        int ChaPterID = int.Parse(Level.ToString().Substring(2, 2));
        int ChapterMode = int.Parse(Level.ToString().Substring(6, 1));
        // Only the type and chapter are used here: the chapter shown is always the first mode-0
        // entry of that chapter.
        CSDatabase.ChapterInfo NewChapterData = CSDatabase.instance.GetAllChapterInfoById(ChapterType,ChaPterID, 0)[0] as CSDatabase.ChapterInfo;
        if (m_NowLevel != NewChapterData.m_ID)
        {
            m_ChapterData = NewChapterData;
            m_NowLevel = m_ChapterData.m_ID;
            // m_Box marks a transition in progress; the click and drag handlers refuse to act
            // while it is active, and DestroyOld hides it again.
            m_Box.SetActive(true);
            m_MoveType = MoveType;
            m_NowLevel_General = m_ChapterData.m_ID;
            // Chapter key used for ChapterData lookups, e.g. type 12 and chapter 3 give 12*100000
            // + 3*1000 = 1203000.
            int Num = (int)(m_ChapterData.m_Type) * 100000 + m_ChapterData.m_Chapter * 1000;
            CSDatabase.ChapterData Data = CSDatabase.instance.GetChapterData(Num);

            string Cpt = string.Empty;
            if (m_ChapterData.m_Type != CSDatabase.CSChapterType.Dream)
            {
                // Non-dream titles are prefixed with the localized "Chapter<n>" string and a
                // space.
                Cpt = Localization.Get("Chapter" + m_ChapterData.m_Chapter.ToString()) + " ";
            }
            m_StageName.text = Cpt + Data.m_Name;
            m_NowChapter = Num + m_ChapterData.m_Mode;
            // For a non-sliding change with a panel already present, the current panel is handed
            // straight to LoadFinish instead of loading a prefab.
            if (m_MapPanel != null && MoveType ==0)
            {
                LoadFinish(m_MapPanel);
                return;
            }

            // The prefab name is "C" followed by the chapter data ID; LoadFinish receives the
            // instance, or null when loading fails.
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("C" + Data.m_ID.ToString(), "Prefab/Chapter",true, LoadFinish, m_MapAttachObject);
        }
    }

    private void LoadFinish(GameObject Panel)
    {
        // When the panel fails to load, the previous chapter of the same type and mode is shown
        // instead, without sliding.
        if (Panel == null)
        {
            CSDatabase.ChapterInfo preInfo = GetPreChapterInfo();
            ShowMap(preInfo.m_ID, 0);
            return;
        }

        m_NewPlane = Panel;
        // Without a slide the old panel is removed immediately; with a slide, ShowMove defers
        // DestroyOld until the new panel's tween completes.
        if (m_MoveType == 0)//点击的情况下直接切换场景
        {
            DestroyOld();
        }
        ShowCloud();
        ShowPos();
        UpdateButton();
        ShowMove();
        // Invoke looks the method up by name, so renaming HideBattleLoading breaks this delay of
        // one second.
        Invoke("HideBattleLoading", 1);
    }
    
    private void ShowCloud()
    {
        CSMap NowMap = m_NewPlane.gameObject.GetComponentInChildren<CSMap>();
        for (int i = 0; i < m_CloudCount; ++i)
        {
            GameObject cloud = m_CloudPool.GetFreeItem();
            cloud.transform.parent = m_NewPlane.transform;
            cloud.transform.localScale = Vector3.one;
            cloud.gameObject.SetActive(true);
            // Clouds are recorded on the panel's CSMap so that DestroyOld can return them to the
            // pool.
            NowMap.m_CloudData.Add(cloud);
        }
    }

    private void ShowPos()
    {
        GameObject PrePos = null;

        CSMap NowMap = m_NewPlane.gameObject.GetComponentInChildren<CSMap>();
        // Sections are placed in list order, and each path segment joins a section to the one
        // placed before it.
        foreach (CSDatabase.ChapterInfo data in CSDatabase.instance.GetAllChapterInfoById(m_ChapterData.m_Type, m_ChapterData.m_Chapter, 0))
        {
            // The anchor is found by name among active scene objects; sections without an anchor
            // are logged and skipped, so they get no button and no path.
            GameObject PosInstance = GameObject.Find(data.m_AttachID.ToString());
            if (PosInstance == null)
            {
                Debug.Log("Not found pos " + data.m_Section.ToString());
                continue;
            }
            
            GameObject Item = m_ItemPool.GetFreeItem();
            Item.transform.parent = m_NewPlane.transform;
            Item.transform.localScale = Vector3.one;
            Item.transform.localPosition = PosInstance.transform.localPosition;
            NowMap.m_PosData.Add(Item);


            int SelectID = data.m_AttachID;
            for (int i = 0; i < CSDataCenter.m_PKHallRoad.ChapterLevel_Status.Count; ++i)
            {
                // Status entries that differ from the anchor ID only in the last digit replace it,
                // and the last match wins. For example, anchor 1203020 and status 1203023 both
                // give 120302, so 1203023 is shown.
                if (SelectID / 10 == CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i] / 10)
                {
                    SelectID = CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i];
                }
            }


            CSDatabase.ChapterInfo Info = CSDatabase.instance.GetChapterInfoById(SelectID);
            CSMapGeneralButton PosInfo = Item.gameObject.GetComponentInChildren<CSMapGeneralButton>();
            PosInfo.Show(Info);
            if (PrePos == null)
            {
                // The first placed section has no predecessor, so its path stays hidden.
                PosInfo.m_Path.gameObject.SetActive(false);
            }
            else
            {
                PosInfo.m_Path.gameObject.SetActive(true);
                // The path is stretched from the previous button to this one and rotated to match.
                // A predecessor at (0,0) and this button at (100,100) give width 141 and an angle
                // of 45 degrees.
                float Distance = Vector3.Distance(PrePos.transform.localPosition, PosInfo.gameObject.transform.localPosition);
                PosInfo.m_Path.width = (int)Distance;
                Vector3 Start = (PosInfo.gameObject.transform.localPosition - PrePos.transform.localPosition);
                Start = transform.InverseTransformDirection(Start);
                float Angle = Mathf.Atan2(Start.y, Start.x) * Mathf.Rad2Deg;
                PosInfo.m_Path.transform.localEulerAngles = new Vector3(0, 0, Angle);
            }
            PrePos = PosInfo.gameObject;
        }
    }

    private void ShowMove()
    {
        // The width of the elite overlay sprite serves as the slide distance for both panels.
        int Width = m_EliteObject.width;
        if (m_MoveType == 1)
        {
            // When the previous chapter comes in, it starts one width to the left and the old
            // panel leaves to the right; the -1 branch mirrors this.
            m_NewPlane.transform.localPosition = new Vector3(-Width, 0, 0);
            CSCommonFunctionScript.LocalMoveTo(m_NewPlane.transform, Vector3.zero, m_MoveTime, EaseType.EaseInSine, DestroyOld);
            CSCommonFunctionScript.LocalMoveTo(m_MapPanel.transform, new Vector3(Width, 0, 0), m_MoveTime, EaseType.EaseInSine);
        }
        else if (m_MoveType== -1)
        {
            m_NewPlane.transform.localPosition = new Vector3(Width, 0, 0);
            CSCommonFunctionScript.LocalMoveTo(m_NewPlane.transform, Vector3.zero, m_MoveTime, EaseType.EaseInSine, DestroyOld);
            CSCommonFunctionScript.LocalMoveTo(m_MapPanel.transform, new Vector3(-Width, 0, 0), m_MoveTime, EaseType.EaseInSine);
        }
    }

    private void UpdateButton()
    {
        // The left button is shown only when the previous chapter exists in the same type and
        // mode.
        if (GetPreChapterInfo() != null)
        {
            m_Button_Left.gameObject.SetActive(true);
        }
        else
        {
            m_Button_Left.gameObject.SetActive(false);
        }

        if (GetNextChapterInfo() != null)
        {
            // The right button also requires the player's general progress to be in a later
            // chapter than the one shown. Progress in chapter 4 shows it while viewing chapter 3
            // and hides it while viewing chapter 4.
            if (CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General).m_Chapter <= m_ChapterData.m_Chapter)
            {
                m_Button_Right.gameObject.SetActive(false);
            }
            else
            {
                m_Button_Right.gameObject.SetActive(true);
            }

        }
        else
        {
            m_Button_Right.gameObject.SetActive(false);
        }
    }

    private void DestroyOld()
    {
        if (m_MapPanel != null)
        {
            CSMap NowMap = m_MapPanel.gameObject.GetComponentInChildren<CSMap>();
            // Items go back to their pools before the panel is destroyed, so they can be reused by
            // the next panel.
            foreach (GameObject PosItem in NowMap.m_PosData)
            {
                m_ItemPool.AddToFree(PosItem);
            }
            foreach (GameObject Cloud in NowMap.m_CloudData)
            {
                m_CloudPool.AddToFree(Cloud);
            }
            Destroy(m_MapPanel);
            Resources.UnloadUnusedAssets();
        }
        // From here on the newly loaded panel is the current one and is the panel moved out by the
        // next slide.
        m_MapPanel = m_NewPlane;
        
        m_Box.SetActive(false);
        // Re-enables the button for the other mode, which OnGeneralClick disabled. The active
        // mode's picture is drawn at full size and the other at 0.8, and the elite overlay blends
        // to alpha 0 for mode 0 or to 1 for mode 1.
        if (m_ChapterData.m_Mode == 0)
        {
            m_Btn_Elite.enabled = true;
            m_BtnPic_General.transform.localScale = new Vector3(1, 1, 1);
            m_BtnPic_Elite.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            CSCommonFunctionScript.AlphaBlending(m_EliteObject, 0.5f, 0.0f, null);
        }
        else if (m_ChapterData.m_Mode == 1)
        {
            m_Btn_General.enabled = true;
            m_BtnPic_General.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            m_BtnPic_Elite.transform.localScale = new Vector3(1, 1, 1);
            CSCommonFunctionScript.AlphaBlending(m_EliteObject, 0.5f, 1.0f,null);
        }
        else
        {
            m_BtnPic_General.transform.localScale = new Vector3(1, 1, 1);
            m_BtnPic_Elite.transform.localScale = new Vector3(1, 1, 1);
            m_EliteObject.alpha = 0f;
        }
    }

    private CSDatabase.ChapterInfo GetPreChapterInfo()
    {
        // The previous chapter is the first entry of chapter − 1 with the same type and mode, or
        // null when there is none.
        ArrayList PreChapterInfoList = CSDatabase.instance.GetAllChapterInfoById(m_ChapterData.m_Type, m_ChapterData.m_Chapter - 1, m_ChapterData.m_Mode);
        if (PreChapterInfoList.Count >0)
        {
            return PreChapterInfoList[0] as CSDatabase.ChapterInfo;
        }
        else
        {
            return null;
        }
    }

    private CSDatabase.ChapterInfo GetNextChapterInfo()
    {
        // Returns null unless ChapterData exists for chapter + 1, e.g. key 1204000 when viewing
        // type 12 chapter 3, and that chapter has entries in the current mode.
        int NextNum = (int)(m_ChapterData.m_Type) * 100000 + (m_ChapterData.m_Chapter + 1) * 1000;
        CSDatabase.ChapterData NextData = CSDatabase.instance.GetChapterData(NextNum);
        if (NextData == null)
        {
            return null;
        }
        ArrayList NextChapterInfoList = CSDatabase.instance.GetAllChapterInfoById(m_ChapterData.m_Type, m_ChapterData.m_Chapter + 1, m_ChapterData.m_Mode);
        if (NextChapterInfoList.Count > 0)
        {
            return NextChapterInfoList[0] as CSDatabase.ChapterInfo;
        }
        else
        {
            return null;
        }
    }


    public void OnOpenInformation(CSDatabase.ChapterInfo ChapterInfo)
    {
        // Stores the clicked section as m_ChapterData, which GetPreChapterInfo, GetNextChapterInfo
        // and DestroyOld also read.
        CSTutorialManager.Instance.Click(float.MaxValue);
        m_ChapterData = ChapterInfo;
        if (m_InterfaceMapInfo != null)
        {
            ShowInformation();
        }
        else
        {
            // The info UI is loaded once and cached in m_InterfaceMapInfo; later calls reuse it
            // directly.
            CSUIsManager.s_LoadChildUI("InterfaceMapInfo", LoadInterfaceInfoOK);
        }
    }

    private void LoadInterfaceInfoOK(GameObject GO)
    {
        // The loaded info UI is parented under this map before its component is cached.
        GO.transform.parent = transform;
        m_InterfaceMapInfo = GO.gameObject.GetComponentInChildren<CSInterfaceMapInfo>();
        ShowInformation();
    }

    private void ShowInformation()
    {
        m_InterfaceMapInfo.OnOpenInformation(CSInterfaceMapInfo.InfoType.Normal, m_ChapterData);
        CSTutorialManager.Instance.DoTutorial();
    }

    public void OnGeneralClick()
    {
        // Does nothing while a transition is running. Both mode buttons are disabled until
        // DestroyOld re-enables one of them.
        if (!m_Box.activeSelf)
        {
            m_Btn_General.enabled = false;
            m_Btn_Elite.enabled = false;
            ShowMap(m_NowLevel_General, 0);
        }
    }

    public void OnEliteClick()
    {
    }
    public void OnClickLeft(){
        // Slide type 1 brings the previous chapter in from the left.
        CSDatabase.ChapterInfo PreChapterInfo = GetPreChapterInfo();
        ShowMap(PreChapterInfo.m_ID, 1);
	}

    public void OnClickRight(){

        CSDatabase.ChapterInfo NextChapterInfo = GetNextChapterInfo();
        // The next chapter opens only when the player's level reaches its unlock level. Otherwise
        // "##" in the localized message is replaced by the coloured level followed by the "[-]"
        // colour end tag, and the message is shown for 3 seconds.
        if (CSDataCenter.m_PKHallRoad.LV < NextChapterInfo.m_UnlockLv)
        {
            string Message = Localization.Get("Message_OpenNeedLv");
            Message = Message.Replace("##", CSMessage.s_Color + NextChapterInfo.m_UnlockLv.ToString() + "[-]");
            CSMessageDisplay.s_instance.OnMessageDisplay(Message, 3.0f);
        }
        else
        {
            ShowMap(NextChapterInfo.m_ID, -1);
        }
	}

    public void OnDragRight()
    {
        // Dragging right moves to the previous chapter. It works only outside tutorials, only when
        // no transition is running and only while the left button is visible.
        if (!CSTutorialManager.Instance.IsInTutorial() && !m_Box.activeSelf && m_Button_Left.activeSelf == true)
        {
            OnClickLeft();
        }
    }

    public void OnDragLeft()
    {
        // Dragging left moves to the next chapter, under the same conditions applied to the right
        // button.
        if (!CSTutorialManager.Instance.IsInTutorial() && !m_Box.activeSelf && m_Button_Right.activeSelf == true)
        {
            OnClickRight();
        }
    }

    void HideBattleLoading()
    {
        // Runs one second after a panel finishes loading: it resumes the tutorial and hides the
        // battle loading screen.
        CSTutorialManager.Instance.DoTutorial();
        CSTutorialManager.Instance.SetVisible(true);
        CSInterfaceBattleLoading.s_instance.SetVisible(false, null);
    }

    public void SetPrompt()
    {
        // An empty anchor is placed at the Elite button and raised by half the sprite's width, so
        // the elite prompt appears above the button while the general prompt uses the General
        // button itself.
        GameObject go = new GameObject();
        go.transform.parent = m_Btn_Elite.transform.parent;
        go.transform.position = m_Btn_Elite.transform.position;
        go.transform.localScale = m_Btn_Elite.transform.localScale;
        UISprite sprite = m_Btn_Elite.GetComponent<UISprite>();
        if (sprite != null)
        {
            go.transform.localPosition += new Vector3(0, sprite.width * 0.5f, 0);
        }        

        CSPromptManager.s_CheckTargetType(m_Btn_General.transform, CSPromptManager.TargetType.Fight_General);
        CSPromptManager.s_CheckTargetType(go.transform, CSPromptManager.TargetType.Fight_Elite);
    }

    public int GetLastLevel(int Mode)
    {
        // Returns the section captured in Start for every Mode value.
        return m_LastLevel_General;
    }
}
