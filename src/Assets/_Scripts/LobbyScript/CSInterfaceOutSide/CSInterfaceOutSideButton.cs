/*
 * One category button on the outside-stage screen. Init marks it usable only when CSDataCenter's
 * open-chapter list has an entry with the same chapter type and subtype, and tints the icon white
 * if usable or black if not. Clicking a usable button shows its category. Pressing a locked one
 * shows a popup with its rewards and open days, which is hidden on release.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceOutSideButton : MonoBehaviour
{
    [SerializeField]
    private CSInterfaceOutSide m_InterfaceOutSide;
    [SerializeField]
    private UISprite m_Icon;
    [SerializeField]
    private UILabel m_Text;
    //目錄種類
    [SerializeField]
    private CSDatabase.CSChapterType m_ChapterType;
    [SerializeField]
    private CSDatabase.CSOutSideType m_Type;
    //開放時間
    [SerializeField]
    private System.DayOfWeek[] m_OpenDay;

    public bool m_IsCanUse = true;

    private void Awake()
    {
        Init();
    }
    public void Init()
    {
        //是否為可執行拜訪種類
        foreach (CSDatabase.WeekInfo Data in CSDataCenter.s_instance.m_OpenChapter)
        {
            // One matching entry is enough; the loop returns at the first match.
            if (Data.m_Type == (int)m_ChapterType && Data.m_SubType == (int)m_Type)
            {
                SetUse(true);
                return;
            }
        }
        SetUse(false);
    }

    public CSDatabase.CSOutSideType GetButtonType()
    {
        return m_Type;
    }

    //狀態相關
    void SetUse(bool IsCanUse)
    {
        m_IsCanUse = IsCanUse;
        if (m_IsCanUse)
        {
            m_Icon.color = Color.white;
        }
        else
        {
            m_Icon.color = Color.black;
        }
    }

    void OnClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);

        //如果是能執行 則執行
        if (m_InterfaceOutSide.m_NowType != m_Type && m_IsCanUse)
        {
            m_InterfaceOutSide.Show(m_Type);
        }
    }

    void OnPress(bool IsOver)
    {
        //如果Button此時是關閉的話
        if (m_IsCanUse)
        {
            return;
        }

        //如果是停止拜訪 則關閉介面
        if (!IsOver)
        {
            CSMessageMultiItem.s_instance.OnMessageHide();
            return;
        }

        //如果是開啟狀態 呼叫介面道具顯示
        ArrayList Data = CSDatabase.instance.GetChapterData(m_ChapterType, (int)m_Type);

        ArrayList RewardInfo = new ArrayList();

        // Rewards from all chapters in this category are merged by ID, keeping the first one seen.
        // For example, if two chapters both give item "A", it appears only once.
        foreach (CSDatabase.ChapterInfo chapter in Data)
        {
            foreach (CSDatabase.RewardInfo reward in CSDatabase.instance.GetChapterRewardOfIconById(chapter.m_ID))
            {
                bool isExist = false;
                foreach (object o in RewardInfo)
                {
                    if (((CSDatabase.RewardInfo)o).m_ID == reward.m_ID)
                        isExist = true;
                }
                if (!isExist)
                    RewardInfo.Add(reward);
            }
        }


        string Text = Localization.Get("Message_OpenTime");
        string Day = string.Empty;
        // Each day's text comes from "Message_OpenTime" plus the day name. The texts are joined
        // with "、", and the joined string replaces "##" in the base text.
        foreach (System.DayOfWeek day in CSDatabase.instance.GetChapterOpen((int)m_ChapterType, (int)m_Type))
        {
            if (Day != string.Empty)
            {
                Day += "、";
            }
            Day += Localization.Get("Message_OpenTime"+day);
        }
        Text = Text.Replace("##",Day);
        CSMessageMultiItem.s_instance.OnMessageDisplay(m_Text.text, Text, RewardInfo);
    }


}
