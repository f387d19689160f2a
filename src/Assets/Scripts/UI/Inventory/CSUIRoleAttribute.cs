/*
 * Drives a Unity UI panel that shows the PK role's name, level and eight attribute values, plus a
 * skill detail pane with buy and strengthen actions. BringPanel and DropPanel slide the base-info
 * and skill content roots sideways with HOTween tweens. RefreshInfo reads CSDataCenter and fills
 * the labels, then calls SetSkillInfo, which builds the skill text and a reused pool of effect
 * rows. Buying goes BuySkill, then a confirmation dialog, then YesLearnNewSkill sending
 * BuySkillC2S, then BuySkillResponse. BuySkillResponse is subscribed only while the panel is
 * enabled; it applies the result to local data and redraws the skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using System;
/// <summary>
/// Only one live instance is tracked through the static instance: each Awake overwrites it, and
/// OnDestroy clears it only if it still points at this object.
/// </summary>
public class CSUIRoleAttribute : MonoBehaviour
{
    /// <summary>
    /// NONE means no pane has been shown yet; BringPanel uses it to decide whether the skill icon
    /// column must also slide in.
    /// </summary>
    public enum ShowType
    {
        NONE,
        BASE_INFO,
        SKILL_INFO,
    }

    [SerializeField]
    private Transform m_contents;

    [SerializeField]
    private UILabel m_roleName;

    [SerializeField]
    private UILabel m_roleLevel;

    /// <summary>
    /// Read by fixed index 0 to 7 in this order: Jab, Hook, Upper, Vigor, Spirit, Defense_Jab,
    /// Defense_Hook, Defense_Upper, so the array needs at least eight entries.
    /// </summary>
    [SerializeField]
    private CSUIAttributeValueItem[] m_UIAttributeValueItems;

    [SerializeField]
    private Transform m_contentsSkill;

    [SerializeField]
    private Transform m_SkillIconContent;

    [SerializeField]
    private UILabel m_SkillNameAndLevel;
    
    [SerializeField]
    private UILabel m_LimitLevel;

    [SerializeField]
    private UIScrollView m_SkillDescriptionScrollView;

    [SerializeField]
    private GameObject m_SkillDescriptionContent;

    [SerializeField]
    private Transform m_SkillDescriptionPanel;
    [SerializeField]
    private UILabel m_SkillDescription;
    [SerializeField]
    private CSUITrainingSuperSkillLearnItem m_SkillDesItem;
    [SerializeField]
    private Transform m_SkillDesItemParent;
    /// <summary>
    /// Pool of rows cloned from m_SkillDesItem. It grows when a skill needs more rows than it holds
    /// and is reused by index on later calls; rows beyond the current count are deactivated.
    /// </summary>
    private List<CSUITrainingSuperSkillLearnItem> m_SkillDesItems = new List<CSUITrainingSuperSkillLearnItem>();
    [SerializeField]
    private GameObject m_BuyPanel;
    [SerializeField]
    private UISprite m_BuyButtonBG;
    [SerializeField]
    private UILabel m_BuyCost;
    [SerializeField]
    private GameObject m_StrongPanel;
    [SerializeField]
    private UILabel m_UseLimitText;


    /// <summary>
    /// Matched by index to m_UIAttributeValueItems in ShowTempEquipInfo, so it also needs at least
    /// eight entries in the same order.
    /// </summary>
    [SerializeField]
    private CSUIAttributeChangeItem[] m_UIAttributeChangeItems;

    [SerializeField]
    private GameObject m_SkillButton;

    /// <summary>
    /// Last pane brought in; BringPanel returns early when asked for the same one again.
    /// </summary>
    private ShowType m_NowShowType = ShowType.NONE;
    /// <summary>
    /// Rest position captured from m_contents in Awake. It is also the tween target for
    /// m_contentsSkill and m_SkillIconContent, so all three roots share one rest position.
    /// </summary>
    private Vector3 m_OriginalPosition;
    /// <summary>
    /// Vertical offset added to the description panel's original y at the end of every SetSkillInfo
    /// call.
    /// </summary>
    private float m_BaseLimitOtherLengthWithButton;
    private Vector3 m_SkillDescriptionPanelOriginalPos;
    /// <summary>
    /// A pane sits this many units left of its rest x when hidden: it slides in from x - 400 and
    /// slides out by another 400.
    /// </summary>
    private float m_DropDistance = 400.0f;
    /// <summary>
    /// Local position of the first effect row; with no rows it also anchors the description label.
    /// </summary>
    private Vector3 m_SkillDesItemStartPosition;
    /// <summary>
    /// Spacing between stacked effect rows; it is added and subtracted in the layout formula, so
    /// the net gap comes from the label height plus 5.
    /// </summary>
    private float m_SkillDesItemDeltaLength = 24;
    /// <summary>
    /// Set in BuySkill, checked again in YesLearnNewSkill, deducted from coins in BuySkillResponse,
    /// and then reset to 0.
    /// </summary>
    private int m_WaitBuySkillCost;
    /// <summary>
    /// Index into Nirvana_Use. When it is not below that array's length, RefreshInfo shows
    /// PassiveSkill instead.
    /// </summary>
    private int m_NowSelectSkillIndex = 0;

    public int NowSelectSkillIndex
    {
        get { return m_NowSelectSkillIndex; }
        set { m_NowSelectSkillIndex = value; }
    }

    public static CSUIRoleAttribute instance { get; private set; }
    /// <summary>
    /// Reset to false in Start and set to true after a successful purchase in BuySkillResponse.
    /// </summary>
    public static bool ms_HaveDoSkillAction = false;
    /// <summary>
    /// Skill currently displayed, or null. RefreshSkillInfo, BuySkill, StrongSkill and
    /// BuySkillResponse all act on it.
    /// </summary>
    CSDatabase.SkillInfo m_NowShowingSkillInfo = null;
    #region unity3d function

    /// <summary>
    /// Captures rest positions before any tween moves them, because BringPanel and SetSkillInfo
    /// offset everything from these values. It then hides the row template and the change items,
    /// and deactivates the panel, so Start and its first RefreshInfo wait until the panel is first
    /// shown.
    /// </summary>
    void Awake()
    {
        instance = this;
        m_NowSelectSkillIndex = 0;
        m_SkillDescriptionPanelOriginalPos = m_SkillDescriptionPanel.localPosition;
        m_OriginalPosition = m_contents.localPosition;
        m_SkillDesItemStartPosition = m_SkillDesItem.transform.localPosition;
        m_SkillDesItem.gameObject.SetActive(false);

        if (m_UIAttributeChangeItems != null)
        {
            for (int i = 0; i < m_UIAttributeChangeItems.Length; i++)
            {
                m_UIAttributeChangeItems[i].gameObject.SetActive(false);
            }
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The purchase response is only handled while the panel is enabled; a response arriving while
    /// it is hidden is not seen here.
    /// </summary>
    void OnEnable()
    {
        BuySkillS2C.onRespond += BuySkillResponse;
    }

    void OnDisable()
    {
        BuySkillS2C.onRespond -= BuySkillResponse;
    }

    /// <summary>
    /// Drops the row pool list and releases the static instance only if this object still owns it.
    /// </summary>
    void OnDestroy()
    {
        m_NowShowingSkillInfo = null;
        if (m_SkillDesItems != null)
        {
            m_SkillDesItems.Clear();
            m_SkillDesItems = null;
        }
        if (instance == this)
            instance = null;
    }
    // Use this for initialization
    void Start()
    {
        // Clears the purchase flag and fills the labels once on the first activation.
        ms_HaveDoSkillAction = false;
        RefreshInfo();
    }
    #endregion

    #region API function

    /// <summary>
    /// Example: the first call with SKILL_INFO, while m_NowShowType is NONE, makes DropPanel do
    /// nothing. m_contentsSkill jumps to x - 400 and tweens back to rest over 0.3 s, the icon
    /// column slides in the same way, and m_contents is parked at x - 400. A later BASE_INFO call
    /// slides the skill pane 400 further left and slides m_contents in, while the icon column stays
    /// put.
    /// </summary>
    public void BringPanel(ShowType showtype = ShowType.BASE_INFO)
    {
        gameObject.SetActive(true);
        // Activation happens before this check, so a repeated call still shows the panel but does
        // not restart the tweens.
        if (showtype == m_NowShowType)
            return;

        DropPanel();

        Vector3 tempvec = m_OriginalPosition;

        switch (showtype)
        {
            case ShowType.BASE_INFO:
                m_contents.localPosition = new Vector3(tempvec.x - m_DropDistance, tempvec.y, tempvec.z);
                HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", m_OriginalPosition).Ease(EaseType.Linear).AutoKill(true));
                break;

            case ShowType.SKILL_INFO:
                m_contentsSkill.localPosition = new Vector3(tempvec.x - m_DropDistance, tempvec.y, tempvec.z);
                HOTween.To(m_contentsSkill, 0.3f, new TweenParms().Prop("localPosition", m_OriginalPosition).Ease(EaseType.Linear).OnComplete(() => {
                    m_SkillDescriptionScrollView.MoveRelative(Vector3.up);
                }).AutoKill(true));
                break;
        }

        // Only on the first show: the icon column slides in once, and the pane not chosen is
        // parked offscreen so it can slide in later.
        if (m_NowShowType == ShowType.NONE)
        {
            m_SkillIconContent.localPosition = new Vector3(tempvec.x - m_DropDistance, tempvec.y, tempvec.z);
            HOTween.To(m_SkillIconContent, 0.3f, new TweenParms().Prop("localPosition", m_OriginalPosition).Ease(EaseType.Linear).AutoKill(true));
            switch (showtype)
            {
                case ShowType.BASE_INFO:
                    m_contentsSkill.localPosition = new Vector3(tempvec.x - m_DropDistance, tempvec.y, tempvec.z);
                    break;

                case ShowType.SKILL_INFO:
                    m_contents.localPosition = new Vector3(tempvec.x - m_DropDistance, tempvec.y, tempvec.z);
                    break;
            }
        }
        m_NowShowType = showtype;
    }

    /// <summary>
    /// Slides the current pane 400 units left from where it is now, not from m_OriginalPosition. It
    /// leaves m_NowShowType unchanged, so a following BringPanel with that same type returns early
    /// and does not slide it back.
    /// </summary>
    public void DropPanel()
    {
        Vector3 tempvec = m_OriginalPosition;

        switch (m_NowShowType)
        {
            case ShowType.BASE_INFO:
                tempvec = m_contents.localPosition;
                HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", new Vector3(tempvec.x - m_DropDistance, tempvec.y, tempvec.z)).Ease(EaseType.Linear).AutoKill(true));

                break;

            case ShowType.SKILL_INFO:
                tempvec = m_contentsSkill.localPosition;
                HOTween.To(m_contentsSkill, 0.3f, new TweenParms().Prop("localPosition", new Vector3(tempvec.x - m_DropDistance, tempvec.y, tempvec.z)).Ease(EaseType.Linear).AutoKill(true));
                break;
        }
    }

    /// <summary>
    /// Looks the skill up again by id, so changed database values show; does nothing when no skill
    /// is displayed.
    /// </summary>
    public void RefreshSkillInfo()
    {
        if (m_NowShowingSkillInfo != null)
            SetSkillInfo(m_NowShowingSkillInfo.m_id);
    }

    /// <summary>
    /// Role data and attribute values are filled independently; each block is skipped when its data
    /// source is null.
    /// </summary>
    public void RefreshInfo()
    {

        if (CSDataCenter.m_PKRoleInfo != null)
        {
            CSDatabase.RoleInfo InfoFromDB = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
            if(InfoFromDB != null)
            {
                m_roleName.text     = InfoFromDB.m_name;
            }
            m_roleLevel.text		= string.Format(Localization.Get("LvText") + "{0}", CSDataCenter.m_PKRoleInfo.LV);

            // Shows the selected active skill when the index is in range, otherwise the passive
            // skill.
            if (m_NowSelectSkillIndex < CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length)
            {
                SetSkillInfo(CSDataCenter.m_PKRoleInfo.Nirvana_Use[m_NowSelectSkillIndex]);
            }
            else
                SetSkillInfo(CSDataCenter.m_PKRoleInfo.PassiveSkill);
        }

        if (CSDataCenter.s_instance != null)
        {
            CSPropertyValue tempvalue = CSDataCenter.GetRoleSelfPropertyValue();
            CSPropertyValue tempvalue1 = CSDataCenter.GetRoleEquipPropertyValue();
            
            // White is used for the base value and green for the equipment bonus in every row's
            // text.
            string color1 = CSColor.GetBBCode(255, 255, 255);
            string color2 = CSColor.GetBBCode(6, 255, 1);


            int index = 0;
 
            // Each row shows the rounded self value followed by the truncated equipment value; the
            // + sign is chosen by the bonus being zero or more.
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Jab >= 0, tempvalue.Jab, tempvalue1.Jab, color1, color2); index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Hook >= 0, tempvalue.Hook, tempvalue1.Hook, color1, color2); index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Upper >= 0, tempvalue.Upper, tempvalue1.Upper, color1, color2); index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Vigor >= 0, tempvalue.Vigor, tempvalue1.Vigor, color1, color2); index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Spirit >= 0, tempvalue.Spirit, tempvalue1.Spirit, color1, color2); index++;
     
            // Defense rows also get an icon and range based on the summed self and equipment
            // value, and their label color is reset to white before the text is set.
            m_UIAttributeValueItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Jab, tempvalue.Defense_Jab + tempvalue1.Defense_Jab, CSGlobalScript.s_StandardAttributeValue, false);
            m_UIAttributeValueItems[index].ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, tempvalue.Defense_Jab + tempvalue1.Defense_Jab);
            m_UIAttributeValueItems[index].m_PropertyValue.color = Color.white;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Defense_Jab >= 0, tempvalue.Defense_Jab, tempvalue1.Defense_Jab, color1, color2); index++;
           
            m_UIAttributeValueItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Hook, tempvalue.Defense_Hook + tempvalue1.Defense_Hook, CSGlobalScript.s_StandardAttributeValue, false);
            m_UIAttributeValueItems[index].ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, tempvalue.Defense_Hook + tempvalue1.Defense_Hook);
            m_UIAttributeValueItems[index].m_PropertyValue.color = Color.white;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Defense_Hook >= 0, tempvalue.Defense_Hook, tempvalue1.Defense_Hook, color1, color2); index++;
           
            m_UIAttributeValueItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Upper, tempvalue.Defense_Upper + tempvalue1.Defense_Upper, CSGlobalScript.s_StandardAttributeValue, false);
            m_UIAttributeValueItems[index].ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, tempvalue.Defense_Upper + tempvalue1.Defense_Upper);
            m_UIAttributeValueItems[index].m_PropertyValue.color = Color.white;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(tempvalue1.Defense_Upper >= 0, tempvalue.Defense_Upper, tempvalue1.Defense_Upper, color1, color2);
        }
    }

    /// <summary>
    /// value1 is rounded and value2 is truncated. Example: self 12.6 and equipment 4.9 give "13
    /// +4"; equipment -3 gives "13 -3", where the minus comes from the number itself.
    /// </summary>
    private string PropertyValueToString(bool IsAdd,float value1, float value2, string color1,string color2)
    {
        if (IsAdd)
        {
            return string.Format("{2}{0} {3}+{1}", Mathf.RoundToInt(value1), (int)value2, color1, color2);
        }
        else
        {
            return string.Format("{2}{0} {3}{1}", Mathf.RoundToInt(value1), (int)value2, color1, color2);
        }
    }

    /// <summary>
    /// When both ids are equal, all change items are hidden. Otherwise the stat totals of the two
    /// pieces are compared row by row, and each change item also receives the matching value label.
    /// </summary>
    public void ShowTempEquipInfo(string beforeid, string afterid)
    {
        if(beforeid.Equals(afterid))
        {
            for(int i = 0; i < m_UIAttributeChangeItems.Length; i++)
            {
                m_UIAttributeChangeItems[i].gameObject.SetActive(false);
            }
            return;
        }

        CSPropertyValue value1 = CSDataCenter.GetEquipmentPropertyValue(beforeid);
        CSPropertyValue value2 = CSDataCenter.GetEquipmentPropertyValue(afterid);

        m_UIAttributeChangeItems[0].SetValue((int)value1.Jab, (int)value2.Jab, m_UIAttributeValueItems[0].m_PropertyValue);
        m_UIAttributeChangeItems[1].SetValue((int)value1.Hook, (int)value2.Hook, m_UIAttributeValueItems[1].m_PropertyValue);
        m_UIAttributeChangeItems[2].SetValue((int)value1.Upper, (int)value2.Upper, m_UIAttributeValueItems[2].m_PropertyValue);
        m_UIAttributeChangeItems[3].SetValue((int)value1.Vigor, (int)value2.Vigor, m_UIAttributeValueItems[3].m_PropertyValue);
        m_UIAttributeChangeItems[4].SetValue((int)value1.Spirit, (int)value2.Spirit, m_UIAttributeValueItems[4].m_PropertyValue);
        m_UIAttributeChangeItems[5].SetValue((int)value1.Defense_Jab, (int)value2.Defense_Jab, m_UIAttributeValueItems[5].m_PropertyValue);
        m_UIAttributeChangeItems[6].SetValue((int)value1.Defense_Hook, (int)value2.Defense_Hook, m_UIAttributeValueItems[6].m_PropertyValue);
        m_UIAttributeChangeItems[7].SetValue((int)value1.Defense_Upper, (int)value2.Defense_Upper, m_UIAttributeValueItems[7].m_PropertyValue);
    }

    /// <summary>
    /// Null-checked, unlike ShowTempEquipInfo, so it can run before the change items are assigned.
    /// </summary>
    public void HideTempEquipInfo()
    {
        if (m_UIAttributeChangeItems != null)
        {
            for (int i = 0; i < m_UIAttributeChangeItems.Length; i++)
            {
                m_UIAttributeChangeItems[i].gameObject.SetActive(false);
            }
        }
    }
    //顯示未學習技能
    public void ShowNonLearnSkillInfo(CSUIInventoryItem item)
    {
        if (item == null || item.baseInfo == null)
        {
            SetSkillInfo(null);
            return;
        }
        SetSkillInfo(item.baseInfo.m_id);
    }

    /// <summary>
    /// Fills the header and description, picks the buy or owned layout, and appends extra effect
    /// text. It then fills the pooled level-up effect rows, adds an HpLess row when needed, and
    /// places the description under the last row. Finally it hides spare rows, restores skilllv,
    /// records the shown skill and resets the scroll panel.
    /// </summary>
    private void SetSkillInfo(string skillid)
    {
        float diff;
        CSDatabase.SkillInfo tempskill = CSDatabase.instance.GetSkillInfoById(skillid);
        m_SkillDescriptionContent.SetActive(tempskill != null);
        if (tempskill != null)
        {
            m_SkillNameAndLevel.text       = tempskill.m_name;
            m_SkillDescription.text             = "[FFFFFF]" + tempskill.m_description + "[-]";

            // A level below 1 means the skill is not learned yet, which selects the buy layout.
            int skilllv = tempskill.skilllv;
            if (skilllv < 1)
            {
                m_StrongPanel.SetActive(false);
                m_BuyPanel.SetActive(true);
                CSDatabase.RoleInfo tempRole = CSDatabase.instance.GetGiveSkillRole(tempskill.m_id);
                string passiveskillLvString = CSDatabase.instance.GetGivePassiveSkillLv(tempskill.m_id);
                // The four branches are checked in order: a skill given by a role (no buy panel),
                // a skill given by a passive-skill level (no buy panel, red), a hall level below
                // the buy limit (yellow, buy panel shown), and otherwise the equip level
                // requirement (red).
                if (tempRole != null)
                {
                    m_UseLimitText.text     = Localization.Get("PurchaseLimit");
                    string learnRoleString = Localization.Get("BuyRoleLearnSkill");
                    learnRoleString = learnRoleString.Replace("##", tempRole.m_name);
                    m_LimitLevel.text       = learnRoleString;
                    m_BuyPanel.SetActive(false);
                }
                else if (passiveskillLvString != null)
                {
                    m_UseLimitText.text     = Localization.Get("Use Req:");
                    m_LimitLevel.text       = Localization.Get("Boxer LV:") + passiveskillLvString;
                    m_BuyButtonBG.spriteName = "pillbutton_red";
                    m_BuyPanel.SetActive(false);
                }
                else if (CSDataCenter.m_PKHallRoad.LV < tempskill.m_BuySkillLimitLv)
                {
                    m_UseLimitText.text     = Localization.Get("PurchaseLimit");
                    m_LimitLevel.text       = Localization.Get("LevelUp_HallRoad") + tempskill.m_BuySkillLimitLv.ToString();
                    m_BuyButtonBG.spriteName = "pillbutton_yellow";
                }
                else
                {
                    m_UseLimitText.text     = Localization.Get("Use Req:");
                    m_LimitLevel.text       = Localization.Get("Boxer LV:") + tempskill.m_equipedLevelLimit.ToString();
                    m_BuyButtonBG.spriteName = "pillbutton_red";
                }
                // Sums the level-0 cost of each level-up effect, using the same formula as
                // BuySkill, so the shown price matches the charge. Example: two effects costing
                // 300 and 500 show "800".
                int tempallskillcost = 0;
                CSDatabase.LevelUpSkillCost cost = null;
                for (int i = 0; i < tempskill.m_CanLevelUpSkillEffects.Count; i++)
                {
                    CSDatabase.SkillEffect temp = CSDatabase.instance.GetCanLevelUpAttribute(tempskill.m_id, tempskill.m_CanLevelUpSkillEffects[i]);
                    if (temp != null)
                    {
                        cost = CSDatabase.instance.GetSkillLevelCost(temp.m_LevelUpModeCode, 0);
                        if (cost != null)
                        {
                            tempallskillcost += cost.m_CoinRequire;
                        }
                    }
                }
                m_BuyCost.text = tempallskillcost.ToString();
                // Set to 1 for the rest of the build and restored to the saved value at the end,
                // so anything read meanwhile, such as item.SetData, sees level 1 while the stored
                // level is left unchanged.
                tempskill.skilllv = 1;
            }
            else
            {
                m_UseLimitText.text                     = Localization.Get("Use Req:");
                m_LimitLevel.text                   = Localization.Get("Boxer LV:") + tempskill.m_equipedLevelLimit.ToString();
                m_StrongPanel.SetActive(tempskill.m_SkillType != CSDatabase.SkillType.Passive);
                m_BuyPanel.SetActive(false);
                CSTutorialManager.Instance.DoTutorial();
            }

            // j counts the appended effects, so the header is added only before the first one.
            // Entries that are not SkillEffect are skipped by the as cast.
            int j = 0;
            for (int i = 0; i < tempskill.m_appendEffect.Count; i++)
            {
                CSDatabase.SkillEffect effect = tempskill.m_appendEffect[i] as CSDatabase.SkillEffect;
                if (effect != null)
                {
                    if (j == 0)
                        m_SkillDescription.text += "\n\n" + CSMessage.s_Color + Localization.Get("AdditionalEffect") + ":\n";

                    string tempdescription = effect.Description;
                    float value = effect.m_value;
                    
                    // HpLess values, and Damage values of type 2 or 3, are multiplied by 100
                    // before display; for example 0.15 becomes 15.
                    if (effect.m_AttributeType == CSDatabase.SkillAttributeType.HpLess
                        || (effect.m_AttributeType == CSDatabase.SkillAttributeType.Damage && (effect.m_type == 2 || effect.m_type == 3)))
                        value *= 100.0f;

                    // The "##" placeholder in the effect text is replaced by the value in green.
                    tempdescription = tempdescription.Replace("##", " [00FF00]" + value.ToString() + "[-] ");

                    m_SkillDescription.text += "\n" + tempdescription + "[-]";
                    j++;
                }
            }
            // k counts the rows filled in this call: row k is taken from the pool when it exists,
            // otherwise a clone is created and added to the pool.
            int k = 0;
            CSDatabase.SkillEffect tempEffect = null;
            // Records whether HpLess is already listed, so the block after the loop adds an HpLess
            // row only when it is absent.
            bool IsHpLess = false;
            for (int i = 0; i < tempskill.m_CanLevelUpSkillEffects.Count; i++)
            {
                if(tempskill.m_CanLevelUpSkillEffects[i] == CSDatabase.SkillAttributeType.HpLess)
                {
                    IsHpLess = true;
                }
                tempEffect = CSDatabase.instance.GetCanLevelUpAttribute(tempskill.m_id, tempskill.m_CanLevelUpSkillEffects[i]);
                if (tempEffect != null)
                {
            
                    CSUITrainingSuperSkillLearnItem item = null;
                    if (k < m_SkillDesItems.Count)
                    {
                        item = m_SkillDesItems[k];
                    }
                    else
                    {
                        GameObject template = (GameObject)Instantiate(m_SkillDesItem.gameObject);
                        if (template == null)
                        {
                            continue;
                        }
                        template.SetActive(true);
                        template.transform.parent = m_SkillDesItemParent;
                        template.transform.localScale = Vector3.one;
                        if (k == 0)
                        {
                            template.transform.localPosition = m_SkillDesItemStartPosition;
                        }
                        else
                        {
                            // Example: with a spacing of 24, a previous label 40 high and a
                            // previous y of 0, diff = -5 + 24 - 40 = -21 and the new y = -21 + 0 -
                            // 24 = -45, which is the previous label height plus 5 below it.
                            diff = -5.0f + m_SkillDesItemDeltaLength - m_SkillDesItems[k - 1].m_LearnName.printedSize.y;
                            template.transform.localPosition = new Vector3(0, diff) + m_SkillDesItems[k - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                        }

                        item = template.GetComponent<CSUITrainingSuperSkillLearnItem>();
                        if (item == null)
                        {
                            Destroy(template.gameObject);
                            continue;
                        }

                        m_SkillDesItems.Add(item);
                    }

                    if (item != null)
                    {

                        item.gameObject.SetActive(true);
                        // Damage effects on JAB, HOOK or UPPER skills get a 225-wide label; every
                        // other case gets 270.
                        if (tempEffect.m_AttributeType == CSDatabase.SkillAttributeType.Damage)
                        {
                            if (tempskill.m_fist == CSDatabase.FISTTYPE.JAB || tempskill.m_fist == CSDatabase.FISTTYPE.HOOK || tempskill.m_fist == CSDatabase.FISTTYPE.UPPER)
                                item.m_LearnName.width = 225;
                            else
                                item.m_LearnName.width = 270;
                        }
                        else
                        {
                            item.m_LearnName.width = 270;
                        }

                        item.SetData(tempskill, tempEffect);
                        // Reused rows are placed after SetData. The previous row's printed height
                        // comes from its own SetData earlier in this call, so the layout follows
                        // the new text. Row 0 keeps its position.
                        if (k > 0)
                        {
                            diff = -5.0f + m_SkillDesItemDeltaLength - m_SkillDesItems[k - 1].m_LearnName.printedSize.y;
                            item.transform.localPosition = new Vector3(0, diff) + m_SkillDesItems[k - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                        }
                        if(item.m_AttributeIcon != null)
                            item.m_AttributeIcon.transform.localPosition = item.m_AttributeIcon.transform.localPosition + Vector3.down * 10;
                        k++;
                    }
                }
            }
            //沒有加上HpLess,但技能有HpLess 屬性(已承載最大數量)
            if(!IsHpLess && tempskill.m_SkillType != CSDatabase.SkillType.Passive)
            {
                tempEffect = CSDatabase.instance.GetCanLevelUpAttribute(tempskill.m_id, CSDatabase.SkillAttributeType.HpLess);
                if (tempEffect != null)
                {
                    CSUITrainingSuperSkillLearnItem item = null;
                    if (k < m_SkillDesItems.Count)
                    {
                        item = m_SkillDesItems[k];
                    }
                    else
                    {
                        GameObject template = (GameObject)Instantiate(m_SkillDesItem.gameObject);
                        template.SetActive(true);
                        template.transform.parent = m_SkillDesItemParent;
                        template.transform.localScale = Vector3.one;
                        if (k == 0)
                        {
                            template.transform.localPosition = m_SkillDesItemStartPosition;
                        }
                        else
                        {
                            diff = -5.0f + m_SkillDesItemDeltaLength - m_SkillDesItems[k - 1].m_LearnName.printedSize.y;
                            template.transform.localPosition = new Vector3(0, diff) + m_SkillDesItems[k - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                        }

                        item = template.GetComponent<CSUITrainingSuperSkillLearnItem>();
                       
                        m_SkillDesItems.Add(item);
                    }
                    item.gameObject.SetActive(true);
                    if (tempEffect.m_AttributeType == CSDatabase.SkillAttributeType.Damage)
                    {
                        if (tempskill.m_fist == CSDatabase.FISTTYPE.JAB || tempskill.m_fist == CSDatabase.FISTTYPE.HOOK || tempskill.m_fist == CSDatabase.FISTTYPE.UPPER)
                            item.m_LearnName.width = 225;
                        else
                            item.m_LearnName.width = 270;
                    }
                    else
                    {
                        item.m_LearnName.width = 270;
                    }

                    item.SetData(tempskill, tempEffect);
                    if (k > 0)
                    {
                        diff = -5.0f + m_SkillDesItemDeltaLength - m_SkillDesItems[k - 1].m_LearnName.printedSize.y;
                        item.transform.localPosition = new Vector3(0, diff) + m_SkillDesItems[k - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                    }
                    if (item.m_AttributeIcon != null)
                        item.m_AttributeIcon.transform.localPosition = item.m_AttributeIcon.transform.localPosition + Vector3.down * 10;
                    k++;
                }
            }
            // With no rows, the description sits 127 left of the start position. Otherwise it goes
            // below the last row: a last y of -45 and a printed height of 40 give diff = -16 and y
            // = -45 - 16 - 48 = -109.
            if(k == 0)
            {
                m_SkillDescription.transform.localPosition = m_SkillDesItemStartPosition + Vector3.left * 127f;
            }
            else
            {
                diff = m_SkillDesItemDeltaLength - m_SkillDesItems[k - 1].m_LearnName.printedSize.y;
                m_SkillDescription.transform.localPosition = new Vector3(-127f, diff) + m_SkillDesItems[k - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength * 2;
            }

            

            // Hides pooled rows left over from a skill that needed more of them.
            for (int i = k; i < m_SkillDesItems.Count; i++)
            {
                m_SkillDesItems[i].gameObject.SetActive(false);
            }

            if (skilllv < 1)
            {
                tempskill.skilllv = skilllv;
            }
        }
        else
        {
            //清空
            m_SkillNameAndLevel.text = string.Empty;
            m_LimitLevel.text = string.Empty;
            m_SkillDescription.text = string.Empty;
            m_BuyPanel.SetActive(false);
            m_StrongPanel.SetActive(false);
        }
        // Stored even when null, so the buy and strengthen actions see no skill after the pane is
        // cleared.
        m_NowShowingSkillInfo = tempskill;

        // Returns the description panel to its original spot plus the offset, and scrolls back to
        // the top after the content changes.
        diff = m_BaseLimitOtherLengthWithButton;
        m_SkillDescriptionPanel.localPosition = new Vector3(m_SkillDescriptionPanelOriginalPos.x, m_SkillDescriptionPanelOriginalPos.y + diff);
        m_SkillDescriptionScrollView.ResetPosition();
    }

    /// <summary>
    /// Ends the TrainSkill tutorial and stops when there is no skill or it is already learned. It
    /// then checks the hall level, sums the cost the same way SetSkillInfo does, checks coins, and
    /// asks for confirmation, with YesLearnNewSkill as the yes callback.
    /// </summary>
    public void BuySkill()
    {
        if (m_NowShowingSkillInfo == null || m_NowShowingSkillInfo.skilllv > 0)
        {
            if(CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainSkill)
            {
                CSTutorialManager.Instance.TutorialEnd();
            }
            return;
        }
        if (CSDataCenter.m_PKHallRoad.LV < m_NowShowingSkillInfo.m_BuySkillLimitLv)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BoxHallLvReqNotEnoughCanNotBuy"), 3);
            return;
        }

        m_WaitBuySkillCost = 0;
        CSDatabase.LevelUpSkillCost cost = null;
        for (int i = 0; i < m_NowShowingSkillInfo.m_CanLevelUpSkillEffects.Count; i++)
        {
            CSDatabase.SkillEffect tempEffect = CSDatabase.instance.GetCanLevelUpAttribute(m_NowShowingSkillInfo.m_id, m_NowShowingSkillInfo.m_CanLevelUpSkillEffects[i]);
            if (tempEffect != null)
            {
                cost = CSDatabase.instance.GetSkillLevelCost(tempEffect.m_LevelUpModeCode, 0);
                if (cost != null)
                {
                    m_WaitBuySkillCost += cost.m_CoinRequire;
                }
            }
        }

        // Coins are checked here and again in YesLearnNewSkill, since the balance can change while
        // the dialog is open.
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_WaitBuySkillCost)
        {
            if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainSkill)
            {
                CSTutorialManager.Instance.TutorialEnd();
            }
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
            return;
        }

        string temp = Localization.Get("LearnNewSkill") + CSMessage.s_Color + m_NowShowingSkillInfo.m_name + "[-]";
        // "##" in the localized text is replaced by the cost in the message color.
        temp = temp.Replace("##", CSMessage.s_Color + m_WaitBuySkillCost.ToString() + "[-]");

        temp = "[FFFFFF]" + temp + "[-]";
        CSMessageChoose.s_instance.OnMessageDisplay(temp, YesLearnNewSkill, null,true,140);

        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
    }
    /// <summary>
    /// Shows the wait indicator, which BuySkillResponse hides. Without a network connection, it
    /// passes a table holding the skill id and a res of 0 as the second argument to
    /// BuySkillC2S.Send; with a connection it passes null.
    /// </summary>
    private void YesLearnNewSkill()
    {
        
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_WaitBuySkillCost)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
            CSTutorialManager.Instance.TutorialEnd();
            return;
        }

        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.TutorialEnd(false);
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable test = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            test = new Hashtable();
            test.Add("id", m_NowShowingSkillInfo.m_id);
            test.Add("res", 0);
        }
        BuySkillC2S.Send(m_NowShowingSkillInfo.m_id, test);
    }

    /// <summary>
    /// Only a learned skill can be strengthened; each call opens the learn panel or, if it is
    /// already shown, drops it.
    /// </summary>
    public void StrongSkill()
    {
        if(m_NowShowingSkillInfo != null && m_NowShowingSkillInfo.skilllv >= 1)
        {
            CSTutorialManager.Instance.Click();
            if(!CSUITrainingSuperSkillLearnPanel.isShow)
            {
                CSUITrainingSuperSkillLearnPanel.Show(m_NowShowingSkillInfo);
            }
            else
            {
                CSUITrainingSuperSkillLearnPanel.instance.DropPanel();
            }
        }
    } 



    #endregion

    #region 訊息回應function

    /// <summary>
    /// On 0, it updates local data: coins drop by the cost saved in BuySkill, and the skill and
    /// each of its level-up effects go to level 1. Then the inventory is refreshed and the skill
    /// redrawn, and the method returns before the final TutorialEnd. Known codes map to keys, so
    /// 1015 shows "BuySkill_1015"; other codes show the raw number. Every non-zero code ends the
    /// tutorial.
    /// </summary>
    private void BuySkillResponse(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        switch (error)
        {
            case 0:
                if(CSTutorialManager.Instance != null)
                {
                    CSTutorialManager.Instance.TutorialEndOther(TutorialType.TrainSkill);
                }
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.LearnSkill, 1, CSRoleInteractiveLoc.Null);
                ms_HaveDoSkillAction = true;
                // Depends on m_WaitBuySkillCost still holding the amount computed in BuySkill; it
                // is reset right after the jump-out number is shown.
                CSDataCenter.m_PKHallRoad.Coin_General -= m_WaitBuySkillCost;
                CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_WaitBuySkillCost);
                m_WaitBuySkillCost = 0;
                m_NowShowingSkillInfo.skilllv = 1;
                for (int i = 0; i < m_NowShowingSkillInfo.m_CanLevelUpSkillEffects.Count; i++)
                {
                    CSDatabase.SkillEffect temp = CSDatabase.instance.GetCanLevelUpAttribute(m_NowShowingSkillInfo.m_id, m_NowShowingSkillInfo.m_CanLevelUpSkillEffects[i]);
                    if (temp != null)
                    {
                        temp.Lv = 1;
                    }
                }
                CSCharManager.instance.m_CSCharControl[1].m_RoleInfoAddition.ResetAdditionalSkillLevelToOwnSkills();
                if (CSUIInventory.instance != null)
                    CSUIInventory.instance.RefreshSkillInfoAfterBuy();
                // Redraws the pane so it switches from the buy layout to the owned layout.
                SetSkillInfo(m_NowShowingSkillInfo.m_id);
                return;

            case 1002:
            case 1003:
            case 1015:
            case 1019:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuySkill_" +error), 3);
                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
                break;
        }

        CSTutorialManager.Instance.TutorialEnd();
    }
    #endregion

    public void SetSkillButtonActive(bool IsActive)
    {
        m_SkillButton.SetActive(IsActive);
    }
}
