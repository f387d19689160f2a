/*
 * Detail view for one mail. Show hides the mailbox list, fills the labels, and lays out attached
 * items in two columns below the description. It shows the Get button when the mail has items and
 * the Close button otherwise. A mail without items is marked read as soon as it opens. A mail with
 * items is claimed through the mailbox's GetMailItem, whose success callback GetOK rebuilds the
 * list and closes this panel.
 */
using UnityEngine;
using System;
using System.Collections;

public class CSInterfaceMailboxInfo : MonoBehaviour
{
    [SerializeField] private UIPanel m_Panel;
    [SerializeField] private CSInterfaceMailbox m_InterfaceMailbox;

    [SerializeField] private GameObject m_BtnGet;
    [SerializeField] private GameObject m_BtnClose;

    [SerializeField] private UILabel m_Title;
    [SerializeField] private UILabel m_Sender;
    [SerializeField] private UILabel m_Day;
    [SerializeField] private UILabel m_Description;

    [SerializeField] private GameObject m_ItemPrefab;
    [SerializeField] private UIScrollView m_ItemScrollView;

    private ArrayList m_ItemArray = new ArrayList();
    private CSDataCenter.MailData m_MailData;

    private float m_PosY;

    private void Clear()
    {
        if(m_ItemArray==null)
        {
            return;
        }

        foreach (GameObject item in m_ItemArray)
        {
            UnityEngine.Object.Destroy(item);
        }
        m_ItemArray.Clear();
    }

    public void Show(CSDataCenter.MailData MailData)
    {
        m_InterfaceMailbox.SetBoxActive(false);
        Clear();
        this.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
        m_MailData = MailData;
        // Only mails without attachments are marked read here. A mail with items stays in its
        // current state while shown.
        if(m_MailData.m_ItemData.Count==0)
        {
            m_InterfaceMailbox.SetMailRead(m_MailData);
        }
        m_Title.text = m_MailData.m_Title;
        m_Sender.text = Localization.Get("Sender") +":"+m_MailData.m_Sender;
        m_Day.text = Localization.Get("MailDay") + ":" + CSCommonFunctionScript.TimeLongToYearMonthDay(m_MailData.m_Day);
        m_Description.text = m_MailData.m_Description;
        // The item grid starts 30 units below the printed bottom of the description. For example,
        // a description at y -100 with printed height 200 gives -330.
        m_PosY = m_Description.transform.localPosition.y - m_Description.printedSize.y - 30;

        if (m_MailData.m_ItemData.Count > 0)
        {
            m_BtnGet.SetActive(true);
            m_BtnClose.SetActive(false);
        }
        else
        {
            m_BtnGet.SetActive(false);
            m_BtnClose.gameObject.SetActive(true);
        }

        ShowItem();
        m_ItemScrollView.ResetPosition();
        // Turning the scroll view object off and on again makes Unity run its OnDisable and
        // OnEnable after the new items are added.
        m_ItemScrollView.gameObject.SetActive(false);
        m_ItemScrollView.gameObject.SetActive(true);
    }

    private void ShowItem()
    {
        foreach (CSDatabase.RewardInfo RewardData in m_MailData.m_ItemData)
        {
            // Items fill two columns, left then right. The fourth item (Count 3) lands in column
            // 1, row 1, at x 250 and y m_PosY - 90.
            int SetX = m_ItemArray.Count % 2;
            int SetY = m_ItemArray.Count / 2;


            GameObject item = UnityEngine.Object.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            item.transform.parent = m_ItemScrollView.transform;
            item.transform.localScale = Vector3.one;

            item.transform.localPosition = new Vector3(250 * SetX, (-70 * SetY) + m_PosY-20, 0);
            
            m_ItemArray.Add(item);


            CSItemObject TempItem = item.gameObject.GetComponentInChildren<CSItemObject>();
            //道具不繪製
            TempItem.m_ShowInit = true;            
            TempItem.SetData(RewardData.m_ID, RewardData.m_Amount, null, CSMessageItem.s_instance.OverItem, true, false, false);

            // The amount label is overwritten after SetData with "x " plus the amount.
            TempItem.m_Amount.text = "x " + RewardData.m_Amount;

        }
    }

    public void ClickClose()
    {
        // The list is rebuilt before the closing effect, so a mail just marked read shows in the
        // read group.
        CSMessageItem.s_instance.OverItem(null);
        m_InterfaceMailbox.Show();
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    }

    public void CloseFinish()
    {
        this.gameObject.SetActive(false);
    }

    public void ClickGet()
    {
        // GetOK runs only after a successful claim reply. On error the panel stays open.
        m_InterfaceMailbox.GetMailItem(m_MailData, GetOK);
    }

    public void GetOK()
    {
        // Rebuilds the list without the claimed mail and scrolls it back to the top. ClickClose
        // then rebuilds it once more and closes this panel.
        m_InterfaceMailbox.Show();
        m_InterfaceMailbox.ResetPosition();
        ClickClose();
    }
}
