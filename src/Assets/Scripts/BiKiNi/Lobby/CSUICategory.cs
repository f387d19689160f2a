/*
 * Drives the lobby equipment tabs. Each category click goes through OnButtonClick, which rebuilds
 * the player body, marks that button as the selected tab, swaps the equipped panel for the
 * inventory filtered to the category, opens the attribute panel in base or skill mode and moves
 * the camera to a preset view. OnTakeCameraToAllClick reverses this, back to the equipped panel
 * and camera view 0. BringPanel and DropPanel slide the contents 160 units vertically relative to
 * the position recorded in Awake. Prompt markers are attached to the equipment buttons at Start
 * and cleared when the matching tab is clicked.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Handles switching among hair, bikini, skill and so on.
/// </summary>
public class CSUICategory : MonoBehaviour
{
    public enum CategoryType
    {
        /// <summary>
        /// None is 0, so the following members run from Hair = 1 up to PassiveSkill = 9.
        /// </summary>
        None = 0,
        Hair,
        Bikini,
        Gloves,
        Shoes,
        Waist,
        Accessory,
        Skill,
        Skill2,
        PassiveSkill
    }

    public static CSUICategory instance { get; private set; }

    [SerializeField]
    private Transform m_contents;

    [SerializeField]
    private UIButton m_hairButton;

    [SerializeField]
    private UIButton m_bikiniButton;

    [SerializeField]
    private UIButton m_glovesButton;

    [SerializeField]
    private UIButton m_shoesButton;

    [SerializeField]
    private UIButton m_waistButton;

    [SerializeField]
    private UIButton m_accessoryButton;

    [SerializeField]
    private UIButton m_skillButton;

    [SerializeField]
    private UIButton m_skill2Button;

    [SerializeField]
    private UIButton m_passiveSkillButton;

    public CSUIEquipedSlot[] m_skillSlots;

    /// <summary>
    /// The tab currently shown as selected, or null when none is; this is the disabled button.
    /// </summary>
    private UIButton m_currentButton;
    /// <summary>
    /// Read in OnDestroy: when neither this flag nor CSUIRoleAttribute.ms_HaveDoSkillAction is set,
    /// an Equip interaction with value 0 is recorded.
    /// </summary>
    public bool m_HaveAction = false;
    private Vector3 m_contentsHomePos;

    void Awake()
    {
        instance = this;
        m_contentsHomePos = m_contents.localPosition;
    }

    void Start()
    {
        // Each equipped skill slot refreshes once when the panel starts.
        foreach (CSUIEquipedSlot slot in m_skillSlots)
        {
            slot.Refresh();
        }

        //添加提示标记
        CSPromptManager.s_CheckTargetType(m_hairButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Hair);
        CSPromptManager.s_CheckTargetType(m_bikiniButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Bikini);
        CSPromptManager.s_CheckTargetType(m_glovesButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Glove);
        CSPromptManager.s_CheckTargetType(m_shoesButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Shoes);
        CSPromptManager.s_CheckTargetType(m_accessoryButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Decorative);
        CSPromptManager.s_CheckTargetType(m_waistButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Waist);

    }

    void OnDestroy()
    {
        // Skipped while the application quits, so no interaction is recorded and no body is built
        // during shutdown.
        if (!CSGameApplication.isQuitting)
        {
            if (m_HaveAction == false && CSUIRoleAttribute.ms_HaveDoSkillAction == false)
            {
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Equip, 0, CSRoleInteractiveLoc.Null);
            }

            if (CSCharManager.instance != null)
            {
                // Rebuilds the player body from the stored PK role info when the panel goes away.
                CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, null);
            }
        }

        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Selection is shown by disabling the chosen button: the previous one is re-enabled, the new
    /// one disabled, and passing null leaves no tab selected.
    /// </summary>
    private void ChangeButtonStatus(UIButton button)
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

    public void BringPanel()
    {
        Vector3 normalPos = m_contentsHomePos;
        // Starts the contents 160 units below home and slides them up over 0.5 seconds.
        m_contents.localPosition = new Vector3(normalPos.x, normalPos.y - 160, normalPos.z);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", normalPos).Ease(EaseType.Linear).AutoKill(true));

    }

    public void DropPanel()
    {
        Vector3 normalPos = m_contentsHomePos;
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(normalPos.x, normalPos.y - 160, normalPos.z)).Ease(EaseType.Linear).AutoKill(true));
    }

    public void OnTakeCameraToAllClick()
    {
        // With no tab selected the overview is already showing, so nothing is done.
        if (m_currentButton == null)
        {
            return;
        }
        ChangeButtonStatus(null);

        CSUIInventory.instance.DropPanel();
        CSUIRoleEquiped.instance.BringPanel();

        if (CSTakeCamera.instance != null)
        {
            // Camera view 0 is also the one the skill tabs use.
            CSTakeCamera.instance.TakeCamera(0, EaseType.Linear, 0.3f);
        }

        if (CSUIRoleAttribute.instance != null)
        {
            CSUIRoleAttribute.instance.HideTempEquipInfo();
        }
    }

    public void OnButtonClick(UIButton button, CategoryType categoryType, CSUIRoleAttribute.ShowType showtype, int cameraIndex)
    {
        // The body is rebuilt before the panels change, on every tab click.
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo);

        ChangeButtonStatus(button);
        CSUIRoleEquiped.instance.DropPanel();
        CSUIInventory.instance.BringPanel(categoryType);

        CSUIRoleAttribute.instance.BringPanel(showtype);

        // cameraIndex picks the preset view: 1 for hair and accessory, 2 for bikini and waist, 3
        // for gloves, 4 for shoes and 0 for the skill tabs.
        CSTakeCamera.TakeCameraTo(cameraIndex, EaseType.Linear, 0.3f);
    }

    public void OnHairClick()
    {
        OnButtonClick(m_hairButton, CategoryType.Hair, CSUIRoleAttribute.ShowType.BASE_INFO, 1);

        //隐藏 内测提示标记
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Hair);
    }

    public void OnBikiniClick()
    {
        OnButtonClick(m_bikiniButton, CategoryType.Bikini, CSUIRoleAttribute.ShowType.BASE_INFO, 2);

        //隐藏 内测提示标记
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Bikini);
    }

    public void OnGloveClick()
    {
        OnButtonClick(m_glovesButton, CategoryType.Gloves, CSUIRoleAttribute.ShowType.BASE_INFO, 3);

        //隐藏 内测提示标记
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Glove);
    }

    public void OnShoesClick()
    {
        OnButtonClick(m_shoesButton, CategoryType.Shoes, CSUIRoleAttribute.ShowType.BASE_INFO, 4);

        //隐藏 内测提示标记
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Shoes);
    }

    public void OnWaistClick()
    {
        OnButtonClick(m_waistButton, CategoryType.Waist, CSUIRoleAttribute.ShowType.BASE_INFO, 2);

        //隐藏 内测提示标记
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Waist);
    }

    public void OnAccessoryClick()
    {
        OnButtonClick(m_accessoryButton, CategoryType.Accessory, CSUIRoleAttribute.ShowType.BASE_INFO, 1);

        //隐藏 内测提示标记
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Decorative);
    }

    public void OnSkillClick()
    {
        // The skill index (0, 1 or 2 for the three skill tabs) is set before OnButtonClick opens
        // the attribute panel in SKILL_INFO mode.
        CSUIRoleAttribute.instance.NowSelectSkillIndex = 0;

        OnButtonClick(m_skillButton, CategoryType.Skill, CSUIRoleAttribute.ShowType.SKILL_INFO, 0);
    }

    public void OnSkill2Click()
    {
        CSUIRoleAttribute.instance.NowSelectSkillIndex = 1;

        OnButtonClick(m_skill2Button, CategoryType.Skill2, CSUIRoleAttribute.ShowType.SKILL_INFO, 0);
    }

    public void OnPassiveSkillClick()
    {
        CSUIRoleAttribute.instance.NowSelectSkillIndex = 2;

        OnButtonClick(m_passiveSkillButton, CategoryType.PassiveSkill, CSUIRoleAttribute.ShowType.SKILL_INFO, 0);
    }
}
