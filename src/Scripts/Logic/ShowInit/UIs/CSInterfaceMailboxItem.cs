/*
 * One row in the mailbox list. SetData fills the title, the date and a days-left text, and shows
 * an icon for unread mail. Clicking the row opens the detail panel that SetData received.
 */
using UnityEngine;

public class CSInterfaceMailboxItem : MonoBehaviour
{
    [SerializeField] private UISprite m_NoteIcon;


    [SerializeField] private UILabel m_Title;
    [SerializeField] private UILabel m_Day;
    [SerializeField] private UILabel m_DayDelete;

    private CSInterfaceMailboxInfo m_InterfaceMailboxInfo;

    public CSDataCenter.MailData m_MailData;

    public void SetData(CSInterfaceMailboxInfo InterfaceMailboxInfo, CSDataCenter.MailData MailData)
    {
        m_InterfaceMailboxInfo = InterfaceMailboxInfo;
        m_MailData = MailData;

        m_Title.text = m_MailData.m_Title;
        m_Day.text = Localization.Get("MailDay") + ":" + CSCommonFunctionScript.TimeLongToYearMonthDay(m_MailData.m_Day);


        // The seconds remaining are turned into whole days by integer division, which truncates:
        // 200000 seconds gives 2. The result replaces "##" in the localized text.
        long Day = m_MailData.m_DayDelete - CSDataCenter.s_instance.GetNowTime();
        string DayDelete = Localization.Get("MailDelTime");
        DayDelete = DayDelete.Replace("##", (Day / 24 / 60 / 60).ToString());
        m_DayDelete.text = DayDelete;
        UpdateReadIcon();
    }

    public void UpdateReadIcon()
    {
        if(m_MailData.m_State==CSDataCenter.MailState.NotRead)
        {
            m_NoteIcon.gameObject.SetActive(true);
        }
        else
        {
            m_NoteIcon.gameObject.SetActive(false);
        }
    }

    public void  ClickOpen()
    {
        // Relies on SetData having run first, since that is where the panel reference is set.
        m_InterfaceMailboxInfo.Show(m_MailData);
    }
}
