/*
 * Builds the special-chapter selection screen. Start picks a special type in one of two ways: from
 * the game manager's chapter data when that data is a special chapter, or else through Init, which
 * takes the first usable type button. Show then rebuilds one scroll-view item per chapter of that
 * type. Each item calls back into Click, which loads the map-info child UI once, keeps it in
 * m_InterfaceMapInfo and opens it on the chosen chapter, with m_Box shown while that first load is
 * pending. The static s_instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSInterfaceSpecial : MonoBehaviour
{
    public static CSInterfaceSpecial s_instance;
    /// <summary>
    /// Item GameObjects spawned by Show. Clear destroys each one before a new set is laid out, and
    /// the list's count doubles as the next item's slot index.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();

    [SerializeField]
    private GameObject[] m_Title;

    [SerializeField]
    private UILabel m_Time;

    [SerializeField]
    private GameObject m_ItemPrefab;

    [SerializeField]
    private UIScrollView m_ItemScrollView;

    public static string[] s_DifficultyWord = { "", "SpecialTitle_Jab", "SpecialTitle_Hook"
        , "SpecialTitle_UpperCut", "SpecialTitle_Dodge" };
    
    [SerializeField]
    private GameObject m_Box;

    /// <summary>
    /// Special type last passed to Show. Its integer value indexes m_Title (minus one) and the
    /// remaining-times array.
    /// </summary>
    public CSDatabase.CSSpecialType m_NowType;

    [SerializeField]
    private CSInterfaceSpecialButton[] m_InterfaceSpecialButton;

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;
    }

	// Use this for initialization
	void Start () 
    {
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
        
		// When a special chapter is already set in the game manager, the screen opens straight on
		// that type; in every other case it falls back to the first usable button.
		if (CSGameManager.s_ChapterData != null && 
			CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
		{
			this.Show((CSDatabase.CSSpecialType)CSGameManager.s_ChapterData.m_Chapter);
		}
		else
		{
			this.Init();
		}
        
        // m_Box is switched on only while the map-info UI is loading, so it starts hidden.
        m_Box.SetActive(false);
        // Invoked by name, so renaming HideBattleLoading would silently stop the loading overlay
        // from closing after the half second.
        Invoke("HideBattleLoading", 0.5f);
	}
	
	public void Init()
	{
        foreach (CSInterfaceSpecialButton Button in m_InterfaceSpecialButton)
        {
            Button.Init();
        }

        // A first pass initialises every button so each m_IsCanUse is set before this second pass
        // picks the first usable one. If none is usable, Show is not called and no list is built.
        foreach (CSInterfaceSpecialButton Button in m_InterfaceSpecialButton)
        {
            if (Button.m_IsCanUse)
            {
                Show(Button.GetButtonType());
                break;
            }
        }

        // Closes a map-info panel that is already loaded, so it is closed whenever the type list
        // is reinitialised.
        if (m_InterfaceMapInfo != null)
        {
            m_InterfaceMapInfo.OnCloseInformation();
        }
	}

    public void Show(CSDatabase.CSSpecialType NowType)
    {
        m_NowType = NowType;

        string Index, Result;

        foreach (GameObject GO in m_Title)
        {
            GO.gameObject.SetActive(false);
        }
        // Types count from 1, so type 1 lights m_Title[0]; a type of 0, or one past the array
        // length, throws.
        m_Title[(int)m_NowType - 1].gameObject.SetActive(true);

        Index = Localization.Get("OutSide_Times");
        // The "##" in the localized template becomes the remaining count wrapped in color tags.
        // With count 3 the inserted text is "[FFFFFF]3[FAE867]", which makes the number white and
        // returns the following text to the base color set on the next line.
        Result = Index.Replace("##", "[FFFFFF]" + CSDataCenter.s_instance.m_SpecialTimes[(int)m_NowType] + "[FAE867]");
        m_Time.text = "[FAE867]" + Result;
        
        ArrayList Data = CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.Special, (int)m_NowType);

        Clear();

		foreach (CSDatabase.ChapterInfo Info in Data)
		{
            GameObject Item;


            Item = GameObject.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            Item.transform.parent = m_ItemScrollView.transform;
            Item.transform.localScale = Vector3.one;
            // Items sit in a single row 250 units apart: the third item (count 2) lands at x =
            // 500.
            Item.transform.localPosition = new Vector3(250 * m_ItemArray.Count, 0, 0);
            m_ItemArray.Add(Item);


            // Each item keeps a reference back to this screen so its click can reach Click.
            Item.gameObject.GetComponentInChildren<CSInterfaceSpecialItem>().SetData(this, Info);
		}

        // Runs after all items exist, so the scroll view restarts at the first item.
        m_ItemScrollView.ResetPosition();
    }

    private void Clear()
    {
        if (m_ItemArray == null)
        {
            return;
        }

        foreach (GameObject Item in m_ItemArray)
        {
            Destroy(Item);
        }

        m_ItemArray.Clear();
    }

    /// <summary>
    /// Null until the child UI first loads; after that it is reused for every click.
    /// </summary>
    private CSInterfaceMapInfo m_InterfaceMapInfo;
    private CSDatabase.ChapterInfo m_ChapterData;

    public void Click(CSDatabase.ChapterInfo Data)
    {
        // Stored before the load check, so if several clicks happen while the child UI loads,
        // ShowInformation opens the most recent chapter.
        m_ChapterData = Data;

        if (m_InterfaceMapInfo != null)
        {
            ShowInformation();
            return;
        }

        m_Box.SetActive(true);
        CSUIsManager.s_LoadChildUI("InterfaceMapInfo", LoadInterfaceInfoOK);
    }

    private void LoadInterfaceInfoOK(GameObject GO)
    {
        // Parented under this screen, so Unity destroys it together with the screen.
        GO.transform.parent = transform;
        m_InterfaceMapInfo = GO.gameObject.GetComponentInChildren<CSInterfaceMapInfo>();

        ShowInformation();
        m_Box.SetActive(false);
    }

    private void ShowInformation()
    {
        m_InterfaceMapInfo.OnOpenInformation(CSInterfaceMapInfo.InfoType.Special, m_ChapterData);
    }

	private void HideBattleLoading()
	{
		CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
		CSTutorialManager.Instance.DoTutorial(null);
	}
}
