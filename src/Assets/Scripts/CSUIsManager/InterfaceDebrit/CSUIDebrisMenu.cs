/*
 * Shows the fragment category menu and tells the list which fragment type to display. The button
 * for the active category is disabled and the previous one is re-enabled. Both BringPanel and the
 * category clicks rebuild the list through CSUIDebrisList.instance.BringPanel.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIDebrisMenu : MonoBehaviour
{
    [SerializeField]
    Transform m_contents;
    [SerializeField]
    UIButton m_equipDebrisButton;
    [SerializeField]
    UIButton m_accessoryDebrisButton;
    [SerializeField]
    UIButton m_supplyDebrisButton;

    UIButton m_currentButton;

    /// <summary>
    /// Captured in Awake, so later slides start from the original layout position rather than a
    /// mid-tween one.
    /// </summary>
    Vector3 m_contentsHomePos;

    public static CSUIDebrisMenu instance
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;
        m_contentsHomePos = m_contents.localPosition;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Accepts null, which re-enables the previous button and leaves no category marked.
    /// </summary>
    void ChangeButtonStatus(UIButton button)
    {
        if (m_currentButton != null)
        {
            m_currentButton.isEnabled = true;
        }

        if (button != null)
        {
            button.isEnabled = false;
        }

        m_currentButton = button;
    }

    /// <summary>
    /// Starts the contents 160 units below home and tweens them up over 0.5 seconds. It then
    /// defaults to the Equipment category.
    /// </summary>
    public void BringPanel()
    {
        Vector3 vec3 = m_contentsHomePos;
        m_contents.localPosition = new Vector3(vec3.x, vec3.y - 160, vec3.z);
        TweenParms tp = new TweenParms();
        tp.Prop("localPosition", vec3).Ease(EaseType.Linear);
        tp.AutoKill(true);
        HOTween.To(m_contents, 0.5f, tp);

        ChangeButtonStatus(m_equipDebrisButton);
        
        CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Equipment);
    }

    /// <summary>
    /// Slides the contents 160 below their current position and leaves them there. Only BringPanel
    /// resets them to home.
    /// </summary>
    public void DropPanel()
    {
        Vector3 vec3 = m_contents.localPosition;

        TweenParms tp = new TweenParms();
        tp.Prop("localPosition", new Vector3(vec3.x, vec3.y-160, vec3.z)).Ease(EaseType.Linear);
        tp.AutoKill(true);
        HOTween.To(m_contents, 0.5f, tp);
    }

    public void OnEquipDebrisClick()
    {
        ChangeButtonStatus(m_equipDebrisButton);

        CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Equipment);
    }

    public void OnAccessoryDebrisClick()
    {
        ChangeButtonStatus(m_accessoryDebrisButton);

        CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Accessory);
    }
    public void OnSupplyDebrisClick()
    {
        ChangeButtonStatus(m_supplyDebrisButton);

        CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Supply);
    }
}
