/*
 * Drives the row of logistics category tabs. Each tab handler marks its button as the current one
 * and asks the CSUILogisticsItemList singleton to show items of the matching LogisticsType.
 * BringPanel slides the tab strip in and opens the Trainer category by default, and DropPanel
 * slides the strip back out. The static instance points at the menu that was most recently
 * awakened.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUILogisticsMenu : MonoBehaviour
{

    [SerializeField]
    Transform       m_contents;

    [SerializeField]
    UIButton        m_trainerButton;

    [SerializeField]
    UIButton        m_protectionStaffButton;

    [SerializeField]
    UIButton        m_cheerleadingButton;

    [SerializeField]
    UIButton        m_foldingStoolButton;

    [SerializeField]
    UIButton        m_mouthguardButton;


    public static   CSUILogisticsMenu   instance                                        { get; private set; }

    /// <summary>
    /// Tab whose button was last disabled by ChangeButtonStatus; it is re-enabled as soon as
    /// another tab is chosen.
    /// </summary>
    UIButton        m_currentButton;

    void Awake()
    {
        instance    = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance    = null;
        }
    }

    /// <summary>
    /// Keeps at most one tab disabled to mark the selection: the previous tab is re-enabled first,
    /// then the new one is disabled. For example, moving from Trainer to Mouthguard leaves Trainer
    /// clickable and greys out Mouthguard.
    /// </summary>
    void ChangeButtonStatus(UIButton button)
    {
        if (m_currentButton != null)
        {
            m_currentButton.isEnabled       = true;
        }

        // During a tutorial the chosen button stays enabled, but it is still recorded as the
        // current tab.
        if (!CSTutorialManager.Instance.IsInTutorial() && button != null)
        {
            button.isEnabled                = false;
        }

        m_currentButton                     = button;
    }

    public void BringPanel()
    {
        // The current position is the resting target. The contents jump 160 units below it and
        // tween back, so a y of 20 starts at -140 and rises to 20 over 0.5 s.
        Vector3     toPos                   = m_contents.localPosition;
        m_contents.localPosition            = new Vector3(toPos.x, toPos.y - 160.0f, toPos.z);

        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", toPos).Ease(EaseType.Linear).AutoKill(true));

        ChangeButtonStatus(m_trainerButton);

        CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Trainer);
    }

    public void DropPanel()
    {
        Vector3     toPos                   = m_contents.localPosition;

        // Slides 160 units down from wherever the contents are now, mirroring the entry offset
        // used by BringPanel; nothing moves the position back afterwards.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(toPos.x, toPos.y - 160.0f, toPos.z)).Ease(EaseType.Linear).AutoKill(true));
    }

    /// <summary>
    /// The tab click handlers differ only in the button and LogisticsType they pass.
    /// </summary>
    public void OnTrainerClick()
    {
        ChangeButtonStatus(m_trainerButton);

        CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Trainer);
    }

    public void OnProtectionStaffClick()
    {
        ChangeButtonStatus(m_protectionStaffButton);

        CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.ProtectionStaff);
    }

    public void OnCheerleadingClick()
    {
        ChangeButtonStatus(m_cheerleadingButton);

        CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Cheerleading);
    }

    public void OnFoldingStoolClick()
    {
        ChangeButtonStatus(m_foldingStoolButton);

        CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.FoldingStool);
    }

    public void OnMouthguardClick()
    {
        ChangeButtonStatus(m_mouthguardButton);

        CSUILogisticsItemList.instance.BringPanel(CSDatabase.LogisticsType.Mouthguard);
    }

}
