/*
 * A button for one special chapter subtype inside its parent special interface. On Awake it checks
 * the data center's open-chapter list for a matching type and subtype, and tints its icon white if
 * it finds one and black if not. Clicking an available button asks the interface to show this
 * subtype unless that subtype is already shown. Pressing an unavailable button shows a popup with
 * its deduplicated rewards and opening days, and releasing hides the popup.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceSpecialButton : MonoBehaviour
{
    [SerializeField]
    private CSInterfaceSpecial m_InterfaceSpecial;

    [SerializeField]
    private UISprite m_Icon;

    [SerializeField]
    private UILabel m_Text;

    [SerializeField]
    private CSDatabase.CSChapterType m_ChapterType;

    [SerializeField]
    private CSDatabase.CSSpecialType m_Type;

    [SerializeField]
    private System.DayOfWeek[] m_OpenDay;

    /// <summary>
    /// SetUse writes this flag, and it gates both OnClick and OnPress.
    /// </summary>
    public bool m_IsCanUse = true;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        // The first entry matching both chapter type and subtype enables the button. An empty or
        // non-matching list falls through and disables it.
        foreach (CSDatabase.WeekInfo Week in CSDataCenter.s_instance.m_OpenChapter)
        {
            if (Week.m_Type == (int)m_ChapterType && Week.m_SubType == (int)m_Type)
            {
                SetUse(true);
                return;
            }
        }

        SetUse(false);
    }

    public CSDatabase.CSSpecialType GetButtonType()
    {
        return m_Type;
    }

    private void SetUse(bool IsCanUse)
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

    private void OnClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);

        if (m_InterfaceSpecial.m_NowType != m_Type && m_IsCanUse)
        {
            m_InterfaceSpecial.Show(m_Type);
        }
    }

    private void OnPress(bool IsOver)
    {
        // Only locked buttons show the press popup.
        if (m_IsCanUse)
        {
            return;
        }

        if (!IsOver)
        {
            CSMessageMultiItem.s_instance.OnMessageHide();
            return;
        }

        ArrayList Chapters = CSDatabase.instance.GetChapterData(m_ChapterType, (int)m_Type);
        ArrayList RewardList = new ArrayList();

        foreach (CSDatabase.ChapterInfo Info in Chapters)
        {
            foreach (CSDatabase.RewardInfo Reward in CSDatabase.instance.GetChapterRewardOfIconById(Info.m_ID))
            {
                // Rewards are deduplicated by ID across chapters, keeping first-seen order. If two
                // chapters both give reward ID 5, it is added once.
                bool IsRepeat = false;

                foreach (CSDatabase.RewardInfo Check in RewardList)
                {
                    if (Check.m_ID == Reward.m_ID)
                    {
                        IsRepeat = true;
                    }
                }

                if (!IsRepeat)
                {
                    RewardList.Add(Reward);
                }
            }
        }

        string TimeDescription = Localization.Get("Message_OpenTime");
        string DayWord = string.Empty;

        foreach (System.DayOfWeek Day in CSDatabase.instance.GetChapterOpen((int)m_ChapterType, (int)m_Type))
        {
            // The separator goes only between names, so two days give "first、second".
            if (DayWord != string.Empty)
            {
                DayWord += "、";
            }

            DayWord += Localization.Get("Message_OpenTime" + Day.ToString());
        }

        // The "##" placeholder in the localized text becomes the joined day names.
        TimeDescription = TimeDescription.Replace("##", DayWord);
        
        CSMessageMultiItem.s_instance.OnMessageDisplay(m_Text.text, 
            TimeDescription, RewardList);
    }
}
