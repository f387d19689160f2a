/*
 * Renders one entry in a list of places an item can be obtained: a lottery, a store or a chapter.
 * Tapping the entry navigates there. One of three SetData overloads fills the entry; each first
 * clears all targets through ResetData, so at most one of lottery type, store type or chapter info
 * is set, then hides the icons through InitIcon and shows the matching one. OnClick reads
 * whichever target is set and routes to the lottery screen, the store child UI, or a scene change
 * through ShowUI, which first drops any open detail panels. Locked or closed targets are tinted
 * black, get the not-open text appended to the title, and do nothing when tapped.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIStoreHouseFromWhereItem : MonoBehaviour
{
    public UISprite m_Icon_Normal;
    public UISprite m_Icon_Other;
    public UISprite m_Icon_Lottery;
    public UISprite m_Icon_Menu;
    public UILabel m_Chapter;
    public UILabel m_ChapterName;

    /// <summary>
    /// Authored label colors; InitIcon overwrites both with the labels' current colors on its first
    /// run, so values set here are replaced.
    /// </summary>
    public Color m_ColorChapter = new Color();
    public Color m_ColorChapterName = new Color();

    /// <summary>
    /// Target chapter for OnClick. SetData clears it when the chapter is not open, so a tap on a
    /// closed chapter goes nowhere.
    /// </summary>
    private CSDatabase.ChapterInfo m_ChapterInfo = null;
    private CSInterfaceLottery.LotteryType m_LotteryType = CSInterfaceLottery.LotteryType.None;
    private StoreType m_StoreType = StoreType.None;
    /// <summary>
    /// Blocks OnClick entirely. The lottery and store overloads set it from the database lock
    /// check, and the chapter overload forces it to false.
    /// </summary>
    private bool m_IsLock = false;
    /// <summary>
    /// Guards the one-time capture of label colors in InitIcon.
    /// </summary>
    private bool m_IsInit = false;
    void Awake()
    {
        // Hides all four icons and captures the labels' starting colors before any SetData call
        // picks an icon.
        InitIcon();
    }

    void OnDestroy()
    {
        m_ChapterInfo = null;
    }

    void OnClick()
    {
        if (m_IsLock)
        {
            return;
        }

        // Targets are checked in the order lottery, store, chapter; ResetData in each SetData
        // overload leaves at most one of them set.
        if (m_LotteryType != CSInterfaceLottery.LotteryType.None)
        {
            // The lottery type is passed through a static field before the scene switch.
            CSInterfaceLottery.s_LotteryType = m_LotteryType;
            ShowUI("InterfaceLottery");
        }
        else if (m_StoreType != StoreType.None)
        {
            // The store is loaded with s_LoadChildUI rather than ShowUI, so the panel drops and
            // loading screen in ShowUI are skipped.
            CSInterfaceStore.s_StoreType = m_StoreType;
            CSUIsManager.s_LoadChildUI("InterfaceStore", null);
        }
        else
        {
            // Also the case when the entry was never given a chapter.
            if (m_ChapterInfo == null)
            {
                return;
            }
            if (m_ChapterInfo.m_Type == CSDatabase.CSChapterType.Noraml)
            {
                // The chosen chapter is stored globally and its ID passed to SetArrow before the
                // scene switch.
                CSGameManager.s_ChapterData = m_ChapterInfo;
                CSInterfaceMapGeneral.SetArrow(m_ChapterInfo.m_ID);
                ShowUI("InterfaceMapGeneral");
            }
            else if (m_ChapterInfo.m_Type == CSDatabase.CSChapterType.Special)
            {
                // Weekly availability is checked again at click time rather than relying on the
                // state from SetData; if the chapter is closed, the click does nothing.
                if (CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter))
                {
                    CSGameManager.s_ChapterData = m_ChapterInfo;
                    CSInterfaceMapGeneral.SetArrow(m_ChapterInfo.m_ID);
                    ShowUI("InterfaceSpecial");
                }
            }
            else if (m_ChapterInfo.m_Type == CSDatabase.CSChapterType.OutSide)
            {
                if (CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter))
                {
                    CSGameManager.s_ChapterData = m_ChapterInfo;
                    CSInterfaceMapGeneral.SetArrow(m_ChapterInfo.m_ID);
                    ShowUI("InterfaceOutSideGame");
                }
            }
        }
    }

    void ShowUI(string UIName)
    {
        // Each detail panel that currently exists is dropped before the scene change; for the
        // supply panel, DropPanel fades it out and then destroys it.
        if (CSUIEquipAccessoryCombinePanel.instance != null)
        {
            CSUIEquipAccessoryCombinePanel.instance.DropPanel();
        }
        if (CSUIEquipInfoPanel.instance != null)
        {
            CSUIEquipInfoPanel.instance.DropPanel();
        }
        if (CSUIStoreHouseEquipDetailPanel.instance != null)
        {
            CSUIStoreHouseEquipDetailPanel.instance.DropPanel();
        }
        if (CSUIStoreHouseSupplyDetailPanel.instance != null)
        {
            CSUIStoreHouseSupplyDetailPanel.instance.DropPanel();
        }
        if (CSUIItemInfoPanel.instance != null)
        {
            CSUIItemInfoPanel.instance.DropPanel();
        }
        if (CSUIEquipAccessoryCombinePanel2.instance != null)
        {
            CSUIEquipAccessoryCombinePanel2.instance.DropPanel();
        }
        if (CSMakerFragment.s_instance != null)
        {
            CSMakerFragment.s_instance.DropPanel();
        }

        // The loading screen is made visible before the scene load starts.
        CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
        CSUIsManager.s_LoadScene_NextUI("Null", UIName, "InterfaceLobby", null);
    }

    void InitIcon()
    {
        // All four icons are hidden; each SetData overload then reactivates only the one it uses.
        m_Icon_Normal.gameObject.SetActive(false);
        m_Icon_Other.gameObject.SetActive(false);
        m_Icon_Lottery.gameObject.SetActive(false);
        m_Icon_Menu.gameObject.SetActive(false);

        // On the first run the labels' current colors are saved; every run then reapplies those
        // saved colors to the labels.
        if (m_IsInit == false)
        {
            m_IsInit = true;
            m_ColorChapter = m_Chapter.color;
            m_ColorChapterName = m_ChapterName.color;
        }

        m_Chapter.color = m_ColorChapter;
        m_ChapterName.color = m_ColorChapterName;
    }

    void ResetData()
    {
        // Clears all three targets so a reused entry cannot route to a target left from an earlier
        // SetData call; m_IsLock is left for each overload to set.
        m_ChapterInfo = null;
        m_LotteryType = CSInterfaceLottery.LotteryType.None;
        m_StoreType = StoreType.None;
    }

    public void SetData(CSInterfaceLottery.LotteryType LotteryType, int Times)
    {
        ResetData();

        m_LotteryType = LotteryType;
        InitIcon();

        m_Icon_Lottery.gameObject.SetActive(true);
        m_Chapter.text = Localization.Get("Lottery");
        if (m_LotteryType == CSInterfaceLottery.LotteryType.Normal)
        {
            m_ChapterName.text = Localization.Get("GachaNormal");
            // Only Normal and Virtual show a draw count. Times 1 adds the one-draw label, and any
            // other value, such as 10 or 5, adds the ten-draw label.
            if (Times == 1)
            {
                m_ChapterName.text += "(" + Localization.Get("Lottery_One") + ")";
            }
            else
            {
                m_ChapterName.text += "(" + Localization.Get("Lottery_Ten") + ")";
            }
            m_Icon_Lottery.spriteName = "Gasha_coin";
        }
        else if (m_LotteryType == CSInterfaceLottery.LotteryType.Virtual)
        {
            m_ChapterName.text = Localization.Get("GachaVirtual");
            if (Times == 1)
            {
                m_ChapterName.text += "(" + Localization.Get("Lottery_One") + ")";
            }
            else
            {
                m_ChapterName.text += "(" + Localization.Get("Lottery_Ten") + ")";
            }
            m_Icon_Lottery.spriteName = "Gasha_Diamond";
        }
        else if (m_LotteryType == CSInterfaceLottery.LotteryType.Choice)
        {
            m_ChapterName.text = Localization.Get("GachaChoice");
            m_Icon_Lottery.spriteName = "Gasha_select";
        }
        else if (m_LotteryType == CSInterfaceLottery.LotteryType.Cosplay)
        {
            m_ChapterName.text = Localization.Get("GachaCosplay");
            m_Icon_Lottery.spriteName = "Gasha_cosplay";
        }

        // The lottery lock decides both clickability and display: when locked, the not-open text
        // is appended to the title and the icon is tinted black.
        m_IsLock = CSDatabase.instance.GetLockResult(CSDatabase.LockType.Lottery, false);
        if (m_IsLock)
        {
            m_Chapter.text += Localization.Get("NotOpen");
            m_Icon_Lottery.color = Color.black;
        }
        else
        {
            m_Icon_Lottery.color = Color.white;
        }
    }

    public void SetData(StoreType Type)
    {
        ResetData();

        m_StoreType = Type;
        InitIcon();

        m_Icon_Menu.gameObject.SetActive(true);
        m_Chapter.text = Localization.Get("Store_Title");
        m_ChapterName.text = string.Empty;

        // Each store type picks its own title, menu icon and lock category: Normal uses Store, PVP
        // uses PVP, and Elite uses EliteBattle.
        if (m_StoreType == StoreType.Normal)
        {
            m_ChapterName.text = Localization.Get("Store_Normal");
            m_Icon_Menu.spriteName = "Button_L07";
            m_IsLock = CSDatabase.instance.GetLockResult(CSDatabase.LockType.Store, false);
        }
        else if (m_StoreType == StoreType.PVP)
        {
            m_ChapterName.text = Localization.Get("Angel Tournament");
            m_Icon_Menu.spriteName = "Button_L01";
            m_IsLock = CSDatabase.instance.GetLockResult(CSDatabase.LockType.PVP, false);
        }
        else if (m_StoreType == StoreType.Elite)
        {
            m_ChapterName.text = Localization.Get("Elite Championship");
            m_Icon_Menu.spriteName = "Button_L08";
            m_IsLock = CSDatabase.instance.GetLockResult(CSDatabase.LockType.EliteBattle, false);
        }


        if (m_IsLock)
        {
            m_Chapter.text += Localization.Get("NotOpen");
            m_Icon_Menu.color = Color.black;
        }
        else
        {
            m_Icon_Menu.color = Color.white;
        }
    }

    public void SetData(CSDatabase.ChapterInfo chapterinfo)
    {
        ResetData();

        // This overload never blocks clicks through m_IsLock; a closed chapter instead has
        // m_ChapterInfo cleared further down.
        m_IsLock = false;
        InitIcon();
        m_ChapterInfo = chapterinfo;

        // Stays false for any chapter type not handled below, which then shows as not open.
        bool registered = false;
        m_Chapter.text = string.Empty;
        if (chapterinfo.m_Type == CSDatabase.CSChapterType.OutSide)
        {
            m_Chapter.text = Localization.Get("Boxing Show");
            m_Icon_Other.gameObject.SetActive(true);
            m_Icon_Other.spriteName = "G_button_0" + chapterinfo.m_Chapter.ToString();

            if (m_ChapterInfo.m_Chapter == 1)
            {
                m_ChapterName.text = Localization.Get("OutSideGame_Bonus");
            }
            else if (m_ChapterInfo.m_Chapter == 2)
            {
                m_ChapterName.text = Localization.Get("OutSideGame_Show");
            }
            // Open only when the chapter is open this week and the OutSide lock is not set; the
            // lock check overrides the weekly result.
            registered = CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter) ? true : false;
            if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.OutSide, false))
            {
                registered = false;
            }
            
        }
        else if (chapterinfo.m_Type == CSDatabase.CSChapterType.Special)
        {
            m_Chapter.text = Localization.Get("Special Tournament");
            m_Icon_Other.gameObject.SetActive(true);
            m_Icon_Other.spriteName = "H_button_0" + m_ChapterInfo.m_Chapter.ToString();
            if (m_ChapterInfo.m_Chapter == 1)
            {
                m_ChapterName.text = Localization.Get("Limited_Jab");
            }
            else if(m_ChapterInfo.m_Chapter == 2)
            {
                m_ChapterName.text = Localization.Get("Limited_Hook");
            }
            else if (m_ChapterInfo.m_Chapter == 3)
            {
                m_ChapterName.text = Localization.Get("Limited_UpperCut");
            }
            else if (m_ChapterInfo.m_Chapter == 4)
            {
                m_ChapterName.text = Localization.Get("Limited_Dodge");
            }
            

            // Same rule as OutSide, with the Special lock overriding the weekly check.
            registered = CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter) ? true : false;

            if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.Special, false))
            {
                registered = false;
            }
        }
        else if (chapterinfo.m_Type == CSDatabase.CSChapterType.Noraml)
        {
            m_Chapter.text = Localization.Get("Chapter" + chapterinfo.m_Chapter);
            // Open only when the LV in m_PKHallRoad reaches the chapter's unlock level and the
            // chapter's ID does not exceed the ID of the chapter at ChapterLevel_General. For
            // example, if that chapter's ID is 5, chapter ID 3 is open and ID 6 is not.
            if (CSDataCenter.m_PKHallRoad.LV < chapterinfo.m_UnlockLv)
            {
                registered = false;
            }
            else
            {

                CSDatabase.ChapterInfo maxChapterInfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General);
                registered = chapterinfo.m_ID <= maxChapterInfo.m_ID ? true : false;
            }
            m_Icon_Normal.gameObject.SetActive(true);
            m_Icon_Normal.spriteName = chapterinfo.m_Icon;
        }


        // Both icons are tinted even though only one is active; tinting the hidden one has no
        // visible effect.
        if (registered)
        {
            m_Icon_Normal.color = Color.white;
            m_Icon_Other.color = Color.white;
        }
        else
        {
            m_Icon_Normal.color = Color.black;
            m_Icon_Other.color = Color.black;
            m_Chapter.text += Localization.Get("NotOpen");
            // Clearing the chapter here is what makes OnClick ignore taps on a closed chapter.
            m_ChapterInfo = null;

        }
        m_ChapterName.text = chapterinfo.m_Name;


    }


}
