/*
 * Controls the outside-stage screen. If CSGameManager.s_ChapterData is an OutSide chapter, Start
 * shows that category. Otherwise it calls Init, which refreshes the category buttons and shows the
 * first usable one. Show swaps the title, writes the remaining-times text and rebuilds the row of
 * chapter items. Clicking an item calls Click, which loads the map-info child UI once and reuses
 * it afterwards. The battle loading screen is hidden half a second after Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSInterfaceOutSide : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no screen exists.
    /// </summary>
    public static CSInterfaceOutSide s_instance;
    //顯示標題顏色
    public static string[] s_DifficultyWord = new string[]{
        string.Empty,
        "OutSideTitle_Hook",
        "OutSideTitle_Jab",
    };
    [SerializeField]
    private GameObject[] m_Title;
    [SerializeField]
    private UILabel m_Time;
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    //禁止按任何
    [SerializeField]
    private GameObject m_Box;

    /// <summary>
    /// The category buttons read this to avoid re-showing the category already on screen.
    /// </summary>
    public CSDatabase.CSOutSideType m_NowType;

    private ArrayList m_ItemArray = new ArrayList();
    //按鈕
    [SerializeField]
    private CSInterfaceOutSideButton[] m_InterfaceOutSideButton;

    private CSInterfaceMapInfo m_InterfaceMapInfo;
    private CSDatabase.ChapterInfo m_ChapterData;

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;
    }

    private void Start()
    {
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);

        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);

        if (CSGameManager.s_ChapterData != null && CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
        {
            Show((CSDatabase.CSOutSideType)CSGameManager.s_ChapterData.m_Chapter);
        }
        else
        {
            Init();
        }
        m_Box.SetActive(false);

        Invoke("HideBattleLoading", 0.5f);
    }
    //初始化
    public void Init()
    {
        //初始化按鈕是否能執行
        foreach (CSInterfaceOutSideButton Data in m_InterfaceOutSideButton)
        {
            Data.Init();
        }

        //執行可用第一個目錄
        foreach (CSInterfaceOutSideButton Data in m_InterfaceOutSideButton)
        {
            if (Data.m_IsCanUse)
            {
                Show(Data.GetButtonType());
                break;
            }
        }

        // If no button is usable, no category is shown, but an open map-info panel is still
        // closed.
        if (m_InterfaceMapInfo != null)
        {
            m_InterfaceMapInfo.OnCloseInformation();
        }
    }

    //顯示
    public void Show(CSDatabase.CSOutSideType NowType)
    {
        m_NowType = NowType;

        foreach (GameObject go in m_Title)
        {
            go.gameObject.SetActive(false);
        }
        // Title indexes are one less than the type value, so type 1 uses m_Title[0]. The times
        // array, by contrast, is indexed by the type value directly.
        m_Title[(int)m_NowType - 1].gameObject.SetActive(true);
        string Text = Localization.Get("OutSide_Times");
        int Times = CSDataCenter.s_instance.m_OutSideTimes[(int)m_NowType];
        // The count is shown in white, and the colour then returns to "[FAE867]", the same colour
        // that prefixes the whole label.
        Text = Text.Replace("##", "[FFFFFF]" + Times.ToString() + "[FAE867]");
        m_Time.text = "[FAE867]" + Text;
        ArrayList Data = CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.OutSide, (int)m_NowType);

        // Old items are destroyed before new ones are built. Each new item is placed 250 units
        // right of the previous one: 0, 250, 500 and so on.
        Clear();
        foreach (CSDatabase.ChapterInfo chapter in Data)
        {
            GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = m_ItemScrollView.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(m_ItemArray.Count * 250, 0, 0);
            m_ItemArray.Add(go);
            go.gameObject.GetComponentInChildren<CSInterfaceOutSideItem>().SetData(this, chapter);
        }
        m_ItemScrollView.ResetPosition();


    }

    //清除
    private void Clear()
    {
        if (m_ItemArray == null)
        {
            return;
        }
        foreach (GameObject go in m_ItemArray)
        {
            Destroy(go);
        }
        m_ItemArray.Clear();
    }

    public void Click(CSDatabase.ChapterInfo Data)
    {
        m_ChapterData = Data;
        // Once loaded, the map-info panel is reused. Only the first click loads it, blocking input
        // with m_Box until LoadInterfaceInfoOK attaches it and turns the blocker off.
        if (m_InterfaceMapInfo != null)
        {
            ShowInformation();
            return;
        }
        m_Box.SetActive(true);
        CSUIsManager.s_LoadChildUI("InterfaceMapInfo", LoadInterfaceInfoOK);
    }

    void LoadInterfaceInfoOK(GameObject GO)
    {
        GO.transform.parent = transform;
        m_InterfaceMapInfo = GO.gameObject.GetComponentInChildren<CSInterfaceMapInfo>();
        ShowInformation();
        m_Box.SetActive(false);
    }
    void ShowInformation()
    {
        m_InterfaceMapInfo.OnOpenInformation(CSInterfaceMapInfo.InfoType.OutSide, m_ChapterData);
    }


    private void HideBattleLoading()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
        CSTutorialManager.Instance.DoTutorial(null);
    }
}
