/*
 * Shows the details of one skill in a panel that fades in and slides in from the right. Show loads
 * the panel through CSUIsManager when there is no instance and reuses it otherwise. BringPanel
 * fills the labels through RefreshSkillInfo and starts the tweens. Closing slides the panel out
 * and destroys the object, and OnDestroy then clears instance.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSUISkillInfoPanel : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private Transform m_contents;
    [SerializeField]
    private UISprite m_icon;
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private UILabel m_levelNeed;
    [SerializeField]
    private UILabel m_skillLevel;
    [SerializeField]
    private UILabel m_descript1;
    [SerializeField]
    private UILabel m_descript2;

    [SerializeField]
    private UILabel[] m_AttributeLimit;

    public static CSUISkillInfoPanel instance { get; private set; }

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void RefreshSkillInfo(CSDatabase.SkillInfo info)
    {
        m_icon.spriteName = info.m_icon;
        m_name.text = info.m_name;
        m_skillLevel.text = string.Format(Localization.Get("LvText")+"{0}", info.skilllv);

		string boxerLV = Localization.Get("Boxer LV:");
        // With "{1}{0}" the localized caption comes first and the level second; for example, a
        // limit of 10 shows the caption followed by 10.
        m_levelNeed.text = string.Format("{1}{0}", info.m_equipedLevelLimit, boxerLV);
        m_descript1.text = info.m_description;
        m_descript2.text = info.GetEffectDescription(new Color(255, 42, 113), "\n");

        // Every attribute label is first reset to 0, so types the skill does not list show 0
        // instead of a previous skill's value.
        foreach (UILabel level in m_AttributeLimit)
        {
            level.text = "0";
        }
        foreach (CSDatabase.SkillEffect limit in info.m_attributeLimit)
        {
            // m_type is 1-based: type 1 fills the first label and type 3 the third, so it has to
            // range from 1 to the array length.
            m_AttributeLimit[limit.m_type - 1].text = limit.m_value.ToString();
        }
    }

    private void BringPanel(CSDatabase.SkillInfo info)
    {
        gameObject.SetActive(true);

        RefreshSkillInfo(info);

        m_panel.alpha = 0;

        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms()
            .Prop("alpha", 1)
            .Ease(EaseType.Linear)
            .AutoKill(true));

        // The contents start 400 units to the right and ease to the origin over 0.5 s while alpha
        // fades from 0 to 1; earlier tweens on both targets are killed first.
        m_contents.transform.localPosition = new Vector3(400f, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms()
            .Prop("localPosition", Vector3.zero)
            .Ease(EaseType.EaseInOutBack)
            .AutoKill(true));
    }

    private void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms()
            .Prop("alpha", 0)
            .Ease(EaseType.Linear)
            .AutoKill(true));

        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms()
            .Prop("localPosition", new Vector3(400f, 0f, 0))
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(delegate()
            {
                // The object is destroyed only once the slide-out completes; OnDestroy then clears
                // instance, so the next Show loads the prefab again.
                Destroy(this.gameObject);
            })
            .AutoKill(true));
    }

    public void OnCloseClick()
    {
        DropPanel();
    }

    public static void Show(CSDatabase.SkillInfo info)
    {
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceSkillInfo", delegate(GameObject go)
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUISkillInfoPanel>();
                instance.BringPanel(info);
            });
        }
        else
        {
            instance.BringPanel(info);
        }
    }
}
