/*
 * Drives the tab bar of the training screen. BringPanel slides the contents container up into
 * place and opens whichever tab m_DefaultOpenType selects. The two click handlers then swap
 * between the attribute contents and the super-skill contents, bringing one in and dropping the
 * other. The tab that is currently open has its button disabled so it cannot be pressed again, and
 * the tutorial resumes once the slide-in ends.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUITrainingMenu : MonoBehaviour
{
    public enum TrainingType
    {
        Ability,
        Skill,
    }

    [SerializeField] Transform m_contents;

    [SerializeField] UIButton m_skillButton;

    [SerializeField] UIButton m_abilityButton;

    UIButton m_currentButton;

    // default training type
    public static TrainingType m_DefaultOpenType;
    // ==================== public property ====================
    public static CSUITrainingMenu instance { get; private set; }
    /// <summary>
    /// Captured once in Awake, so BringPanel always returns the container to the same spot no
    /// matter where DropPanel left it.
    /// </summary>
    private Vector3 m_contentsHomePos;

    // ==================== private property ====================

    // ==================== private method ====================
    //---------------------------------------------------------------------
    void Awake()
    {
        // The static instance is set here and cleared in OnDestroy only when it still points to
        // this object.
        instance = this;
        m_contentsHomePos = m_contents.localPosition;
    }
    //---------------------------------------------------------------------
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
    //---------------------------------------------------------------------
    void ChangeButtonStatus(UIButton button)
    {
        // The previous tab's button is enabled again and the new one is disabled, so only the open
        // tab is unclickable. Passing null simply leaves no button disabled.
        if( m_currentButton != null)
            m_currentButton.isEnabled = true;
        if( button != null)
            button.isEnabled = false;
        m_currentButton = button;
    }
    // ==================== public method ====================
    //---------------------------------------------------------------------
    public void BringPanel()
    {
        Vector3 posOrg = m_contentsHomePos;
        // The container starts 160 units below its home position and tweens up to it over half a
        // second.
        m_contents.localPosition = new Vector3(posOrg.x, posOrg.y -160, posOrg.z);

        HOTween.To(m_contents, 0.5f, new TweenParms()
            .Prop("localPosition", posOrg, false)
            .Ease(EaseType.Linear)
            .OnComplete(new TweenDelegate.TweenCallback(ShowWaitTutorial))
            .AutoKill(true));

		// The static default decides which tab opens first: Ability goes to CSUITrainingContents,
		// and anything else goes to the super-skill contents.
		if( m_DefaultOpenType == TrainingType.Ability )
        {
            ChangeButtonStatus(m_abilityButton);
			CSUITrainingContents.instance.BringPanel(m_DefaultOpenType);
        }
        else
        {
            ChangeButtonStatus(m_skillButton);
			CSUITrainingSuperSkillContents.instance.BringPanel(m_DefaultOpenType);
        }
    }
    //---------------------------------------------------------------------
    public void DropPanel()
    {
        // The drop is measured from wherever the container currently sits, not from its home
        // position.
        Vector3 posOrg = m_contents.localPosition;
        HOTween.To(m_contents, 0.5f, new TweenParms()
            .Prop("localPosition", new Vector3(posOrg.x, posOrg.y - 160, posOrg.z), false)
            .Ease(EaseType.Linear)
            .AutoKill(true));
    }
    //---------------------------------------------------------------------
    public void OnSkillClick()
    {
        ChangeButtonStatus(m_skillButton);
        CSUITrainingSuperSkillContents.instance.BringPanel(TrainingType.Skill);
        
        // Bringing in one tab's contents always drops the other tab's contents.
        CSUITrainingContents.instance.DropPanel();
    }
    //---------------------------------------------------------------------
    public void OnAbilityClick()
    {
        ChangeButtonStatus(m_abilityButton);
        CSUITrainingContents.instance.BringPanel(TrainingType.Ability);

        CSUITrainingSuperSkillContents.instance.DropPanel();
    }
    //---------------------------------------------------------------------
    private void ShowWaitTutorial( )
    {
        // Runs when the slide-in tween completes, so the tutorial waits until the panel has
        // arrived.
        CSTutorialManager.Instance.DoTutorial(null);
    }
}
