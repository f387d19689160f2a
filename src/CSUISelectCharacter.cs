/*
 * Drives the character selection screen: it shows one role at a time from a row of switchers, with
 * its portrait, lock state, stats, skills, equipment and experience bar, and lets the player buy
 * or switch the active role. An index into the switchers maps to a role id by adding it to a fixed
 * base id, and most methods go from index to role info to a status of Enabled, Disabled, Locked or
 * Unknow. PickCharacter is the main entry point and moves through SetRoleTexture, SetExplainTag
 * and SwitchShowTag. Buying goes through a confirm dialog, a server request and OnBuyRoleRespond,
 * then into UnlockCharacter. The last tag chosen and the last role info shown are kept in fields
 * so that a tab switch can redraw the panel.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSUISelectCharacter : MonoBehaviour
{
    /// <summary>
    /// A role id is this base plus the switcher index, so index 0 is "1100001" and index 2 is
    /// "1100003". Start takes the reverse path from the last used role id.
    /// </summary>
    private const int kRoleBaseId = 1100001;

    public Transform m_contents;

    public CSTexture m_RoleTexture;
    public CSTexture m_FaceTexture;

    /// <summary>
    /// Portrait offsets, one entry per switcher index. Each is added to the portrait's starting
    /// position, so this array needs at least as many entries as m_Switchers.
    /// </summary>
    public Vector3[] m_RoleTextureOffsetPos;

    public UILabel m_name;
    public UILabel m_level;
    public UILabel m_unlockPrestige;
    public UILabel m_unlockPrice;
    public UISprite m_cashIcon;
    public UIButton m_unlockButton;
    public Transform m_AttributesPanel;
    /// <summary>
    /// Eight stat rows are addressed by slot. Slots 0 to 4 hold Jab, Hook, Uppercut, Vigor and
    /// Spirit, and slots 5 to 7 hold the three defense values.
    /// </summary>
    public CSUIAttributeValueItem[] m_AbilityValueItems;
    /// <summary>
    /// Equipment slots, paired by index with m_UICharacterEquipScript. Both arrays are filled
    /// together in SetEquipData.
    /// </summary>
    public CSItemObject[] m_Equips;
    public CSUICharacterEquipScript[] m_UICharacterEquipScript;
    public CSUICharacterSkillScript[] m_UICharacterSkillScripts;
    /// <summary>
    /// Index of the switcher now shown. Callbacks such as ChangeCharacter's read it when they fire,
    /// so it must already hold the target index at that point.
    /// </summary>
    int m_currentIndex;
    public UILabel m_CharacterName;		//角色名稱Text
    public GameObject m_CharacterLevelPanel;	    //角色等級面版
    public UILabel m_CharacterLevel;		        //角色等級Text
    public Transform m_CharacterLevelText;		    //角色等級Text(數字)
    public UIPanel m_CharacterExpPanel;	            //角色經驗條(數值)
    public GameObject m_CharacterExpBG;		        //角色經驗條(底圖)
    public UILabel m_CharacterExpValue;		        //角色經驗條(數字)
    public GameObject m_ExplainBorder;	            //說明欄(外框)

    public CSUISelectCharacterSwitcherScript[] m_Switchers;
    public Transform m_SelectIndicator;

    /// <summary>
    /// Tab labels, indexed by TagType's numeric value. SwitchShowTag uses that value to pick the
    /// label to highlight.
    /// </summary>
    public UILabel[] m_TagLabels;

    public enum RoleStatus
    {
        Unknow = 0,
        Enabled = 1,
        Disabled = 2,
        Locked = 3
    }

    public enum TagType
    {
        GrowAttribute = 0,
        Attribute = 1,
        Equipment = 2
    }

    /// <summary>
    /// The tab that is open. SetExplainTag and SwitchShowTag both use it to choose which data to
    /// draw.
    /// </summary>
    private TagType m_CurrentTagType = TagType.GrowAttribute;
    /// <summary>
    /// Role info from the most recent SetExplainTag call. SwitchShowTag and the audio download
    /// handlers read it, and it is stored even when the lookup returned null.
    /// </summary>
    private CSDatabase.RoleInfo m_NowRoleInfo;

    public CSUISelectCharacterIntroduction m_SelectCharacterIntroduction;	//首次選替說明資訊用

    public GameObject m_AudioButton;

    private Holoville.HOTween.Tweener m_tweener;

    /// <summary>
    /// Holds a CSRoleInteractiveAction value. OnDestroy reports it, a purchase sets it to BuyRole,
    /// and ChangeCharacter changes it only while it still equals MainInterface.
    /// </summary>
    public int m_LastAction;

    /// <summary>
    /// Portrait position captured in Start before any offset is applied, so each SetRoleTexture
    /// offsets from the same base and never piles offsets up.
    /// </summary>
    private Vector3 m_RoleTextureInitPos;

    /// <summary>
    /// Overlay that blocks input while ResetDownloadData reinitialises the asset loader.
    /// </summary>
    [SerializeField]
    private GameObject m_NotClick;

    /// <summary>
    /// Price of the role in the last unlock confirmation. OnBuyRoleRespond reports it as the
    /// purchase amount.
    /// </summary>
    int m_BuyRolePrice;

    /// <summary>
    /// Full width of the experience bar's clip region. Awake overwrites the default with the
    /// panel's real width, and the bar shows progress by scaling this width.
    /// </summary>
    private float m_OriginalExpClippingX = 450f;

    public static CSUISelectCharacter instance { get; private set; }

    /// <summary>
    /// Publishes this instance as the static singleton and records the experience bar's full clip
    /// width before anything narrows it.
    /// </summary>
    void Awake()
    {
        instance = this;
        m_OriginalExpClippingX = m_CharacterExpPanel.baseClipRegion.z;
    }

    /// <summary>
    /// Reports the last interaction when the screen is torn down in play, and skips that report
    /// while the application is quitting. The singleton is cleared only if it still points to this
    /// object.
    /// </summary>
    void OnDestroy()
    {
        if (!CSGameApplication.isQuitting)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.ChangeRole, m_LastAction, CSRoleInteractiveLoc.Null);
        }

        if (instance == this)
        {
            instance = null;
        }
    }
    /// <summary>
    /// Listens for buy role replies only while enabled and hides the character manager's object
    /// while this screen is up. OnDisable undoes both steps in mirror order.
    /// </summary>
    void OnEnable()
    {
        BuyRoleS2C.onRespond += OnBuyRoleRespond;

        if (CSCharManager.instance != null)
        {
            CSCharManager.instance.gameObject.SetActive(false);
        }
    }
    void OnDisable()
    {
        BuyRoleS2C.onRespond -= OnBuyRoleRespond;

        if (CSCharManager.instance != null)
        {
            CSCharManager.instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Caches the portrait base position first, because SetRoleTexture depends on it. It then tints
    /// each switcher icon and opens the last used role. If the hall data holds a role id of
    /// "1100004", the start index is 3. PickCharacter is given the index that is already current,
    /// so its switching branch does not run. For that reason the texture and the explain panel are
    /// drawn here explicitly first.
    /// </summary>
    void Start()
    {
        m_RoleTextureInitPos = m_RoleTexture.transform.localPosition;

        for (int i = 0; i < m_Switchers.Length; i++)
        {
            SetCharacterIconColor(i);
        }

        m_currentIndex = 0;
        if (CSDataCenter.m_PKHallRoad != null && !string.IsNullOrEmpty(CSDataCenter.m_PKHallRoad.Last_Use))
        {
            // int.Parse throws if Last_Use is not numeric.
            int roleId = int.Parse(CSDataCenter.m_PKHallRoad.Last_Use);
            m_currentIndex = roleId - kRoleBaseId;
        }
        SetExplainTag(m_currentIndex);
        SetRoleTexture(m_currentIndex);
        PickCharacter(m_currentIndex);
        m_NotClick.SetActive(false);
    }

    /// <summary>
    /// Loads the portrait for a role index. When the role data has no select-screen size, the code
    /// falls back to the normal body texture plus a separate face texture with its own size and
    /// offset. Otherwise only the select texture is loaded. Both textures are cleared first so that
    /// a face from the previous role does not stay on screen. The status tint is applied last.
    /// </summary>
    void SetRoleTexture(int index)
    {
        m_RoleTexture.Clear();
        m_FaceTexture.Clear();
        CSDatabase.RoleInfo roleInfo = GetRoleInfo(index);
        
        m_RoleTexture.transform.localPosition = m_RoleTextureInitPos + m_RoleTextureOffsetPos[index];

        var roleData = CSRoleSettingData.GetRoleDataByID(roleInfo.m_id);
        if (roleData != null)
        {
            string TexPath = "Role_Select";
            Vector2 tSize = roleData.m_RoleSelectSize;
            if (tSize == Vector2.zero)
            {
                TexPath = "Role_Normal";
                tSize = roleData.m_RoleSize;
                m_FaceTexture.m_Texture.width = (int)roleData.m_FaceSize.x;
                m_FaceTexture.m_Texture.height = (int)roleData.m_FaceSize.y;
                m_FaceTexture.transform.localPosition = new Vector3(roleData.m_FaceOffset.x, roleData.m_FaceOffset.y , 0);

                m_FaceTexture.SetTexture(roleData.m_FaceDefault, "Texture/Character/Face");
            }
          
            m_RoleTexture.SetTexture(TexPath, "Texture/Character/" + roleInfo.m_id);

            m_RoleTexture.m_Texture.width = (int)tSize.x;
            m_RoleTexture.m_Texture.height = (int)tSize.y;
        }

        UpdateRoleState(index);
    }

    /// <summary>
    /// Tints the portrait by status. A Disabled role becomes a black silhouette, a Locked role gets
    /// an almost black colour of (1,1,1), and an Enabled or Unknow role shows in full colour.
    /// </summary>
    void UpdateRoleState(int index)
    {
        RoleStatus status = GetRoleStatus(index);

        switch (status)
        {
            case RoleStatus.Disabled:
                m_RoleTexture.m_Texture.color = Color.black;
                m_FaceTexture.m_Texture.color = Color.black;
                break;
            case RoleStatus.Locked:
                m_RoleTexture.m_Texture.color = new Color32(1,1,1,255);
                m_FaceTexture.m_Texture.color = new Color32(1, 1, 1, 255);
                break;
            default:
                m_RoleTexture.m_Texture.color = Color.white;
                m_FaceTexture.m_Texture.color = Color.white;
                break;
        }
    }

    /// <summary>
    /// Handles the server's buy reply and always hides the waiting overlay first. Code 0 unlocks
    /// the role at m_currentIndex, so that index must not change between the request and the reply.
    /// The listed codes show a localized message keyed by code, so 1008 reads "BuyRole_1008". Any
    /// other code shows the raw number in a fallback text.
    /// </summary>
    void OnBuyRoleRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        switch (error)
        {
            case 0:
                UnlockCharacter(m_currentIndex);
                m_LastAction = (int)CSRoleInteractiveAction.BuyRole;

                //访问数据到Data调用购入角色
                if (CSTalkingData.s_instance != null)
                {
                    // The purchase is reported under "BuyRole_" plus the switcher index, such as
                    // "BuyRole_2", with the price stored in CheckAndShowUnlockConfirm.
                    CSTalkingData.s_instance.OnPurchase("BuyRole_" + m_currentIndex.ToString(), m_BuyRolePrice, 1);
                }
                break;
            case 1002:
            case 1003:
            case 1008:
            case 1012:
            case 1015:
            case 1016:
            case 1019:
            case 1021:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyRole_" + error.ToString()), 3.0f);
                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3.0f);
                break;
        }
    }

    public string GetRoleId(int index)
    {
        return (kRoleBaseId + index).ToString();
    }

    CSDatabase.RoleInfo GetRoleInfo(int index)
    {
        string roleId = GetRoleId(index);
        return CSDatabase.instance.GetRoleInfoById(roleId);
    }

    public RoleStatus GetRoleStatus(int index)
    {
        CSDatabase.RoleInfo roleInfo = GetRoleInfo(index);
        return GetRoleStatus(roleInfo);
    }

    /// <summary>
    /// Works out the status in order. A free role or an owned role is Enabled. Otherwise, if the
    /// hall level reaches the unlock level, the role is Disabled, which means it can be bought.
    /// Below that level it is Locked. For example, a role with price 500 and unlock level 3 is
    /// Disabled at hall level 5 and Locked at hall level 2. The result is Unknow when the role info
    /// or the hall data is missing.
    /// </summary>
    RoleStatus GetRoleStatus(CSDatabase.RoleInfo roleInfo)
    {
        if ((roleInfo != null) && CSDataCenter.m_PKHallRoad != null)
        {
            if (roleInfo.m_price == 0 || CSDataCenter.m_PKHallRoad.m_ownRoles.ContainsKey(roleInfo.m_id))
            {
                return RoleStatus.Enabled;
            }
            if(CSDataCenter.m_PKHallRoad.LV >= roleInfo.m_unlockLevel)
            {
                return RoleStatus.Disabled;
            }
            return RoleStatus.Locked;
        }
        return RoleStatus.Unknow;
    }

    void SetCharacterIconColor(int index)
    {
        m_Switchers[index].SetCharacterIconColor(index);
    }

    /// <summary>
    /// Rebuilds the info panel for a role index. It hides the name, level, unlock and audio
    /// widgets, fills the open tab and the skill slots, and then shows the widgets that fit the
    /// role's status. A null role leaves everything hidden, but m_NowRoleInfo is still set to null.
    /// </summary>
    void SetExplainTag(int index)
    {
        m_name.gameObject.SetActive(false);
        m_level.gameObject.SetActive(false);
        m_unlockPrestige.gameObject.SetActive(false);
        m_unlockPrice.gameObject.SetActive(false);
        m_cashIcon.gameObject.SetActive(false);
        m_unlockButton.gameObject.SetActive(false);
        m_AudioButton.SetActive(false);

        CSDatabase.RoleInfo roleInfo = m_NowRoleInfo = GetRoleInfo(index);

        if (roleInfo == null)
        {
            return;
        }

        if (m_CurrentTagType == TagType.GrowAttribute)
        {
            SetRoleGrowAttributeData(roleInfo);
        }
        else if (m_CurrentTagType == TagType.Attribute)
        {
            SetRoleAttributeData(roleInfo);
        }
        else if (m_CurrentTagType == TagType.Equipment)
        {
            SetEquipData(roleInfo);
        }
        SetSkillData(roleInfo);

        switch (GetRoleStatus(roleInfo))
        {
            // A buyable role hides the experience bar and shows the unlock button with the price
            // in the highlight colour.
            case RoleStatus.Disabled:
                m_CharacterExpPanel.gameObject.SetActive(false);
                m_CharacterExpBG.SetActive(false);
                m_CharacterExpValue.text = string.Empty;
                m_ExplainBorder.SetActive(true);
                m_unlockButton.gameObject.SetActive(true);
                m_cashIcon.gameObject.SetActive(true);
                m_unlockPrice.gameObject.SetActive(true);
                m_name.gameObject.SetActive(false);
                m_level.gameObject.SetActive(false);
                m_name.text = roleInfo.m_name;
                m_CharacterName.text = roleInfo.m_name;
                m_CharacterLevelPanel.SetActive(false);
                string unlock = Localization.Get("Unlock");
                m_unlockPrice.text = string.Format(CSMessage.s_Color + "{0} [FFFFFF]{1}", roleInfo.m_price, unlock);
                break;
            // A locked role shows the hall level requirement instead of a price, and it has no
            // unlock button.
            case RoleStatus.Locked:
                m_CharacterExpPanel.gameObject.SetActive(false);
                m_CharacterExpBG.SetActive(false);
                m_CharacterExpValue.text = string.Empty;
                m_ExplainBorder.SetActive(true);
                m_name.gameObject.SetActive(false);
                m_level.gameObject.SetActive(false);
                m_name.text = roleInfo.m_name;
                m_CharacterName.text = roleInfo.m_name;
                m_CharacterLevelPanel.SetActive(false);
                m_unlockPrestige.gameObject.SetActive(true);
                string lv = Localization.Get("Gym Lv Req:");
                string unlock2 = Localization.Get("Unlock");
                m_unlockPrestige.text = string.Format("[FFFFFF]{0}" + CSMessage.s_Color + "{1} [FFFFFF]{2}", lv, roleInfo.m_unlockLevel, unlock2);
                break;
            // An owned or free role shows its experience bar. A role with no server record is
            // drawn as level 1 with 0 experience against the level 1 requirement.
            default:
                m_CharacterExpPanel.gameObject.SetActive(true);
                m_CharacterExpBG.SetActive(true);
                PacketRoleInfo packet = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
                int roleMax = 0;
                float rate = 0;
                if (packet != null)
                {
                    roleMax = CSDatabase.instance.GetRoleExp(packet.LV);
                    rate = (float)((float)packet.Exp / (float)roleMax);
                    m_CharacterExpValue.text = packet.Exp.ToString() + "/" + roleMax.ToString();
                }
                else
                {
                    roleMax = CSDatabase.instance.GetRoleExp(1);
                    rate = 0;
                    m_CharacterExpValue.text = "0/" + roleMax.ToString();
                }

                // Clamps a zero rate so the clip width stays above zero. With a full width of 450
                // and experience 30/60, the rate is 0.5 and the width is 225. At zero experience
                // the width is 0.045.
                if (rate <= 0)
                    rate = 0.0001f;
                m_CharacterExpPanel.baseClipRegion = new Vector4(m_CharacterExpPanel.baseClipRegion.x, m_CharacterExpPanel.baseClipRegion.y, m_OriginalExpClippingX * rate, m_CharacterExpPanel.baseClipRegion.w);
                m_ExplainBorder.SetActive(false);
                m_name.gameObject.SetActive(false);
                m_level.gameObject.SetActive(false);
                m_name.text = roleInfo.m_name;
                m_CharacterName.text = roleInfo.m_name;
                m_CharacterLevelPanel.SetActive(true);
                packet = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
                if (packet != null)
                {
                    m_CharacterLevel.text = packet.LV.ToString();
                }
                else
                {
                    m_CharacterLevel.text = "1";
                }
                // Places the level number to the left of the level label, using the label's
                // printed width plus a 5 unit gap. With the label at x 100 and a width of 30, the
                // number goes to x 65.
                m_CharacterLevelText.transform.localPosition = new Vector3((m_CharacterLevel.transform.localPosition.x - m_CharacterLevel.printedSize.x - 5), m_CharacterLevelText.transform.localPosition.y, 0.0f);

                // The download audio button appears only for an owned role whose voice data is not
                // yet stored.
                if (CSRoleAudio.s_instance.HasRoleAudioData(roleInfo.m_id.ToString()))
                {
                    m_AudioButton.SetActive(false);
                }
                else
                {
                    m_AudioButton.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Fills one stat row with an icon for Value and a localized label followed by "x" and
    /// GrowValue. When IsFloat is false the value is cut to an int, so 12.7 shows as "x12".
    /// </summary>
    void SetAbilityValue(int Index, CSDatabase.PropertyCode PropertyCode, float Value, string TextKey, float GrowValue, bool IsFloat)
    {
        CSUIAttributeValueItem ValueItem = m_AbilityValueItems[Index];
        ValueItem.ShowIcon(PropertyCode, Value);
        if (IsFloat)
        {
            ValueItem.m_PropertyValue.text = Localization.Get(TextKey) + "[00FF00]x" + GrowValue.ToString();
        }
        else 
        {
            ValueItem.m_PropertyValue.text = Localization.Get(TextKey) + "[00FF00]x" + ((int)GrowValue).ToString();
        }
        ValueItem.m_PropertyValue.color = Color.white;
    }

    /// <summary>
    /// Fills a defense row with a range style icon. GrowValue set to float.MaxValue marks that
    /// TextKey is already final text, such as the filled in warning, and is shown without
    /// localisation or a number.
    /// </summary>
    void SetAbilityValueAdd(int Index, CSDatabase.PropertyCode PropertyCode, float Value, string TextKey, float GrowValue, Color TextColor)
    {
        CSUIAttributeValueItem ValueItem = m_AbilityValueItems[Index];
        ValueItem.ShowIconRange(PropertyCode, Value);
        if (GrowValue != float.MaxValue)
            ValueItem.m_PropertyValue.text = Localization.Get(TextKey) + "[00FF00]x" + GrowValue.ToString();
        else
            ValueItem.m_PropertyValue.text = TextKey;
        ValueItem.m_PropertyValue.color = TextColor;
    }

    /// <summary>
    /// Shows base stats with growth multipliers for the attack and spirit rows. For the defense
    /// rows it adds up the role's actual properties and equipment to find a weak defense. Jab, Hook
    /// and Uppercut are checked in that order against the global weak threshold, and only the first
    /// one below it is reported. That stat goes in slot 7 in red, with the "##" in the warning text
    /// replaced by its name. The other two go in slots 5 and 6 with an icon value one above the
    /// threshold.
    /// </summary>
    void SetRoleGrowAttributeData(CSDatabase.RoleInfo roleInfo)
    {
        SetAbilityValue(0, CSDatabase.PropertyCode.Jab, roleInfo.m_baseJab, "JabAttackPower", roleInfo.m_grownJab, true);
        SetAbilityValue(1, CSDatabase.PropertyCode.Hook, roleInfo.m_baseHook, "HookAttackPower", roleInfo.m_grownHook, true);
        SetAbilityValue(2, CSDatabase.PropertyCode.Upper, roleInfo.m_baseUppercut, "UpperCutAttackPower", roleInfo.m_grownUppercut, true);
        SetAbilityValue(3, CSDatabase.PropertyCode.Vigor, roleInfo.m_baseVigor, "VigorPower", roleInfo.m_grownVigor, true);
        SetAbilityValue(4, CSDatabase.PropertyCode.Spirit, roleInfo.m_baseSpirit, "SpiritPower", roleInfo.m_grownSpirit, true);

        m_AbilityValueItems[5].gameObject.SetActive(true);
        string AwareOf = Localization.Get("AwareOf");
        PacketRoleInfo packet = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
        CSPropertyValue InfoValue = null;
        CSPropertyValue EquipmentValue = null;
        // A role with a server record uses its stored properties and equipment. For the role in
        // use, the live equipment replaces the stored set.
        if (packet != null)
        {
            InfoValue = CSDataCenter.GetRolePropertyValue(packet);
            EquipmentValue = CSDataCenter.GetRoleEquipPropertyValue(packet);
            if (roleInfo.m_id.Equals(CSDataCenter.s_instance.GetNowRole()))
            {
                //是角色
                EquipmentValue = CSDataCenter.GetRoleEquipPropertyValue();
            }
        }
        else
        {
            // A role with no server record is scored with its default equipment, each piece taken
            // at level 0.
            CSPropertyValue PropertyValue = new CSPropertyValue();
            InfoValue = CSDataCenter.GetRolePropertyValue(roleInfo.m_id, PropertyValue);
            EquipmentValue = new CSPropertyValue();
            for (int i = 0; i < roleInfo.m_defaultEquip.Length; i++)
            {
                CSDatabase.InventoryInfo tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById(roleInfo.m_defaultEquip[i]);
                EquipmentValue.Add(CSDataCenter.CalculateEquipmentPropertyValue(tempInventoryInfo, 0));
            }
        }
        InfoValue.Add(EquipmentValue);
        //新增對影響防禦值，給玩家看見的功能
        if (InfoValue.Defense_Jab < CSGlobalScript.s_NormalAndWeakAttributeValue)
        {
            AwareOf = AwareOf.Replace("##", Localization.Get("Strengthen_Jab"));
            SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Jab, roleInfo.m_baseDefenseJab, AwareOf, float.MaxValue, Color.red);
            SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Hook, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendHookPower", roleInfo.m_grownDefendHook, Color.white);
            SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Upper, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendUpperCutPower", roleInfo.m_grownDefendUppercut, Color.white);
        }
        else if (InfoValue.Defense_Hook < CSGlobalScript.s_NormalAndWeakAttributeValue)
        {
            AwareOf = AwareOf.Replace("##", Localization.Get("Strengthen_Hook"));
            SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Hook, roleInfo.m_baseDefenseHook, AwareOf, float.MaxValue, Color.red);
            SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendJabPower", roleInfo.m_grownDefendJab, Color.white);
            SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Upper, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendUpperCutPower", roleInfo.m_grownDefendUppercut, Color.white);
        }
        else if (InfoValue.Defense_Upper < CSGlobalScript.s_NormalAndWeakAttributeValue)
        {
            AwareOf = AwareOf.Replace("##", Localization.Get("Strengthen_UpperCut"));
            SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Upper, roleInfo.m_baseDefenseUpper, AwareOf, float.MaxValue, Color.red);
            SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendJabPower", roleInfo.m_grownDefendJab, Color.white);
            SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Hook, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendHookPower", roleInfo.m_grownDefendHook, Color.white);
        }
        else
        {
            SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendJabPower", roleInfo.m_grownDefendJab, Color.white);
            SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Hook, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendHookPower", roleInfo.m_grownDefendHook, Color.white);
            SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Upper, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendUpperCutPower", roleInfo.m_grownDefendUppercut, Color.white);
        }
    }

    /// <summary>
    /// Shows actual totals, meaning role properties plus equipment, gathered the same way as in
    /// SetRoleGrowAttributeData. Each row passes the total both as the icon value and as the
    /// number, and non-defense rows truncate it to an int.
    /// </summary>
    void SetRoleAttributeData(CSDatabase.RoleInfo roleInfo)
    {
        PacketRoleInfo packet = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
        CSPropertyValue InfoValue = null;
        CSPropertyValue EquipmentValue = null;
        if (packet != null)
        {
            InfoValue = CSDataCenter.GetRolePropertyValue(packet);
            EquipmentValue = CSDataCenter.GetRoleEquipPropertyValue(packet);
            if (roleInfo.m_id.Equals(CSDataCenter.s_instance.GetNowRole()))
            {
                //是角色
                EquipmentValue = CSDataCenter.GetRoleEquipPropertyValue();
            }
        }
        else
        {
            CSPropertyValue PropertyValue = new CSPropertyValue();
            InfoValue = CSDataCenter.GetRolePropertyValue(roleInfo.m_id, PropertyValue);
            EquipmentValue = new CSPropertyValue();
            for (int i = 0; i < roleInfo.m_defaultEquip.Length; i++)
            {
                CSDatabase.InventoryInfo tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById(roleInfo.m_defaultEquip[i]);
                EquipmentValue.Add(CSDataCenter.CalculateEquipmentPropertyValue(tempInventoryInfo, 0));
            }
        }
        InfoValue.Add(EquipmentValue);

        SetAbilityValue(0, CSDatabase.PropertyCode.Jab, InfoValue.Jab, "JabAttackPower", InfoValue.Jab, false);
        SetAbilityValue(1, CSDatabase.PropertyCode.Hook, InfoValue.Hook, "HookAttackPower", InfoValue.Hook, false);
        SetAbilityValue(2, CSDatabase.PropertyCode.Upper, InfoValue.Upper, "UpperCutAttackPower", InfoValue.Upper, false);

        SetAbilityValue(3, CSDatabase.PropertyCode.Vigor, InfoValue.Vigor, "VigorPower", InfoValue.Vigor, false);
        SetAbilityValue(4, CSDatabase.PropertyCode.Spirit, InfoValue.Spirit, "SpiritPower", InfoValue.Spirit, false);

        SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, InfoValue.Defense_Jab, "DefendJabPower", InfoValue.Defense_Jab, Color.white);
        SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Hook, InfoValue.Defense_Hook, "DefendHookPower", InfoValue.Defense_Hook, Color.white);
        SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Upper, InfoValue.Defense_Upper, "DefendUpperCutPower", InfoValue.Defense_Upper, Color.white);
    }

    /// <summary>
    /// Fills the two skill slots. A role that is not owned shows its two free skills with the
    /// second slot unlocked. An owned role shows the skills equipped on the shared PK role info,
    /// whichever role the player is browsing, and a missing entry is shown as an empty string. The
    /// second slot gets a lock icon when the VIP skill allowance is 1 or less.
    /// </summary>
    void SetSkillData(CSDatabase.RoleInfo roleInfo)
    {
        RoleStatus roleStatus = GetRoleStatus(roleInfo);

        if ((roleStatus == RoleStatus.Disabled) || (roleStatus == RoleStatus.Locked))
        {
            m_UICharacterSkillScripts[0].SkillId = roleInfo.m_GiveFreeSkill1;
            m_UICharacterSkillScripts[1].SkillId = roleInfo.m_GiveFreeSkill2;
            m_UICharacterSkillScripts[1].m_LockIcon.SetActive(false);
        }
        else
        {
            if (CSDataCenter.m_PKRoleInfo != null)
            {
                if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0]))
                {
                    m_UICharacterSkillScripts[0].SkillId = CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
                }
                else
                {
                    m_UICharacterSkillScripts[0].SkillId = string.Empty;
                }

                if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[1]))
                {
                    m_UICharacterSkillScripts[1].SkillId = CSDataCenter.m_PKRoleInfo.Nirvana_Use[1];
                }
                else
                {
                    m_UICharacterSkillScripts[1].SkillId = string.Empty;
                }
            }
            else
            {
                // Without PK role info only the first slot is cleared, and the second keeps
                // whatever it showed last.
                m_UICharacterSkillScripts[0].SkillId = string.Empty;
            }
        
            //VIP技能數量<=1時顯示上鎖圖示
            m_UICharacterSkillScripts[1].m_LockIcon.SetActive(CSDataCenter.s_instance.m_VIP.m_SkillAmount <= 1);
        }
    }

    /// <summary>
    /// Fills the equipment slots. A role that is not owned shows its default equipment in order,
    /// and any entry that cannot be found becomes a blank black slot with the default icon for that
    /// slot position. The slots left over after the defaults are blanked the same way. An owned
    /// role reads the equipped item ids from the PK role info for each order from Hair to
    /// Accessory, placing them from slot 0. An item with level 0 or below is drawn as level 1 with
    /// White quality.
    /// </summary>
    void SetEquipData(CSDatabase.RoleInfo roleInfo)
    {
        CSItemObject tempCSItemObject = null;
        RoleStatus roleStatus = GetRoleStatus(roleInfo);

        if ((roleStatus == RoleStatus.Disabled) || (roleStatus == RoleStatus.Locked))
        {
            int index = 0;
            for (int i = 0; i < roleInfo.m_defaultEquip.Length; i++)
            {
                tempCSItemObject = m_Equips[index];
                CSDatabase.InventoryInfo tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById(roleInfo.m_defaultEquip[i]);

                if (tempInventoryInfo == null || index >= m_Equips.Length)
                {
                    m_UICharacterEquipScript[index].InventoryId = string.Empty;
                    tempCSItemObject.gameObject.SetActive(true);
                    tempCSItemObject.SetEquitData(string.Empty, 1, (int)CSDatabase.QualityCode.White, true);
                    CSCommonFunctionScript.SetSpriteIconAuto(tempCSItemObject.m_Pic, CSDatabase.instance.GetDefaultIconByEquipOrder((CSDatabase.EquipOrder)index));
                    tempCSItemObject.m_Pic.color = Color.black;
                    index++;
                    continue;
                }

                m_UICharacterEquipScript[index].InventoryId = tempInventoryInfo.m_id;
                tempCSItemObject.gameObject.SetActive(true);

                if (tempInventoryInfo.m_lv <= 0)
                {
                    tempCSItemObject.SetEquitData(tempInventoryInfo.m_id, 1, (int)CSDatabase.QualityCode.White, true);
                    tempCSItemObject.m_Pic.color = Color.white;
                }
                else
                {
                    tempCSItemObject.SetEquitData(tempInventoryInfo.m_id, tempInventoryInfo.m_lv, tempInventoryInfo.Quality, true);
                    tempCSItemObject.m_Pic.color = Color.white;
                }
                tempCSItemObject.SetPlugBuff(0);
                index++;
            }

            // Blanks the slots after the last default item, so a role with 3 defaults and 6 slots
            // gets slots 3 to 5 blanked.
            for (int i = index; i < m_Equips.Length; i++)
            {
                tempCSItemObject = m_Equips[i];
                tempCSItemObject.SetEquitData(string.Empty, 1, (int)CSDatabase.QualityCode.White, true);
                CSCommonFunctionScript.SetSpriteIconAuto(tempCSItemObject.m_Pic, CSDatabase.instance.GetDefaultIconByEquipOrder((CSDatabase.EquipOrder)i));
                tempCSItemObject.m_Pic.color = Color.black;
            }
        }
        else
        {

            int index = 0;
            for (int i = (int)(CSDatabase.EquipOrder.Hair); i <= (int)(CSDatabase.EquipOrder.Accessory); i++)
            {
                tempCSItemObject = m_Equips[index];
                CSDatabase.InventoryInfo tempInventoryInfo = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[i]);

                if (tempInventoryInfo != null)
                {
                    m_UICharacterEquipScript[index].InventoryId = CSDataCenter.m_PKRoleInfo.EquipIn[i];
                    tempCSItemObject.gameObject.SetActive(true);

                    if (tempInventoryInfo.m_lv <= 0)
                    {
                        tempCSItemObject.SetEquitData(CSDataCenter.m_PKRoleInfo.EquipIn[i], 1, (int)CSDatabase.QualityCode.White, true);
                        tempCSItemObject.m_Pic.color = Color.white;
                    }
                    else
                    {
                        tempCSItemObject.SetEquitData(tempInventoryInfo.m_id, tempInventoryInfo.m_lv, tempInventoryInfo.Quality, true);
                        tempCSItemObject.m_Pic.color = Color.white;
                    }
                }
                else
                {
                    m_UICharacterEquipScript[index].InventoryId = string.Empty;
                    tempCSItemObject.SetEquitData(string.Empty, 1, (int)CSDatabase.QualityCode.White, true);
                    CSCommonFunctionScript.SetSpriteIconAuto(tempCSItemObject.m_Pic, CSDatabase.instance.GetDefaultIconByEquipOrder((CSDatabase.EquipOrder)index));
                    tempCSItemObject.m_Pic.color = Color.black;
                }

                // The fragment marker is always hidden for equipped items on this screen.
                m_UICharacterEquipScript[index].m_FragmentIndicator.SetActive(false);
                index++;
            }
        }
    }

    /// <summary>
    /// Applies a finished role change. It stores the server result, stamps the PK role info with
    /// the last used id, and rebuilds the player body from that data, so the body is created only
    /// after the data is set. After that it refreshes the skills and the open tab.
    /// </summary>
    void SetSelectedCharacter(int index, CSRespondData.Role role)
    {
        CSDataCenter.s_instance.SetDataWithChangeRoleResult(role, true);
        if (CSDataCenter.m_PKRoleInfo != null)
        {
            CSDataCenter.m_PKRoleInfo.RoleID = CSDataCenter.m_PKHallRoad.Last_Use;
        }
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, null);
        CSDatabase.RoleInfo roleInfo = GetRoleInfo(index);
        SetSkillData(roleInfo);
        CSCharManager.instance.SetLogistics_Player();
        SwitchShowTag(m_CurrentTagType);
    }

    /// <summary>
    /// Completes a purchase. It records the new role, re-tints the portrait and plays a burst
    /// effect from a copy of the portrait that fades to zero alpha while growing to twice its size
    /// over 0.6 seconds, then destroys itself. It also refreshes the icon and the panel, switches
    /// to the role and plays a purchase voice line.
    /// </summary>
    void UnlockCharacter(int index)
    {
        CSDataCenter.s_instance.SetDataWithBuyRoleResult(GetRoleInfo(index));
        UpdateRoleState(index);

        GameObject go = (GameObject)Instantiate(m_RoleTexture.m_Texture.gameObject);
        go.transform.parent = m_RoleTexture.m_Texture.transform.parent;

        go.transform.localScale = m_RoleTexture.m_Texture.transform.localScale;
        go.transform.localPosition = m_RoleTexture.m_Texture.transform.localPosition;
        UITexture textureTemp = go.GetComponent<UITexture>();
        textureTemp.color = Color.white;

        Holoville.HOTween.HOTween.To(textureTemp, 0.6f, new Holoville.HOTween.TweenParms()
            .Prop("alpha", 0)
            .Ease(Holoville.HOTween.EaseType.Linear)
            .AutoKill(true)
            );

        Holoville.HOTween.HOTween.To(go.transform, 0.6f, new Holoville.HOTween.TweenParms()
            .Prop("localScale", go.transform.localScale * 2)
            .Ease(Holoville.HOTween.EaseType.EaseInBack)
            .OnComplete(() =>
            {
                Destroy(go);
            })
            .AutoKill(true)
            );

        SetCharacterIconColor(index);
        SetExplainTag(index);
        ChangeCharacter(index);

        // 播放角色購賣語音
        int audioID = UnityEngine.Random.Range(0, 100) % 2 + 1;
        CSRoleAudio.s_instance.PlayAudio(audioID.ToString(), "Sound/Role/" + GetRoleId(index));
    }

    /// <summary>
    /// Opens the buy dialog for the role at m_currentIndex. It first records the price for
    /// reporting. If virtual coins are short of the price it opens the purchase offer instead of
    /// the dialog. Confirming shows the waiting overlay and sends the buy request, and the reply
    /// arrives in OnBuyRoleRespond.
    /// </summary>
    void CheckAndShowUnlockConfirm()
    {
        CSDatabase.RoleInfo roleInfo = GetRoleInfo(m_currentIndex);
        m_BuyRolePrice = roleInfo.m_price;

        if (roleInfo.m_price > CSDataCenter.m_PKHallRoad.Coin_Virtual)
        {
            CSUIsManager.s_Load_Ask_IAP(null);
            return;
        }

        string need = Localization.Get("Need");
        string coin = Localization.Get("Coin");
        string unlock = Localization.Get("Unlock");

        CSMessageChoose.s_instance.OnMessageDisplay(
            string.Format("[FFFFFF]{2}" + CSMessage.s_Color + " {0} [FFFFFF]{3}\n{4}[FFC800] {1} [-]?", roleInfo.m_price, roleInfo.m_name, need, coin, unlock),
            () =>
            {
                CSMessageWaitServer.s_instance.SetVisible(true);
                // Without a network connection a table with "res" set to 0 goes with the request.
                // When connected, null is passed.
                Hashtable temp = null;
                if (!CSNetworkManager.s_NowNetwork.m_Connection)
                {
                    temp = new Hashtable();
                    temp.Add("res", 0);
                }

                BuyRoleC2S.Send(GetRoleId(m_currentIndex), temp);
            }
        );
    }

    /// <summary>
    /// Asks the data center to make this role active. The callback redraws the role at
    /// m_currentIndex at the time it fires. It sets the last action to ChangeRole only while it is
    /// still MainInterface, so an earlier BuyRole is kept.
    /// </summary>
    void ChangeCharacter(int index)
    {
        CSDataCenter.s_instance.ChangeRole(GetRoleId(index), (CSRespondData.Role role) =>
        {
            SetSelectedCharacter(m_currentIndex, role);
            if (m_LastAction == (int)CSRoleInteractiveAction.MainInterface)
                m_LastAction = (int)CSRoleInteractiveAction.ChangeRole;
        });
    }

    /// <summary>
    /// Selects a switcher. The previous name goes back to white, the new one turns cyan, and the
    /// selection marker moves under it. Tapping the current role again while it is buyable opens
    /// the unlock dialog. Picking a different role redraws the portrait and panel, and it makes the
    /// role active only if it is owned and not already the last used one. The role introduction and
    /// the open tab are refreshed in every case.
    /// </summary>
    public void PickCharacter(int index)
    {
        m_Switchers[m_currentIndex].m_ShowName.color = Color.white;
        m_Switchers[index].m_ShowName.color = new Color(0, 1, 1);
        m_SelectIndicator.parent = m_Switchers[index].transform;
        m_SelectIndicator.transform.localScale = Vector3.one;
        m_SelectIndicator.transform.localPosition = Vector3.zero;

        if (m_currentIndex == index && GetRoleStatus(index) == RoleStatus.Disabled)
        {
            print("pChar" + index.ToString());
            // Stores "110000" plus the index plus one under "WIN", so index 2 gives "1100003".
            PlayerPrefs.SetString("WIN", "110000" + (index + 1).ToString());
            CheckAndShowUnlockConfirm();
        }
        else if (m_currentIndex != index)
        {
            m_currentIndex = index;
            print("mChar" + m_currentIndex.ToString());
            SetRoleTexture(m_currentIndex);
            SetExplainTag(index);

            if (GetRoleStatus(index) == RoleStatus.Enabled)
            {
                if (CSDataCenter.m_PKHallRoad.Last_Use != GetRoleId(index))
                {
                    print("cChar" + index.ToString());
                    PlayerPrefs.SetString("WIN", "110000" + (index + 1).ToString());
                    ChangeCharacter(index);
                }
            }
        }

        //檢查是否需要顯示角色簡介
        m_SelectCharacterIntroduction.SetData(GetRoleInfo(m_currentIndex));

        SwitchShowTag(m_CurrentTagType);
    }

    /// <summary>
    /// Slides the attributes panel in from 1000 units to the right, back to its resting position
    /// over 0.5 seconds. The position read from m_contents is replaced at once and not used.
    /// </summary>
    public void BringPanel()
    {
        var tempPos = m_contents.localPosition;
        tempPos = m_AttributesPanel.localPosition;

        m_AttributesPanel.localPosition = new Vector3(tempPos.x + 1000, tempPos.y, tempPos.z);

        Holoville.HOTween.HOTween.To(m_AttributesPanel, 0.5f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", tempPos)
            .Ease(Holoville.HOTween.EaseType.Linear)
            .AutoKill(true)
            );
    }

    /// <summary>
    /// Moves the whole content 700 units down over 0.5 seconds, starting from where it is now.
    /// </summary>
    public void DropPanel()
    {
        var tempPos = m_contents.localPosition;

        Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", new Vector3(tempPos.x, tempPos.y - 700, tempPos.z))
            .Ease(Holoville.HOTween.EaseType.Linear)
            .AutoKill(true)
            );
    }

    /// <summary>
    /// Steps through the switchers by delta with wraparound. Any index below 0 goes to the last
    /// switcher and any index past the end goes to 0, so with 4 switchers, index 0 minus 1 gives 3
    /// and index 3 plus 2 gives 0. Each loop runs at most once because it assigns an index that is
    /// in range.
    /// </summary>
    public void SetSelectedCharacter(int deltaindex)
    {
        int index = m_currentIndex + deltaindex;
        while (index < 0)
        {
            index = m_Switchers.Length - 1;
        }
        while (index >= m_Switchers.Length)
        {
            index = 0;
        }

        PickCharacter(index);
    }

    /// <summary>
    /// Wraps the index in the same way but only previews that role's info panel. It leaves
    /// m_currentIndex, the portrait and the active role unchanged.
    /// </summary>
    public void TempSetSelectedCharacter(int deltaindex)
    {

        int index = m_currentIndex + deltaindex;
        while (index < 0)
        {
            index = m_Switchers.Length - 1;
        }
        while (index >= m_Switchers.Length)
        {
            index = 0;
        }

        if (GetRoleInfo(index) != null)
        {
            SetExplainTag(index);
        }
    }

    public void SwitchGrwoAttribute()
    {
        SwitchShowTag(TagType.GrowAttribute);
    }

    public void SwitchAttribute()
    {
        SwitchShowTag(TagType.Attribute);
    }

    public void SwitchEquipment()
    {
        SwitchShowTag(TagType.Equipment);
    }

    /// <summary>
    /// Changes tabs. It closes the role introduction, highlights the tab label whose position
    /// matches the enum value, shows either the stat rows or the equipment slots and hides the
    /// other group, and redraws using m_NowRoleInfo from the last SetExplainTag.
    /// </summary>
    public void SwitchShowTag(TagType type)
    {
        //發生更改隱藏掉簡介畫面
        m_SelectCharacterIntroduction.ClickClose();
        m_CurrentTagType = type;

        for (int i = 0; i < m_TagLabels.Length; i++)
        {
            if (i == (int)type)
            {
                m_TagLabels[i].color = new Color(0, 1, 1);
            }
            else
            {
                m_TagLabels[i].color = Color.white;
            }
        }

        switch (m_CurrentTagType)
        {
            case TagType.GrowAttribute:
                for (int i = 0; i < m_AbilityValueItems.Length; i++)
                {
                    m_AbilityValueItems[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < m_Equips.Length; i++)
                {
                    m_Equips[i].gameObject.SetActive(false);
                }
                SetRoleGrowAttributeData(m_NowRoleInfo);
                break;
            case TagType.Attribute:
                for (int i = 0; i < m_AbilityValueItems.Length; i++)
                {
                    m_AbilityValueItems[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < m_Equips.Length; i++)
                {
                    m_Equips[i].gameObject.SetActive(false);
                }
                SetRoleAttributeData(m_NowRoleInfo);
                break;
            case TagType.Equipment:
                for (int i = 0; i < m_Equips.Length; i++)
                {
                    m_Equips[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < m_AbilityValueItems.Length; i++)
                {
                    m_AbilityValueItems[i].gameObject.SetActive(false);
                }
                SetEquipData(m_NowRoleInfo);
                break;
        }
    }

    public void OnUnlockClick()
    {
        CheckAndShowUnlockConfirm();
    }

    /// <summary>
    /// Marks the browsed role's voice data as wanted before asking the player. The cancel and skip
    /// handlers clear that mark through ResetDownloadData.
    /// </summary>
    public void ClickDownloadRoleAudio()
    {
        CSRoleAudio.s_instance.SaveRoleAudioData(m_NowRoleInfo.m_id.ToString(), true);
        CSMessageAskLoading.s_instance.OnMessageAskDownload(Localization.Get("AskSoundLoadingText")
            , AskDownloadData_OK
            , AskDownloadData_Cancel
            , AskDownloadData_NoDownload);
    }

    /// <summary>
    /// Starts the download screen for the browsed role and hides the button, since the download is
    /// now under way.
    /// </summary>
    void AskDownloadData_OK()
    {
        CSInterfaceDownloadRileAudio.Show(m_NowRoleInfo.m_id.ToString());
        m_AudioButton.SetActive(false);
    }

    /// <summary>
    /// The player backed out, so the download settings are reset and the button is shown again for
    /// a later try.
    /// </summary>
    void AskDownloadData_Cancel()
    {
        ResetDownloadData();
        m_AudioButton.SetActive(true);

    }

    /// <summary>
    /// The player declined, so the settings are reset as for cancel but the button stays hidden.
    /// </summary>
    void AskDownloadData_NoDownload()
    {
        ResetDownloadData();
        m_AudioButton.SetActive(false);
    }

    // 中断下载 重置相关数据
    void ResetDownloadData()
    {
        // Input is blocked until AssetLoader finishes initialising, which reactivates clicks
        // through the callback. The role's audio mark is cleared and the download list is rebuilt
        // before the initialisation starts.
        m_NotClick.SetActive(true);
        AssetLoader.instance.ClearReady();
        AssetLoader.instance.ClearNotDownloadFilterData();
        CSRoleAudio.s_instance.SaveRoleAudioData(m_NowRoleInfo.m_id.ToString(), false);
        CSRoleAudio.s_instance.AddDownloadData();
        AssetLoader.instance.Initialize(() =>
        {
            m_NotClick.SetActive(false);
        });
    }
}
