/*
 * Shows a detail panel for one fragment. Awake records the home position of the contents and hides
 * the object. BringPanel activates it, fills the labels from the given FragmentInfo and slides the
 * contents in from 380 units to the left, and DropPanel slides them back out. The last shown
 * fragment is kept so the use and sell buttons can name it in their message, which both buttons
 * show.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class CSUIDebrisInfo : MonoBehaviour
{
    public static CSUIDebrisInfo instance { get; private set; }

    [SerializeField]
    private Transform m_contents;
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private UILabel m_amount;
    [SerializeField]
    private UILabel m_price;
    [SerializeField]
    private UILabel m_description;
    [SerializeField]
    private UILabel m_Requirement;
    private float m_lineDistance = 30;
    private CSDatabase.FragmentInfo m_fragmentInfo;
    private Vector3 m_orgPos;

    void Awake()
    {
        instance = this;
        m_amount.color = Color.white; 

        // Captured before anything moves the contents; both slide tweens are computed from this
        // home position.
        m_orgPos = m_contents.localPosition;

        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    #region message

    private void NotifyNoItem()
    {
        string str = Localization.Get("UseNotOwner");
        string message = string.Format("[8F3F1F]{0}\n[464646]{1}!", m_fragmentInfo.m_name, str);
        CSMessageClick.s_instance.OnMessageDisplay(
            message,
            null,
            true,
            int.MaxValue);
    }

    #endregion

    private void RefreshDebrisInfo(CSDatabase.FragmentInfo info)
    {
        m_fragmentInfo = info;
        m_name.text = info.m_name;

        string Owner = Localization.Get("Store_OwnDescription");
        // Example: with Amount 3 the "##" marker becomes "[8060FF]3[464646]", so the count is
        // coloured apart from the surrounding text.
        Owner = Owner.Replace("##", "[8060FF]" + info.Amount.ToString() + "[464646]");
        m_amount.text = string.Format("[464646]" + Owner, new object[] { });

        m_price.text = info.m_sellPrice.ToString();
        m_description.text = info.m_description;

        string require = Localization.Get("CombineDebrisRequire");
        require = require.Replace("##", "[464646]" + info.Amount.ToString() + "[464646]");

        // Ends with the owned count over the first combine condition, e.g. Amount 3 and
        // m_condition[0] 10 give "3/10".
        m_Requirement.text = require + " " + info.Amount.ToString() + "/" + info.m_condition[0].ToString();
        // Places the requirement label m_lineDistance (30) units below the amount label,
        // converting the amount label's world position into the requirement label's parent space.
        m_Requirement.transform.localPosition = new Vector3(m_Requirement.transform.localPosition.x, m_Requirement.transform.parent.InverseTransformPoint(m_amount.transform.position).y - m_lineDistance);
    }

    public void BringPanel(CSDatabase.FragmentInfo info)
    {
        gameObject.SetActive(true);

        RefreshDebrisInfo(info);

        m_contents.localPosition = new Vector3(m_orgPos.x - 380, m_orgPos.y, m_orgPos.z);
        // Any running slide on the contents is killed first so a drop still in progress cannot
        // fight the new slide-in.
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", m_orgPos).Ease(EaseType.Linear).AutoKill(true));
    }

    public void DropPanel()
    {
        // Only tweens the contents off screen; the object stays active.
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x - 380, m_orgPos.y, m_orgPos.z)).Ease(EaseType.Linear).AutoKill(true));
    }

    public void OnUseClick()
    {
        NotifyNoItem();
    }

    public void OnSellClick()
    {
        NotifyNoItem();
    }
}
