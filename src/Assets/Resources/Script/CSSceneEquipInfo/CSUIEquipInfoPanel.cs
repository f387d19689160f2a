/*
 * Runs one equipment item's detail panel. It shows the item's name, icon, stars, fragment
 * progress, accessory slots and attribute totals, and offers making or star-up, quality-up,
 * accessory removal and several side panels. The static Show loads the panel prefab or reuses the
 * live one, then BringPanel fills it from an InventoryInfo and slides it in. User actions check
 * fragments, coins and slots locally, ask for confirmation, then send a request; when there is no
 * connection they pass a ready-made response table instead. The response handlers subscribed in
 * OnEnable change the shared m_inventoryInfo, deduct coins, play effects and call RefreshInfo.
 * m_OrigianlEquip holds a pre-action snapshot for the result messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class CSUIEquipInfoPanel : MonoBehaviour
{
    /// <summary>
    /// Filled with the fragment id by RefreshInfo; OnSourceClick resets its scroll view before
    /// sliding the source list in.
    /// </summary>
    [SerializeField]
    CSFragmentFromWhereManager m_FragmentFromWhereManager;
    /// <summary>
    /// Pixel width the experience bar reaches at 100% progress; Awake overwrites the 190 with the
    /// bar's authored width. UpgradeButtonEnable scales it, so 30 of 60 fragments with a width of
    /// 190 tweens the bar to 95.
    /// </summary>
    float m_FragmentBarLength = 190;
    /// <summary>
    /// Set in Awake and again by Show's load callback, and cleared in OnDestroy only while it still
    /// points at this object. Show treats null as "load the prefab first".
    /// </summary>
    public static CSUIEquipInfoPanel instance { get; private set; }
    [SerializeField]
    UIPanel m_panel;

    [SerializeField]
    Transform m_contents;

    [SerializeField]
    UILabel m_name;

    [SerializeField]
    UISprite m_icon;

    [SerializeField]
    UISprite m_iconBorder;

    [SerializeField]
    UISprite m_iconRare;

    [SerializeField]
    GameObject m_experienceRelate;

    [SerializeField]
    UISprite m_experienceBar;

    [SerializeField]
    UILabel m_experienceValue;

    [SerializeField]
    UILabel m_equipedLimits;

    /// <summary>
    /// Visibility comes from the fragment's maximum star count and the sprite comes from the
    /// current or initial star level; StarUpEffect animates one entry by index.
    /// </summary>
    [SerializeField]
    UISprite[] m_Stars;

    [SerializeField]
    public UILabel m_TotalValue;

    [SerializeField]
    UILabel m_TotalValueText;

    /// <summary>
    /// Indices 0 to 7 match the eight properties in the order RefreshInfo passes them to
    /// ShowAttributeValue.
    /// </summary>
    [SerializeField]
    CSUIAttributeValueItem[] m_UIAttributeValueItems;

    [SerializeField]
    UISprite m_NameFrame;

    [SerializeField]
    CSItemObject m_itemObject;

    /// <summary>
    /// At least six entries are expected: Awake records six original positions from this array and
    /// PlayQualityUpAnimation moves indices 0 to 5. RefreshInfo walks this array and indexes
    /// m_componentSlotButtons in parallel, so that array must be at least as long.
    /// </summary>
    public CSUIComponentSlot[] m_componentSlots;

    [SerializeField]
    UIButton[] m_componentSlotButtons;

    [SerializeField]
    GameObject m_PlusBuffButton;
    [SerializeField]
    CSPlusBuffPanel m_PlusBuffPanel;

    /// <summary>
    /// The item currently shown. The response handlers change this object in place (level,
    /// ownership, quality, slot contents), so every holder of the same reference sees those
    /// changes.
    /// </summary>
    CSDatabase.InventoryInfo m_inventoryInfo;
    public CSDatabase.InventoryInfo inventoryInfo { get { return m_inventoryInfo; } }

    [SerializeField]
    UnityEngine.GameObject m_GlowStarUp;
    [SerializeField]
    UnityEngine.GameObject m_GlowQualityUp;

    /// <summary>
    /// Side list of fragment sources. Awake hides it; OnSourceClick toggles it, sliding between x =
    /// 270 (off to the side) and x = -740.
    /// </summary>
    [SerializeField]
    UIPanel m_FromWhereDataObject;

    /// <summary>
    /// Slot picked by the last OnSlotClick. The removal requests send it and
    /// DetachAccessoryResponse empties that slot, so it must not change while a removal is pending.
    /// </summary>
    int m_CurrentSlotIndex = 0;

    /// <summary>
    /// Removal confirmation panel; Awake, OnDropAccessoryCancel and both the removal and quality-up
    /// responses hide it.
    /// </summary>
    [SerializeField]
    UIPanel m_DropAccessoryPanel;
    [SerializeField]
    UILabel m_DropAccessoryGeneralCost;
    [SerializeField]
    UILabel m_DropAccessoryVirtualCost;

    /// <summary>
    /// Set by the two removal handlers for their balance check and reset to 0 after a successful
    /// removal; the amount actually deducted is the "coin" value in the response.
    /// </summary>
    int m_UseToDropAccessoryGeneralCoin = 0;
    int m_UseToDropAccessoryVirtualCoin = 0;

    /// <summary>
    /// Cleared in Awake and again at the end of every slot click.
    /// </summary>
    public UILabel m_TempSlotAdditionalValue;

    [SerializeField]
    UILabel m_MakeOrUpgradeButtonText;

    [SerializeField]
    UISprite m_UpgradeButtonBG;

    [SerializeField]
    UILabel m_UpgradeButtonText;

    [SerializeField]
    UISprite m_AdvanceButtonBG;

    [SerializeField]
    UILabel m_AdvanceButtonText;

    [SerializeField]
    public UITexture m_FragmentGlow;

    /// <summary>
    /// Slot positions captured in Awake before any animation moves the slots.
    /// RefreshDataAfterAnimation puts the slots back here after the quality-up animation has flown
    /// them onto the icon.
    /// </summary>
    Vector3[] m_ComponentSlotOriginalPosition;

    /// <summary>
    /// Shown or hidden by the ResetMakerFragment callback.
    /// </summary>
    [SerializeField]
    UnityEngine.GameObject m_UpgradeObject;

    /// <summary>
    /// Puts every sub-element into its hidden starting state and records the bar width and slot
    /// positions before any tween can change them. It then deactivates its own object, so the panel
    /// stays hidden until BringPanel activates it.
    /// </summary>
    void Awake()
    {
        instance = this;

        m_FromWhereDataObject.gameObject.SetActive(false);

        // Must be read before any width tween runs, because UpgradeButtonEnable later changes the
        // width and zeroes it when the bar is hidden.
        m_FragmentBarLength = m_experienceBar.width;

        m_DropAccessoryPanel.gameObject.SetActive(false);

        m_GlowStarUp.SetActive(false);
        m_GlowQualityUp.SetActive(false);
        // Fixed at six, so m_componentSlots must hold at least six entries or the loop below
        // throws.
        m_ComponentSlotOriginalPosition = new Vector3[6];

        m_TempSlotAdditionalValue.text = string.Empty;

        m_StarUpEffect_ItemBorder.gameObject.SetActive(false);
        m_StarUpEffect_ItemGlow.gameObject.SetActive(false);
        m_FragmentGlow.gameObject.SetActive(false);

        for (int i = 0; i < m_ComponentSlotOriginalPosition.Length; ++i)
        {
            m_ComponentSlotOriginalPosition[i] = m_componentSlots[i].transform.localPosition;
        }

        gameObject.SetActive(false);
        // Plus-buff button visibility is decided once, here, from CSPlusBuffPanel.CanShow.
        m_PlusBuffButton.gameObject.SetActive(CSPlusBuffPanel.CanShow);
    }

    /// <summary>
    /// The four server responses are handled only while the panel is enabled. OnDisable removes the
    /// same handlers; new delegate instances remove correctly because C# delegate equality compares
    /// the target and the method.
    /// </summary>
    void OnEnable()
    {
        MakeS2C.onRespond += new Action<int, Hashtable>(MakeResponse);
        LevelUpEquipS2C.onRespond += new Action<int>(UpgradeStarResponse);
        EquipDetachPartsS2C.onRespond += new Action<int, Hashtable>(DetachAccessoryResponse);
        AdvancedEquipS2C.onRespond += new Action<int, int, Dictionary<string, float>>(QualityUpResponse);
    }

    void OnDisable()
    {
        MakeS2C.onRespond -= new Action<int, Hashtable>(MakeResponse);
        LevelUpEquipS2C.onRespond -= new Action<int>(UpgradeStarResponse);
        EquipDetachPartsS2C.onRespond -= new Action<int, Hashtable>(DetachAccessoryResponse);
        AdvancedEquipS2C.onRespond -= new Action<int, int, Dictionary<string, float>>(QualityUpResponse);
    }

    /// <summary>
    /// Destroys leftover shine effects unless the application is quitting. It resets instance only
    /// if it still points here, so a newer panel's registration is not erased.
    /// </summary>
    void OnDestroy()
    {
        m_OrigianlEquip = null;
        if (!CSGameApplication.isQuitting)
        {
            for (int i = 0; i < m_Effects.Count; ++i)
            {
                GameObject.Destroy(m_Effects[i]);
            }
            m_Effects.Clear();
        }
        m_Effects = null;
        m_inventoryInfo = null;
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Shows fragment progress as "Amount / Need", lights the star-up glow when Amount reaches
    /// Need, and tweens the bar. Need = int.MaxValue means no next requirement: the text shows "-"
    /// and the bar is hidden. Example: Amount 30, Need 60 gives "30 / 60" with no glow and a ratio
    /// of 0.5; Amount 80, Need 60 lights the glow and clamps the ratio to 1.
    /// </summary>
    void UpgradeButtonEnable(int Amount, int Need = int.MaxValue)
    {
        if (Amount >= Need)
        {
            m_GlowStarUp.SetActive(true);
            m_experienceValue.text = Amount.ToString() + " / " + Need.ToString();
        }
        else
        {
            m_GlowStarUp.SetActive(false);
            if (Need != int.MaxValue)
            {
                m_experienceValue.text = Amount.ToString() + " / " + Need.ToString();
            }
            else
            {
                m_experienceValue.text = Amount.ToString() + " / -";
            }
        }

        // With nothing to show, the bar is hidden and its width reset to 0, so the next tween
        // grows from empty.
        if (Amount == 0 || Need == int.MaxValue)
        {
            m_experienceBar.gameObject.SetActive(false);
            m_experienceBar.width = 0;
        }
        else
        {
            m_experienceBar.gameObject.SetActive(true);

            // The cast to float avoids integer division. Without it, 30 / 60 would give 0 instead
            // of 0.5.
            float Percentage = Amount / (float)Need;
            if (Percentage > 1)
            {
                Percentage = 1;
            }
            // Tweens the width linearly over 0.5 s to the truncated pixel length, for example
            // (int)(0.5 * 190) = 95.
            HOTween.To(m_experienceBar
                , 0.5f
                , new TweenParms()
                    .Prop("width", (int)(Percentage * m_FragmentBarLength))
                    .Ease(EaseType.Linear)
            );
        }
    }

    /// <summary>
    /// Rebuilds every visible part of the panel from inventoryInfo: name, icon, level requirement,
    /// frame, stars and fragment progress, ownership styling, slots, the quality-up glow and
    /// attribute values. isfirstenter true (the default, used by BringPanel and
    /// PlayInsertAnimation) reopens the maker-fragment view; response handlers pass false, which
    /// instead refreshes the accessory list if it is open.
    /// </summary>
    public void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo, bool isfirstenter = true)
    {
        m_inventoryInfo = inventoryInfo;

        m_name.text = m_inventoryInfo.m_name;
        CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_inventoryInfo.m_icon);

        // Clears the progress label and hides the bar first; UpgradeButtonEnable below sets them
        // again for either fragment case.
        m_TotalValue.text = string.Empty;

        m_experienceValue.text = string.Empty;
        m_experienceBar.gameObject.SetActive(false);

        m_equipedLimits.text = Localization.Get("LV_Req") + ":" + m_inventoryInfo.m_equippedLevel.ToString();
        m_itemObject.SetData(m_inventoryInfo.m_id,0);

        m_NameFrame.spriteName = CSDatabase.instance.GetFrameName(m_inventoryInfo.Quality);

        // Uses m_CombineFrom to find the fragment this item is made from; null means no fragment
        // data, so every star goes dark and progress shows "0 / -".
        CSDatabase.FragmentInfo FragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
        int StarLevel;

        if (FragmentInfo != null)
        {
            //碎片要做到的最高星級設為亮的
            m_FragmentFromWhereManager.SetData(FragmentInfo.m_id);
            // Shows one star per reachable star level. For example, m_starMaxLv 5 with seven star
            // sprites shows the first five.
            for (int i = 0; i < m_Stars.Length; ++i)
            {
                if (i < FragmentInfo.m_starMaxLv)
                {
                    m_Stars[i].gameObject.SetActive(true);
                }
                else
                {
                    m_Stars[i].gameObject.SetActive(false);
                }
            }
            if (m_inventoryInfo.m_currentOwn)
            {
                // m_condition is indexed by the current star level: an owned item at m_lv 2 below
                // a maximum of 5 needs m_condition[2] fragments for its next star. At the maximum
                // there is no next requirement, so Need defaults to int.MaxValue.
                if (m_inventoryInfo.m_lv < FragmentInfo.m_starMaxLv)
                {
                    UpgradeButtonEnable(FragmentInfo.Amount, FragmentInfo.m_condition[m_inventoryInfo.m_lv]);
                }
                else
                {
                    UpgradeButtonEnable(FragmentInfo.Amount);
                }
            }
            else
            {
                // An item not yet owned shows progress toward making it, which uses the level-0
                // requirement.
                UpgradeButtonEnable(FragmentInfo.Amount, FragmentInfo.m_condition[0]);
            }
        }
        else
        {
            //無碎片的話全熄
            for (int i = 0; i < m_Stars.Length; ++i)
            {
                m_Stars[i].gameObject.SetActive(false);
            }

            UpgradeButtonEnable(0);
        }

        // Owned items get the "QualityUp" caption, normal tint, a frame for their quality and
        // their real star level. Unowned items get the "Makeup" caption, a black tint, a quality-0
        // frame and their initial star level.
        if (m_inventoryInfo.m_currentOwn)
        {
            m_MakeOrUpgradeButtonText.text = Localization.Get("QualityUp");
            m_icon.color = Color.white;
            m_iconBorder.spriteName = CSDatabase.instance.GetFrameName(m_inventoryInfo.Quality, m_inventoryInfo);
            StarLevel = m_inventoryInfo.m_lv;
        }
        else
        {
            m_MakeOrUpgradeButtonText.text = Localization.Get("Makeup");
            m_icon.color = Color.black;
            m_iconBorder.spriteName = CSDatabase.instance.GetFrameName(0, m_inventoryInfo);
            StarLevel = m_inventoryInfo.m_initLv;
        }

        // Fills the first StarLevel stars. StarLevel 3 with five visible stars shows three filled
        // and two empty.
        for (int i = 0; i < m_Stars.Length; ++i)
        {
            if (i < StarLevel)
            {
                m_Stars[i].spriteName = "star_icon02";
            }
            else
            {
                m_Stars[i].spriteName = "star_icon_em";
            }
        }
        
        // Stays true only if every slot holds an accessory; any slot past the end of Slot or
        // holding an empty string clears it. After the loop it also becomes false at maximum
        // quality, so the quality-up glow means "all slots filled and quality can still rise".
        bool NotHasEmptySlot = true;
        for (int i = 0; i < m_componentSlots.Length; i++)
        {
            // Slot requirements are keyed by the item's current Quality; if that quality has no
            // entry, the slot keeps whatever requirement it had before.
            if (m_inventoryInfo.m_SlotQualityRequires.ContainsKey(m_inventoryInfo.Quality))
            {
                m_componentSlots[i].SetQualityRequire(m_inventoryInfo.m_SlotQualityRequires[m_inventoryInfo.Quality]);
            }
            // Slots past the end of the stored Slot list count as empty. An item whose Slot list
            // is empty therefore shows all slots open.
            if (i >= m_inventoryInfo.Slot.Count)
            {
                if (m_inventoryInfo.m_SlotAccessoryRequires.ContainsKey(m_inventoryInfo.Quality))
                {
                    m_componentSlots[i].InitAcc(i, string.Empty, m_inventoryInfo.m_SlotAccessoryRequires[m_inventoryInfo.Quality]);
                }
                else
                {
                    m_componentSlots[i].InitAcc(i, string.Empty, null);
                }
                m_componentSlotButtons[i].isEnabled = true;
                NotHasEmptySlot = false;
            }
            else
            {
                if (m_inventoryInfo.m_SlotAccessoryRequires.ContainsKey(m_inventoryInfo.Quality))
                {
                    m_componentSlots[i].InitAcc(i, m_inventoryInfo.Slot[i], m_inventoryInfo.m_SlotAccessoryRequires[m_inventoryInfo.Quality]);
                }
                else
                {
                    m_componentSlots[i].InitAcc(i, m_inventoryInfo.Slot[i], null);
                }
                if (string.IsNullOrEmpty(m_inventoryInfo.Slot[i]))
                {
                    NotHasEmptySlot = false;
                }
                // Both branches enable the button; whether a click does anything is decided later
                // in OnSlotClick.
                m_componentSlotButtons[i].isEnabled = true;
            }
        }

        if (NotHasEmptySlot)
        {
            NotHasEmptySlot = !CSDatabase.instance.CheckQualityIsMax(m_inventoryInfo);
        }

        if (NotHasEmptySlot)
        {
            m_GlowQualityUp.SetActive(true);
        }
        else
        {
            m_GlowQualityUp.SetActive(false);
        }

        // Attribute values come from CSDataCenter for this item id; ShowAttributeValue blanks any
        // row whose value is exactly 0.
        CSPropertyValue PropertyValue = CSDataCenter.GetEquipmentPropertyValue(m_inventoryInfo.m_id, 0);

        ShowAttributeValue(0, CSDatabase.PropertyCode.Jab, PropertyValue.Jab);
        ShowAttributeValue(1, CSDatabase.PropertyCode.Hook, PropertyValue.Hook);
        ShowAttributeValue(2, CSDatabase.PropertyCode.Upper, PropertyValue.Upper);
        ShowAttributeValue(3, CSDatabase.PropertyCode.Vigor, PropertyValue.Vigor);
        ShowAttributeValue(4, CSDatabase.PropertyCode.Spirit, PropertyValue.Spirit);
        ShowAttributeValue(5, CSDatabase.PropertyCode.Defense_Jab, PropertyValue.Defense_Jab);
        ShowAttributeValue(6, CSDatabase.PropertyCode.Defense_Hook, PropertyValue.Defense_Hook);
        ShowAttributeValue(7, CSDatabase.PropertyCode.Defense_Upper, PropertyValue.Defense_Upper);
        
        m_TotalValueText.text = Localization.Get("TotalAttributeValue2");
        // The total is truncated, not rounded, so 123.9 shows as 123.
        float Total = CSPropertyValue.GetAccAllValue(PropertyValue);
        m_TotalValue.text = ((int)(Total)).ToString();
        
        if (!isfirstenter)
        {
            if (CSUIEquipAccessoriesPanel.instance != null)
            {
                CSUIEquipAccessoriesPanel.instance.RefreshEntries(false);
            }
        }
        else
        {
            ResetMakerFragment();
        }
    }

    /// <summary>
    /// Both effect parts are hidden in Awake and shown only while StarUpEffect plays.
    /// </summary>
    [SerializeField]
    UISprite m_StarUpEffect_ItemBorder;
    [SerializeField]
    UITexture m_StarUpEffect_ItemGlow;
    /// <summary>
    /// Plays the star-gain effect: the item glow flashes and spins, star starIndex pops in from
    /// twice its size, and the border flashes while scaling up. starIndex must be a valid index
    /// into m_Stars; callers pass m_lv - 1, the star just gained. The before/after message opens
    /// only when both snapshots are non-null, so MakeResponse (which passes null) gets the effect
    /// without the message.
    /// </summary>
    public void StarUpEffect(CSDatabase.InventoryInfo originalequip, CSDatabase.InventoryInfo afterequip, int starIndex)
    {
        // The glow starts fully opaque and is blended back to 0.
        m_StarUpEffect_ItemGlow.gameObject.SetActive(true);
        m_StarUpEffect_ItemGlow.alpha = 1f;
        CSCommonFunctionScript.AlphaBlending
        (
            m_StarUpEffect_ItemGlow, 0.25f, 0f, null,
            0.25f, EaseType.EaseOutSine
        );
        // The rotation is reset first so each play starts its spin from the same orientation.
        m_StarUpEffect_ItemGlow.transform.localRotation = Quaternion.identity;
        CSCommonFunctionScript.LocalRotateTo
        (
            m_StarUpEffect_ItemGlow.transform, new Vector3(0f, 0f, 1000f), 0.5f, EaseType.Linear
        );

        // The star starts invisible at twice its size, then blends to opaque while shrinking to
        // normal scale.
        m_Stars[starIndex].gameObject.SetActive(true);
        m_Stars[starIndex].alpha = 0f;
        CSCommonFunctionScript.AlphaBlending
        (
            m_Stars[starIndex], 0.3f, 1f, null,
            0f, EaseType.EaseOutSine
        );
        m_Stars[starIndex].transform.localScale = Vector3.one * 2;
        CSCommonFunctionScript.LocalScaleTo
        (
            m_Stars[starIndex].transform, Vector3.one, 0.3f, EaseType.EaseInSine
        );

        // Two blends are queued on the border, first toward 1 and then toward 0, while it grows
        // from normal to double size. The message callback runs when that scale tween completes.
        m_StarUpEffect_ItemBorder.gameObject.SetActive(true);
        m_StarUpEffect_ItemBorder.alpha = 0f;
        CSCommonFunctionScript.AlphaBlending
        (
            m_StarUpEffect_ItemBorder, 0.1f, 1f, null,
            0.4f, EaseType.EaseOutSine
        );
        CSCommonFunctionScript.AlphaBlending
        (
            m_StarUpEffect_ItemBorder, 0.3f, 0f, null,
            0.5f, EaseType.EaseOutSine
        );
        m_StarUpEffect_ItemBorder.transform.localScale = Vector3.one;
        CSCommonFunctionScript.LocalScaleTo
        (
            m_StarUpEffect_ItemBorder.transform
            , Vector3.one * 2, 0.3f, EaseType.EaseInSine
            , delegate
            {
                if(originalequip!=null&&afterequip!=null)
                    CSMessageStarUp.s_instance.OnMessageDisplay(originalequip,afterequip);
            }
            , 0.5f
        );
    }

    /// <summary>
    /// A value of exactly 0 leaves the row's label blank instead of showing a zero entry.
    /// </summary>
    void ShowAttributeValue(int Index, CSDatabase.PropertyCode PropertyCode, float Value)
    {
        if (Value == 0)
        {
            m_UIAttributeValueItems[Index].m_PropertyValue.text = string.Empty;
        }
        else
        {
            m_UIAttributeValueItems[Index].ShowIcon(PropertyCode, Value, 0f, true);
        }
    }

    /// <summary>
    /// Activates the panel, fills it (isfirstenter is true, so the maker-fragment view is reset),
    /// then fades it in from alpha 0 and slides the contents from x = 270 to x = -220 over 0.5 s.
    /// Each tween is killed before it starts again, so repeated calls do not stack. The tutorial
    /// step runs only after the slide finishes.
    /// </summary>
    void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
    {
        gameObject.SetActive(true);
        RefreshInfo(inventoryInfo);

        m_panel.alpha = 0f;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel
            , 0.5f
            , new TweenParms()
                .Prop("alpha", 1f)
                .Ease(EaseType.Linear)
                .AutoKill(true)
            );

        m_contents.localPosition = new Vector3(270, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents
            , 0.5f
            , new TweenParms()
                .Prop("localPosition", new Vector3(-220, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .OnComplete(delegate { CSTutorialManager.Instance.DoTutorial(); })
                .AutoKill(true)
            );
    }

    /// <summary>
    /// Closes the detail, accessory list, accessory insert and maker-fragment panels, then fades
    /// and slides this panel back to x = 270. When the slide completes the whole object is
    /// destroyed, so OnDestroy clears instance and the next Show loads the prefab again.
    /// </summary>
    public void DropPanel()
    {
        CSUIEquipDetailPanel.Hide();
        if (CSUIEquipAccessoriesPanel.instance != null)
        {
            CSUIEquipAccessoriesPanel.instance.DropPanel();
        }
        if (CSUIEquipAccessoryInsertPanel.instance != null)
        {
            CSUIEquipAccessoryInsertPanel.instance.DropPanel();
        }
        if (CSMakerFragment.s_instance != null)
        {
            CSMakerFragment.s_instance.DropPanel();
        }

        HOTween.Kill(m_panel);
        HOTween.To(m_panel
            , 0.5f
            , new TweenParms()
                .Prop("alpha", 0)
                .Ease(EaseType.Linear)
                .AutoKill(true)
            );

        HOTween.Kill(m_contents);
        HOTween.To(m_contents
            , 0.5f
            , new TweenParms()
                .Prop("localPosition", new Vector3(270, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .OnComplete(delegate { Destroy(gameObject); })
                .AutoKill(true)
            );
    }

    /// <summary>
    /// Tutorial Click and DoTutorial run after the close has started; the source list is hidden
    /// only if it is open.
    /// </summary>
    public void OnCloseClick()
    {
        DropPanel();
        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
        if (m_FromWhereDataObject.gameObject.activeSelf)
        {
            HideFromWhereData();
        }
    }

    /// <summary>
    /// Toggles the fragment source list. Other side panels close first so only one occupies that
    /// space. If the list is already open it slides away and nothing else happens; otherwise its
    /// scroll view is reset to the start, and it fades in and slides from x = 270 to x = -740.
    /// </summary>
    public void OnSourceClick()
    {
        if (CSUIEquipAccessoriesPanel.instance != null)
        {
            CSUIEquipAccessoriesPanel.instance.DropPanel();
        }
        if (CSUIEquipAccessoryInsertPanel.instance != null)
        {
            CSUIEquipAccessoryInsertPanel.instance.DropPanel();
        }

        if (CSUIEquipDetailPanel.isShow)
        {
            CSUIEquipDetailPanel.Hide();
        }
        if (m_PlusBuffPanel.gameObject.activeSelf)
        {
            m_PlusBuffPanel.DropPanel();
        }

        if (m_FromWhereDataObject.gameObject.activeSelf)
        {
            HideFromWhereData();
            return;
        }

        m_FromWhereDataObject.gameObject.SetActive(true);

        m_FromWhereDataObject.alpha = 0f;
        HOTween.Kill(m_FromWhereDataObject);
        HOTween.To(m_FromWhereDataObject
            , 0.5f
            , new TweenParms()
                .Prop("alpha", 1f)
                .Ease(EaseType.Linear)
                .AutoKill(true)
            );

        m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
        m_FromWhereDataObject.transform.localPosition = new Vector3(270, 0, 0);
        HOTween.Kill(m_FromWhereDataObject.transform);
        HOTween.To(m_FromWhereDataObject.transform
            , 0.5f
            , new TweenParms()
                .Prop("localPosition", new Vector3(-740, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .AutoKill(true)
            );
    }

    /// <summary>
    /// Fades and slides the source list back to x = 270 and deactivates it only once that slide
    /// completes, so the exit animation stays visible.
    /// </summary>
    public void HideFromWhereData()
    {
        HOTween.Kill(m_FromWhereDataObject);
        HOTween.To(m_FromWhereDataObject
            , 0.5f
            , new TweenParms()
                .Prop("alpha", 0)
                .Ease(EaseType.Linear)
                .AutoKill(true)
            );

        HOTween.Kill(m_FromWhereDataObject.transform);
        HOTween.To(m_FromWhereDataObject.transform
            , 0.5f
            , new TweenParms()
                .Prop("localPosition", new Vector3(270, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .OnComplete(delegate
                {
                    m_FromWhereDataObject.gameObject.SetActive(false);
                })
                .AutoKill(true)
            );
    }

    /// <summary>
    /// Does nothing for unowned items except show a message and end the tutorial. Otherwise it
    /// records the slot, moves the selection marker and opens exactly one of two side panels. A
    /// slot with no fixed accessory requirement opens the accessory chooser when empty and the
    /// insert panel when filled. A slot with a fixed requirement always opens the insert panel,
    /// with the installed accessory or the required one. An already open panel is switched to the
    /// new slot instead of being reopened.
    /// </summary>
    public void OnSlotClick(int index)
    {
        if (!m_inventoryInfo.m_currentOwn)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotOwnEquipment"),3f);
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }

        m_CurrentSlotIndex = index;

        CSTutorialManager.Instance.Click();

        if (m_PlusBuffPanel.gameObject.activeSelf)
        {
            m_PlusBuffPanel.DropPanel();
        }

        for (int i = 0; i < m_componentSlots.Length; ++i)
        {
            if (i == m_CurrentSlotIndex)
            {
                m_componentSlots[i].m_Selected.SetActive(true);
            }
            else
            {
                m_componentSlots[i].m_Selected.SetActive(false);
            }
        }

        // An empty AccessoryRequire means the slot takes any accessory meeting its quality
        // requirement.
        if (string.IsNullOrEmpty(m_componentSlots[index].AccessoryRequire))
        {
            //如果鑲嵌為空即是打開配件選擇頁面
            if (m_componentSlots[m_CurrentSlotIndex].itemInfo == null)
            {
                // Reuses the open chooser by switching it to this slot and its quality
                // requirement.
                if (CSUIEquipAccessoriesPanel.instance != null)
                {
                    CSUIEquipAccessoriesPanel.instance.ChangeEquipSlotIndex(index, m_componentSlots[index].m_QualityRequire);
                }
                else
                {
                    if (CSUIEquipDetailPanel.isShow)
                    {
                        CSUIEquipDetailPanel.Hide();
                    }
                    HideFromWhereData();

                    // The insert panel is closed after the chooser opens, so the two never stay
                    // open together.
                    CSUIEquipAccessoriesPanel.Show(m_inventoryInfo, index, m_componentSlots[index].m_QualityRequire);
                    if (CSUIEquipAccessoryInsertPanel.instance != null)
                    {
                        CSUIEquipAccessoryInsertPanel.instance.DropPanel();
                    }
                }
            }
            //如果鑲嵌不為空，打開配件移除頁面
            else
            {
                if (CSUIEquipDetailPanel.isShow)
                {
                    CSUIEquipDetailPanel.Hide();
                }
                if (m_FromWhereDataObject.gameObject.activeSelf)
                {
                    HideFromWhereData();
                }

                if (CSUIEquipAccessoryInsertPanel.instance != null)
                {
                    // A filled slot opens the insert panel on the installed accessory's id.
                    CSUIEquipAccessoryInsertPanel.instance.ChangeEquipSlotIndex(index, m_componentSlots[m_CurrentSlotIndex].itemInfo.m_id);
                }
                else
                {
                    if (CSUIEquipDetailPanel.isShow)
                    {
                        CSUIEquipDetailPanel.Hide();
                    }
                    HideFromWhereData();

                    CSUIEquipAccessoryInsertPanel.Show(m_inventoryInfo, m_componentSlots[m_CurrentSlotIndex].itemInfo.m_id, index);
                    if (CSUIEquipAccessoriesPanel.instance != null)
                    {
                        CSUIEquipAccessoriesPanel.instance.DropPanel();
                    }
                }
            }
        }
        else
        {
            if (CSUIEquipDetailPanel.isShow)
            {
                CSUIEquipDetailPanel.Hide();
            }
            if (m_FromWhereDataObject.gameObject.activeSelf)
            {
                HideFromWhereData();
            }

            if (CSUIEquipAccessoryInsertPanel.instance != null)
            {
                // Here Slot must have an entry at index; it chooses between the required accessory
                // (slot empty) and the installed one.
                if (string.IsNullOrEmpty(m_inventoryInfo.Slot[index]))
                    CSUIEquipAccessoryInsertPanel.instance.ChangeEquipSlotIndex(index, m_componentSlots[index].AccessoryRequire);
                else
                    CSUIEquipAccessoryInsertPanel.instance.ChangeEquipSlotIndex(index, m_inventoryInfo.Slot[index]);
            }
            else
            {
                if (CSUIEquipDetailPanel.isShow)
                {
                    CSUIEquipDetailPanel.Hide();
                }
                HideFromWhereData();

                if (string.IsNullOrEmpty(m_inventoryInfo.Slot[index]))
                    CSUIEquipAccessoryInsertPanel.Show(m_inventoryInfo,m_componentSlots[index].AccessoryRequire, index);
                else
                    CSUIEquipAccessoryInsertPanel.Show(m_inventoryInfo,m_inventoryInfo.Slot[index], index);
                if (CSUIEquipAccessoriesPanel.instance != null)
                {
                    CSUIEquipAccessoriesPanel.instance.DropPanel();
                }
            }
        }

        // Clears the bonus preview label on every path that gets past the ownership check.
        m_TempSlotAdditionalValue.text = string.Empty;
    }

    /// <summary>
    /// Checks the make or star-up before asking for confirmation: fragment data must exist, the
    /// star level must be below the maximum, there must be enough fragments, and general coin must
    /// cover the cost. Requirement and cost come from the current star level for owned items and
    /// from level 0 for unowned ones; owned at m_lv 2 uses m_condition[2] and
    /// m_combineCostPrice[2]. Both confirmations call UpgradeStar_OK.
    /// </summary>
    public void OnLevelUpClick()
    {
        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
        CSDatabase.FragmentInfo FragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
        if (FragmentInfo == null)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }
        if (m_inventoryInfo.m_lv >= FragmentInfo.m_starMaxLv)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReachMaxStar"), 3);
            return;
        }
        int Condition = 1;
        int Cost = 1;
        if (m_inventoryInfo.m_currentOwn)
        {
            Condition = FragmentInfo.m_condition[inventoryInfo.m_lv];
            Cost = FragmentInfo.m_combineCostPrice[inventoryInfo.m_lv];
        }
        else
        {
            Condition = FragmentInfo.m_condition[0];
            Cost = FragmentInfo.m_combineCostPrice[0];
        }
        if (FragmentInfo.Amount < Condition)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }

        // The message's "##" placeholder is replaced with the cost wrapped in the shared color
        // prefix and NGUI's "[-]" color-end tag.
        if (CSDataCenter.m_PKHallRoad.Coin_General < Cost)
        {
            string NotEngoughMoney = Localization.Get("Not Enough Money Number");
            NotEngoughMoney = NotEngoughMoney.Replace("##", CSMessage.s_Color + Cost.ToString() + "[-]");
            CSMessageDisplay.s_instance.OnMessageDisplay(NotEngoughMoney, 3);
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }
        // Unowned items get the make-equipment wording; owned items fall through to the star-up
        // wording.
        if (!m_inventoryInfo.m_currentOwn&&FragmentInfo.Amount >= Condition)
        {
            string str = Localization.Get("MakeEquipment");
            str = str.Replace("##", CSMessage.s_Color + Cost.ToString() + "[-]");
            CSMessageChoose.s_instance.OnMessageDisplay(str, UpgradeStar_OK);
            return;
        }
        string content = Localization.Get("UpgradeStarRankCost");
        content = content.Replace("##", CSMessage.s_Color + Cost.ToString() + "[-]");
        CSMessageChoose.s_instance.OnMessageDisplay(content, UpgradeStar_OK);
    }

    /// <summary>
    /// Opens the maker-fragment view for this item. A false result shows the upgrade controls; a
    /// true result shows them only if the database now lists the item as owned.
    /// </summary>
    public void ResetMakerFragment()
    {
        CSMakerFragment.Show(m_inventoryInfo, delegate(bool _Result)
        {
            if (!_Result)
            {
                m_UpgradeObject.SetActive(true);
            }
            else
            {
                if (CSDatabase.instance.GetInventoryOwn(m_inventoryInfo.m_id) == null)
                {
                    m_UpgradeObject.SetActive(false);
                }
                else
                {
                    m_UpgradeObject.SetActive(true);
                }    
            }
        });
    }

    /// <summary>
    /// Quality-up needs an owned item, every stored slot filled with an id that resolves to item
    /// info, and quality below the maximum. The cost is read from the EquipQualityUp cost table at
    /// the current Quality index and stays 0 if the table is missing or shorter than that index.
    /// Confirmation calls YesQualityUp.
    /// </summary>
    public void OnQualityUpClick()
    {
        if (m_inventoryInfo == null
            || !m_inventoryInfo.m_currentOwn)
        {
            return;
        }

        for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
        {
            if (string.IsNullOrEmpty(m_inventoryInfo.Slot[i]))
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("InfoNeedFullOfAccessory"), 3f);
                return;
            }

            if (CSDatabase.instance.GetItemInfoById(m_inventoryInfo.Slot[i]) == null)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("InfoNeedFullOfAccessory"), 3f);
                return;
            }
        }

        if (CSDatabase.instance.CheckQualityIsMax(m_inventoryInfo))
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("InfoAlreadyMaxQuality"), 3f);
            return;
        }

        int Cost = 0;
        CSDatabase.CSCost VipQualityUpCost = CSDatabase.instance.GetCost(CSDatabase.CostType.EquipQualityUp);
        if (VipQualityUpCost != null && m_inventoryInfo.Quality < VipQualityUpCost.m_Value.Count)
        {
            Cost = VipQualityUpCost.m_Value[m_inventoryInfo.Quality].m_Cost;
        }
        string str = Localization.Get("InfoQualityUpNow");
        str = str.Replace("##", CSMessage.s_Color + Cost.ToString() + "[-]");
        CSMessageChoose.s_instance.OnMessageDisplay(str, YesQualityUp);
    }

    /// <summary>
    /// Requests removal of the accessory in m_CurrentSlotIndex, paid in general coin (currency flag
    /// 0). m_IsUseGeneralCoin records the choice so the response deducts the right balance. Without
    /// a connection, a ready-made success table is built with the current removal count and tier
    /// costs.
    /// </summary>
    public void OnDropAccessoryGeneral()
    {
        if (m_inventoryInfo == null)
        {
            return;
        }

        CSDatabase.CSCostData CostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.SlotRemove, true);
        if (CostData == null)
        {
            return;
        }

        m_IsUseGeneralCoin = true;
        m_UseToDropAccessoryGeneralCoin = CostData.m_Cost;
        m_UseToDropAccessoryVirtualCoin = 0;
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_UseToDropAccessoryGeneralCoin)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            return;
        }

        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable parameter = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            // The removal counter is bumped before m_Times is read, so the offline table carries
            // the incremented count just as a server reply would.
            CSDatabase.instance.AddCostTimes(CSDatabase.CostType.SlotRemove);

            int Times = 0;
            CSDatabase.CSCost Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.SlotRemove);
            if (Cost != null)
            {
                Times = Cost.m_Times;
            }

            parameter = new Hashtable();
            parameter.Add("res", 0);
            parameter.Add("detach_parts_times", Times);
            parameter.Add("g_coin", CostData.m_Cost);
            parameter.Add("v_coin", CostData.m_Value);
        }

        EquipDetachPartsC2S.Send(m_CurrentSlotIndex, m_inventoryInfo.m_id, 0, parameter);
    }

    /// <summary>
    /// Same flow as OnDropAccessoryGeneral, but the cost is checked against virtual coin and
    /// currency flag 1 is sent.
    /// </summary>
    public void OnDropAccessoryVirtual()
    {
        if (m_inventoryInfo == null)
        {
            return;
        }

        CSDatabase.CSCostData CostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.SlotRemove, true);
        if (CostData == null)
        {
            return;
        }

        m_IsUseGeneralCoin = false;
        m_UseToDropAccessoryGeneralCoin = 0;
        m_UseToDropAccessoryVirtualCoin = CostData.m_Value;
        if (CSDataCenter.m_PKHallRoad.Coin_Virtual < m_UseToDropAccessoryVirtualCoin)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughVirtualMoney"), 3f);
            return;
        }

        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable parameter = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            CSDatabase.instance.AddCostTimes(CSDatabase.CostType.SlotRemove);

            int Times = 0;
            CSDatabase.CSCost Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.SlotRemove);
            if (Cost != null)
            {
                Times = Cost.m_Times;
            }

            parameter = new Hashtable();
            parameter.Add("res", 0);
            parameter.Add("detach_parts_times", Times);
            parameter.Add("g_coin", CostData.m_Cost);
            parameter.Add("v_coin", CostData.m_Value);
        }

        EquipDetachPartsC2S.Send(m_CurrentSlotIndex, m_inventoryInfo.m_id, 1, parameter);
    }

    public void OnDropAccessoryCancel()
    {
        m_DropAccessoryPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the plus-buff panel after closing the accessory, insert, detail and source panels. A
    /// second click while the panel is open only closes it.
    /// </summary>
    public void OnPlusBuffClick()
    {
        if (CSUIEquipAccessoriesPanel.instance != null)
        {
            CSUIEquipAccessoriesPanel.instance.DropPanel();
        }
        if (CSUIEquipAccessoryInsertPanel.instance != null)
        {
            CSUIEquipAccessoryInsertPanel.instance.DropPanel();
        }
        if (CSUIEquipDetailPanel.isShow)
        {
            CSUIEquipDetailPanel.Hide();
        }
        if (m_FromWhereDataObject.gameObject.activeSelf)
        {
            HideFromWhereData();
        }

        if (m_PlusBuffPanel.gameObject.activeSelf)
        {
            m_PlusBuffPanel.DropPanel();
            return;
        }
        if (!m_PlusBuffPanel.gameObject.activeSelf)
        {
            m_PlusBuffPanel.BringPanel(m_inventoryInfo);
        }
    }

    /// <summary>
    /// Closes the other side panels, hides the source list with the same fade-and-slide as
    /// HideFromWhereData, then toggles the detail panel.
    /// </summary>
    public void OnDetailClick()
    {
        if (CSUIEquipAccessoriesPanel.instance != null)
        {
            CSUIEquipAccessoriesPanel.instance.DropPanel();
        }
        if (CSUIEquipAccessoryInsertPanel.instance != null)
        {
            CSUIEquipAccessoryInsertPanel.instance.DropPanel();
        }
        if (m_PlusBuffPanel.gameObject.activeSelf)
        {
            m_PlusBuffPanel.DropPanel();
        }
        if (m_FromWhereDataObject.gameObject.activeSelf)
        {
            HOTween.Kill(m_FromWhereDataObject);
            HOTween.To(m_FromWhereDataObject
                , 0.5f
                , new TweenParms()
                    .Prop("alpha", 0)
                    .Ease(EaseType.Linear)
                    .AutoKill(true)
                );

            HOTween.Kill(m_FromWhereDataObject.transform);
            HOTween.To(m_FromWhereDataObject.transform
                , 0.5f
                , new TweenParms()
                    .Prop("localPosition", new Vector3(270, 0, 0))
                    .Ease(EaseType.EaseInOutBack)
                    .OnComplete(delegate
                    {
                        m_FromWhereDataObject.gameObject.SetActive(false);
                    })
                    .AutoKill(true)
                );
        }

        if (CSUIEquipDetailPanel.isShow)
        {
            CSUIEquipDetailPanel.Hide();
        }
        else
        {
            CSUIEquipDetailPanel.Show(m_inventoryInfo);
        }
    }

    /// <summary>
    /// Shows the wait overlay, which this method does not hide, refreshes the panel with
    /// isfirstenter true, then starts the insert animation on that slot.
    /// </summary>
    public void PlayInsertAnimation(int slotindex)
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        RefreshInfo(m_inventoryInfo);

        m_componentSlots[slotindex].PlayInsertAnimation();
    }

    /// <summary>
    /// Moves one slot to topos with an ease-in-back curve over MoveTime seconds and runs
    /// EndCallback when it arrives.
    /// </summary>
    void QualityUpAnimation(int Index, Vector3 topos, float MoveTime, TweenDelegate.TweenCallback EndCallback)
    {
        HOTween.To(m_componentSlots[Index].transform, MoveTime, new TweenParms().Prop("localPosition", topos).Ease(EaseType.EaseInBack).AutoKill(true).OnComplete(EndCallback));
    }

    /// <summary>
    /// Flies all six slots onto the icon root's local position with staggered durations; each
    /// arrival triggers its shine. Slot 5 takes longest (0.3 s), so ShineEffectFinal runs last and
    /// schedules the data refresh. The wait overlay stays up until RefreshDataAfterAnimation.
    /// </summary>
    public void PlayQualityUpAnimation()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Vector3 RootToPos = m_icon.transform.parent.localPosition;
        QualityUpAnimation(0, RootToPos, 0.2f, ShineEffect0);
        QualityUpAnimation(1, RootToPos, 0.23f, ShineEffect1);
        QualityUpAnimation(2, RootToPos, 0.25f, ShineEffect2);
        QualityUpAnimation(3, RootToPos, 0.18f, ShineEffect3);
        QualityUpAnimation(4, RootToPos, 0.17f, ShineEffect4);
        QualityUpAnimation(5, RootToPos, 0.3f, ShineEffectFinal);
    }
    
    /// <summary>
    /// Loads the advance effect prefab asynchronously, places it at the origin of Icon's parent and
    /// points its render-queue modifier at the rarity sprite. The instance is kept in m_Effects for
    /// later cleanup. The slot sprite fades out over 0.2 s. Icon is used only for its parent.
    /// </summary>
    void ShineEffect(int Index, UISprite Icon)
    {
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_Advance_Up", "Prefab/Effect", true, delegate(GameObject go)
        {
            go.transform.parent = Icon.transform.parent;
            go.transform.localPosition = Vector3.zero;
            RenderQueueModifier rqm = go.GetComponent<RenderQueueModifier>();
            if (rqm != null)
            {
                rqm.m_target = m_iconRare;
            }
            m_Effects.Add(go);
        }, null);

        HOTween.To(m_componentSlots[Index].m_Sprite
            , 0.2f
            , new TweenParms()
                .Prop("alpha", 0)
                .Ease(EaseType.Linear)
                .AutoKill(true)
            );
    }

    void ShineEffect0()
    {
        ShineEffect(0, m_iconBorder);
    }

    void ShineEffect1()
    {
        ShineEffect(1, m_iconBorder);
    }

    void ShineEffect2()
    {
        ShineEffect(2, m_icon);
    }

    void ShineEffect3()
    {
        ShineEffect(3, m_icon);
    }

    void ShineEffect4()
    {
        ShineEffect(4, m_icon);
    }

    /// <summary>
    /// The second tween moves the icon to its current position, so nothing visibly moves; it acts
    /// as a timer that calls RefreshDataAfterAnimation after a 1 s delay.
    /// </summary>
    void ShineEffectFinal()
    {
        ShineEffect(5, m_icon);
        HOTween.To(m_icon.transform, 0.1f, new TweenParms().Prop("localPosition", m_icon.transform.localPosition).Ease(EaseType.Linear).AutoKill(true).Delay(1f).OnComplete(RefreshDataAfterAnimation));
    }

    /// <summary>
    /// Shine effect instances spawned during the quality-up animation; they are destroyed in
    /// RefreshDataAfterAnimation or OnDestroy.
    /// </summary>
    List<GameObject> m_Effects = new List<GameObject>();
    /// <summary>
    /// Finishes quality-up once the animation ends: it destroys the shine effects, empties every
    /// stored slot, refreshes with isfirstenter false, restores each slot's alpha and recorded
    /// position, refreshes the role, inventory and detail views, and opens the before/after message
    /// using the snapshot taken in YesQualityUp.
    /// </summary>
    void RefreshDataAfterAnimation()
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        for (int i = 0; i < m_Effects.Count; ++i)
        {
            GameObject.Destroy(m_Effects[i]);
        }
        m_Effects.Clear();
        // Slots are emptied locally, so the refreshed panel shows every slot open after the
        // advance.
        for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
        {
            m_inventoryInfo.Slot[i] = string.Empty;
        }
        RefreshInfo(m_inventoryInfo, false);

        for (int i = 0; i < m_componentSlots.Length; ++i)
        {
            m_componentSlots[i].m_Sprite.alpha = 1;
            m_componentSlots[i].transform.localPosition = m_ComponentSlotOriginalPosition[i];
        }

        if (CSUIRoleAttribute.instance != null)
        {
            CSUIRoleAttribute.instance.RefreshInfo();
        }

        if (CSUIInventory.instance != null)
        {
            CSUIInventory.instance.RefreshEquipInfo();
        }

        if (CSUIEquipDetailPanel.instance != null)
        {
            CSUIEquipDetailPanel.instance.RefreshInfo(m_inventoryInfo);
        }

        CSMessageWaitServer.s_instance.SetVisible(false);
        CSMessageQualityUp.s_instance.OnMessageDisplay(m_OrigianlEquip, m_inventoryInfo);
    }

    /// <summary>
    /// Entry point for opening the panel. If no panel is live, the child UI is loaded
    /// asynchronously and BringPanel runs once it arrives; otherwise the existing panel is refilled
    /// and slid in again.
    /// </summary>
    public static void Show(CSDatabase.InventoryInfo info)
    {
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceEquipInfo", delegate(GameObject go)
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUIEquipInfoPanel>();
                instance.BringPanel(info);
            });
        }
        else
        {
            instance.BringPanel(info);
        }
    }

    /// <summary>
    /// Runs after confirmation. It rechecks the fragment data and general-coin cost; the cost index
    /// is 0 for unowned items and m_lv - 1 for owned ones, so m_lv 3 reads m_combineCostPrice[2].
    /// Owned items get a snapshot and a star-up request; unowned items get a make request for one
    /// item from this fragment. Without a connection each call gets a ready-made success table,
    /// with the equipment id added for making.
    /// </summary>
    public void UpgradeStar_OK()
    {
        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
        CSDatabase.FragmentInfo FragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
        if (FragmentInfo == null)
        {
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }

        int UseCost = !m_inventoryInfo.m_currentOwn
                    ? FragmentInfo.m_combineCostPrice[0]
                    : FragmentInfo.m_combineCostPrice[m_inventoryInfo.m_lv - 1];
        if (UseCost > CSDataCenter.m_PKHallRoad.Coin_General)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }

        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable parameter = null;
        if (m_inventoryInfo.m_currentOwn)
        {
            // A field-by-field snapshot of the item before star-up. Slot is copied into a new list
            // so later slot changes leave the snapshot alone; other reference fields such as the
            // requirement maps are shared with the live item.
            m_OrigianlEquip = new CSDatabase.InventoryInfo();
            m_OrigianlEquip.m_BrokenModel = m_inventoryInfo.m_BrokenModel;
            m_OrigianlEquip.m_buyPrice = m_inventoryInfo.m_buyPrice;
            m_OrigianlEquip.m_ClothType = m_inventoryInfo.m_ClothType;
            m_OrigianlEquip.m_CombineFrom = m_inventoryInfo.m_CombineFrom;
            m_OrigianlEquip.m_currentOwn = m_inventoryInfo.m_currentOwn;
            m_OrigianlEquip.m_dataType = m_inventoryInfo.m_dataType;
            m_OrigianlEquip.m_description = m_inventoryInfo.m_description;
            m_OrigianlEquip.m_dontOpen = m_inventoryInfo.m_dontOpen;
            m_OrigianlEquip.m_EquipBaseProperty = m_inventoryInfo.m_EquipBaseProperty;
            m_OrigianlEquip.m_equippedLevel = m_inventoryInfo.m_equippedLevel;
            m_OrigianlEquip.m_fromWhere = m_inventoryInfo.m_fromWhere;
            m_OrigianlEquip.m_icon = m_inventoryInfo.m_icon;
            m_OrigianlEquip.m_id = m_inventoryInfo.m_id;
            m_OrigianlEquip.m_initLv = m_inventoryInfo.m_initLv;
            m_OrigianlEquip.m_initQuality = m_inventoryInfo.m_initQuality;
            m_OrigianlEquip.m_levelAddition = m_inventoryInfo.m_levelAddition;
            m_OrigianlEquip.m_lv = m_inventoryInfo.m_lv;
            m_OrigianlEquip.m_model = m_inventoryInfo.m_model;
            m_OrigianlEquip.m_name = m_inventoryInfo.m_name;
            m_OrigianlEquip.m_prop = m_inventoryInfo.m_prop;
            m_OrigianlEquip.m_QualityMax = m_inventoryInfo.m_QualityMax;
            m_OrigianlEquip.m_Rare = m_inventoryInfo.m_Rare;
            m_OrigianlEquip.m_sellPrice = m_inventoryInfo.m_sellPrice;
            m_OrigianlEquip.m_SlotAccessoryRequires = m_inventoryInfo.m_SlotAccessoryRequires;
            m_OrigianlEquip.m_SlotQualityRequires = m_inventoryInfo.m_SlotQualityRequires;
            m_OrigianlEquip.m_sound = m_inventoryInfo.m_sound;
            m_OrigianlEquip.m_suitId = m_inventoryInfo.m_suitId;
            m_OrigianlEquip.m_ToFragmentAmount = m_inventoryInfo.m_ToFragmentAmount;
            m_OrigianlEquip.m_type = m_inventoryInfo.m_type;
            m_OrigianlEquip.Quality = m_inventoryInfo.Quality;
            m_OrigianlEquip.Slot = new List<string>();
            for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
            {
                m_OrigianlEquip.Slot.Add(m_inventoryInfo.Slot[i]);
            }

            CSTutorialManager.Instance.TutorialEnd(false);
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();

            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                parameter = new Hashtable();
                parameter.Add("res", 0);
            }
            LevelUpEquipC2S.Send(m_inventoryInfo.m_id, parameter);
        }
        else
        {
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                parameter = new Hashtable();
                parameter.Add("res", 0);
                parameter.Add("id", FragmentInfo.m_correspondingEquipment);
            }
            MakeC2S.Send(FragmentInfo.m_id, 1, parameter);
        }
    }

    /// <summary>
    /// Hides the wait overlay, then handles the star-up result. Listed codes show the localized
    /// "LevelUpEquip_" text for that code; any other non-zero code shows a generic message
    /// containing the number. On 0 it deducts fragments and coins, raises the level or marks the
    /// item owned, plays the star effect with the snapshot and refreshes the related views.
    /// </summary>
    void UpgradeStarResponse(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        switch (error)
        {
            case 1002:
            case 1003:
            case 1005:
            case 1015:
            case 1016:
            case 1019:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelUpEquip_" + error.ToString()), 3f);
                break;

            default:                
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3f);
                break;

            case 0:
                if (m_inventoryInfo != null)
                {
                    int CostGeneral = 0;
                    CSDatabase.FragmentInfo FragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
                    if (FragmentInfo != null)
                    {
                        // The level index is clamped to m_starMaxLv - 1; at m_lv 5 with a maximum
                        // of 5, row 4 is read. Unowned items keep Condition 1 and cost 0. The cost
                        // is read before the level is raised below.
                        int Condition = 1;
                        if (m_inventoryInfo.m_currentOwn)
                        {
                            int Level = m_inventoryInfo.m_lv;
                            if (Level >= FragmentInfo.m_starMaxLv)
                            {
                                Level = FragmentInfo.m_starMaxLv - 1;
                            }
                            Condition = FragmentInfo.m_condition[Level];
                            CostGeneral = FragmentInfo.m_combineCostPrice[Level];
                        }
                        FragmentInfo.Amount -= Condition;
                    }
                    CSDataCenter.m_PKHallRoad.Coin_General -= CostGeneral;
                    CSUIJumpOutNumberPanel.ShowGeneralCoin(-CostGeneral);

                    // An item with no copies becomes owned at its initial star level; otherwise
                    // the star level goes up by one.
                    if(m_inventoryInfo.Amount <= 0)
                    {
                        m_inventoryInfo.m_currentOwn = true;
                        m_inventoryInfo.Amount = 1;
                        m_inventoryInfo.m_lv = m_inventoryInfo.m_initLv;
                    }
                    else
                    {
                        ++m_inventoryInfo.m_lv;
                    }
                    // m_lv - 1 is the star just gained: going from 2 to 3 animates star index 2.
                    StarUpEffect(m_OrigianlEquip, m_inventoryInfo, m_inventoryInfo.m_lv - 1);
                    RefreshInfo(m_inventoryInfo, false);
                    CSUIInventory.instance.RefreshEquipInfo();

                    if (CSUIRoleAttribute.instance != null)
                    {
                        CSUIRoleAttribute.instance.RefreshInfo();
                    }

                    if (CSUIEquipDetailPanel.instance != null)
                    {
                        CSUIEquipDetailPanel.instance.RefreshInfo(m_inventoryInfo);
                    }
                    if (CSTutorialManager.Instance != null)
                    {
                        CSTutorialManager.Instance.TutorialEndOther(TutorialType.EquipStarUp);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Applies a successful make. Responses for a different equipment id are ignored, so only the
    /// shown item changes. Fragments and general coin are deducted using the same level rules as
    /// star-up, with level 0 for unowned items. The item becomes owned; a first copy starts at
    /// level 1 with six empty slots, otherwise the level rises. Quality is taken from the response
    /// when present, and the result is written to the database as owned.
    /// </summary>
    void MakeResponse(int error, Hashtable parameter)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (m_inventoryInfo == null)
        {
            return;
        }

        if (error != 0)
        {            
            // Error messages use the localized "Make_" text for the code.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error.ToString()), 3f);
            return;
        }

        if (parameter.Contains("id") && !parameter["id"].ToString().Equals(m_inventoryInfo.m_id))
        {
            return;
        }

        int CostGeneral = 0;
        CSDatabase.FragmentInfo FragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
        if (FragmentInfo != null)
        {
            int Condition = 1;
            if (m_inventoryInfo.m_currentOwn)
            {
                int Level = m_inventoryInfo.m_lv;
                if (Level >= FragmentInfo.m_starMaxLv)
                {
                    Level = FragmentInfo.m_starMaxLv - 1;
                }
                Condition = FragmentInfo.m_condition[Level];
                CostGeneral = FragmentInfo.m_combineCostPrice[Level];
            }
            else
            {
                Condition = FragmentInfo.m_condition[0];
                CostGeneral = FragmentInfo.m_combineCostPrice[0];
            }
            FragmentInfo.Amount -= Condition;
        }

        CSDataCenter.m_PKHallRoad.Coin_General -= CostGeneral;
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-CostGeneral);

        m_inventoryInfo.m_currentOwn = true;
        if (m_inventoryInfo.Amount <= 0)
        {
            m_inventoryInfo.Amount = 1;
            m_inventoryInfo.m_lv = 1;
            // Six empty strings are added only when the list is empty, giving the slot loop and
            // OnSlotClick an entry for every slot.
            if (m_inventoryInfo.Slot.Count <= 0)
            {
                for (int i = 0; i < 6; ++i)
                {
                    m_inventoryInfo.Slot.Add(string.Empty);
                }
            }
        }
        else
        {
            ++m_inventoryInfo.m_lv;
        }

        if (parameter != null && parameter.ContainsKey("quality"))
        {
            m_inventoryInfo.Quality = int.Parse(parameter["quality"].ToString());
        }

        // The record passed to SetInventoryOwn shares this item's Slot list.
        CSRespondData.Equip Equip = new CSRespondData.Equip();
        Equip.id = m_inventoryInfo.m_id;
        Equip.lv = m_inventoryInfo.m_initLv;
        Equip.prop = m_inventoryInfo.m_prop;
        Equip.quality = m_inventoryInfo.Quality;
        Equip.slot = m_inventoryInfo.Slot;
        Equip.buffProperty = m_inventoryInfo.m_BuffProperty;
        Equip.buffSlot = m_inventoryInfo.m_BuffSlot;
        CSDatabase.instance.SetInventoryOwn(Equip, true);

        // Passing null snapshots plays the star animation without the before/after message.
        StarUpEffect(null,null,m_inventoryInfo.m_lv - 1);
        RefreshInfo(m_inventoryInfo, false);
        ResetMakerFragment();
        CSUIInventory.instance.RefreshEquipInfo();

        if (CSUIEquipAccessoryCombinePanel2.instance != null)
        {
            CSUIEquipAccessoryCombinePanel2.Hide();
        }
    }

    /// <summary>
    /// Hides the wait overlay and the confirmation panel, then handles the removal result. Listed
    /// codes show the localized "EquipDetachParts_" text; other non-zero codes show a generic
    /// message with the number. On 0 it deducts the response's "coin" from the currency chosen at
    /// request time, updates the removal cost table, and empties m_CurrentSlotIndex before
    /// refreshing.
    /// </summary>
    void DetachAccessoryResponse(int error, Hashtable parameter)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        m_DropAccessoryPanel.gameObject.SetActive(false);

        switch (error)
        {
            case 1002:
            case 1003:
            case 1005:
            case 1015:
            case 1019:
                {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipDetachParts_" + error.ToString()), 3f);
                    return;
                }

            default:                
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3f);
                break;

            case 0:
                if (m_inventoryInfo != null)
                {
                    m_UseToDropAccessoryGeneralCoin = 0;
                    m_UseToDropAccessoryVirtualCoin = 0;
                    int Cost = 0;
                    if (parameter.Contains("coin"))
                    {
                        Cost = int.Parse(parameter["coin"].ToString());
                    }

                    if (m_IsUseGeneralCoin)
                    {
                        CSDataCenter.m_PKHallRoad.Coin_General -= Cost;
                        CSUIJumpOutNumberPanel.ShowGeneralCoin(-Cost);
                    }
                    else
                    {
                        CSDataCenter.m_PKHallRoad.Coin_Virtual -= Cost;
                        CSUIJumpOutNumberPanel.ShowVirtualCoin(-Cost);
                    }

                    // The response's removal count is clamped to the last tier: with four tiers, a
                    // count of 7 becomes 3. The g_coin and v_coin values then overwrite that
                    // tier's general and virtual costs.
                    CSDatabase.CSCost Times = CSDatabase.instance.GetCost(CSDatabase.CostType.SlotRemove);
                    if (Times != null && parameter != null)
                    {
                        if (parameter.Contains("detach_parts_times"))
                        {
                            Times.m_Times = int.Parse(parameter["detach_parts_times"].ToString());
                            if (Times.m_Times >= Times.m_Value.Count)
                            {
                                Times.m_Times = Times.m_Value.Count - 1;
                            }
                        }

                        if (parameter.Contains("g_coin"))
                        {
                            Times.m_Value[Times.m_Times].m_Cost = int.Parse(parameter["g_coin"].ToString());
                        }

                        if (parameter.Contains("v_coin"))
                        {
                            Times.m_Value[Times.m_Times].m_Value = int.Parse(parameter["v_coin"].ToString());
                        }
                    }

                    m_inventoryInfo.Slot[m_CurrentSlotIndex] = string.Empty;
                    RefreshInfo(m_inventoryInfo, false);
                    if (CSUIRoleAttribute.instance != null)
                    {
                        CSUIRoleAttribute.instance.RefreshInfo();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Runs after quality-up confirmation. It snapshots the item for the result message and sends
    /// the advance request. Without a connection it builds a success table: the cost comes from the
    /// quality-up table, and the property totals are the installed accessories' values each
    /// multiplied by 1.22 (Jab 50 becomes 61). Only positive totals are added, under keys "1" to
    /// "8".
    /// </summary>
    void YesQualityUp()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        // Same field-by-field snapshot as in UpgradeStar_OK; the Slot list is copied so
        // RefreshDataAfterAnimation's slot clearing does not empty the snapshot.
        m_OrigianlEquip = new CSDatabase.InventoryInfo();
        m_OrigianlEquip.m_BrokenModel = m_inventoryInfo.m_BrokenModel;
        m_OrigianlEquip.m_buyPrice = m_inventoryInfo.m_buyPrice;
        m_OrigianlEquip.m_ClothType = m_inventoryInfo.m_ClothType;
        m_OrigianlEquip.m_CombineFrom = m_inventoryInfo.m_CombineFrom;
        m_OrigianlEquip.m_currentOwn = m_inventoryInfo.m_currentOwn;
        m_OrigianlEquip.m_dataType = m_inventoryInfo.m_dataType;
        m_OrigianlEquip.m_description = m_inventoryInfo.m_description;
        m_OrigianlEquip.m_dontOpen = m_inventoryInfo.m_dontOpen;
        m_OrigianlEquip.m_EquipBaseProperty = m_inventoryInfo.m_EquipBaseProperty;
        m_OrigianlEquip.m_equippedLevel = m_inventoryInfo.m_equippedLevel;
        m_OrigianlEquip.m_fromWhere = m_inventoryInfo.m_fromWhere;
        m_OrigianlEquip.m_icon = m_inventoryInfo.m_icon;
        m_OrigianlEquip.m_id = m_inventoryInfo.m_id;
        m_OrigianlEquip.m_initLv = m_inventoryInfo.m_initLv;
        m_OrigianlEquip.m_initQuality = m_inventoryInfo.m_initQuality;
        m_OrigianlEquip.m_levelAddition = m_inventoryInfo.m_levelAddition;
        m_OrigianlEquip.m_lv = m_inventoryInfo.m_lv;
        m_OrigianlEquip.m_model = m_inventoryInfo.m_model;
        m_OrigianlEquip.m_name = m_inventoryInfo.m_name;
        m_OrigianlEquip.m_prop = m_inventoryInfo.m_prop;
        m_OrigianlEquip.m_QualityMax = m_inventoryInfo.m_QualityMax;
        m_OrigianlEquip.m_Rare = m_inventoryInfo.m_Rare;
        m_OrigianlEquip.m_sellPrice = m_inventoryInfo.m_sellPrice;
        m_OrigianlEquip.m_SlotAccessoryRequires = m_inventoryInfo.m_SlotAccessoryRequires;
        m_OrigianlEquip.m_SlotQualityRequires = m_inventoryInfo.m_SlotQualityRequires;
        m_OrigianlEquip.m_sound = m_inventoryInfo.m_sound;
        m_OrigianlEquip.m_suitId = m_inventoryInfo.m_suitId;
        m_OrigianlEquip.m_ToFragmentAmount = m_inventoryInfo.m_ToFragmentAmount;
        m_OrigianlEquip.m_type = m_inventoryInfo.m_type;
        m_OrigianlEquip.Quality = m_inventoryInfo.Quality;
        m_OrigianlEquip.Slot = new List<string>();
        for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
        {
            m_OrigianlEquip.Slot.Add(m_inventoryInfo.Slot[i]);
        }

        Hashtable parameter = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            int VipQuality = 0;
            CSDatabase.CSCost VipQualityUpCost = CSDatabase.instance.GetCost(CSDatabase.CostType.EquipQualityUp);
            if (VipQualityUpCost != null && m_inventoryInfo.Quality < VipQualityUpCost.m_Value.Count)
            {
                VipQuality = VipQualityUpCost.m_Value[m_inventoryInfo.Quality].m_Cost;
            }
            parameter = new Hashtable();
            parameter.Add("res", 0);

            Hashtable prop = new Hashtable();
            CSPropertyValue propertyvalue = new CSPropertyValue();
            foreach (string accname in m_inventoryInfo.Slot)
            {
                if (!string.IsNullOrEmpty(accname))
                {
                    CSDataCenter.AddPropertyValue(propertyvalue, accname);
                }
            }
            propertyvalue.Jab *= 1.22f;
            propertyvalue.Hook *= 1.22f;
            propertyvalue.Upper *= 1.22f;
            propertyvalue.Vigor *= 1.22f;
            propertyvalue.Spirit *= 1.22f;
            propertyvalue.Defense_Jab *= 1.22f;
            propertyvalue.Defense_Hook *= 1.22f;
            propertyvalue.Defense_Upper *= 1.22f;
            if (propertyvalue.Jab > 0)
            {
                prop.Add("1", propertyvalue.Jab);
            }
            if (propertyvalue.Hook > 0)
            {
                prop.Add("2", propertyvalue.Hook);
            }
            if (propertyvalue.Upper > 0)
            {
                prop.Add("3", propertyvalue.Upper);
            }
            // Key "4" carries Spirit and "5" carries Vigor, the reverse of the order the panel
            // displays them in.
            if (propertyvalue.Spirit > 0)
            {
                prop.Add("4", propertyvalue.Spirit);
            }
            if (propertyvalue.Vigor > 0)
            {
                prop.Add("5", propertyvalue.Vigor);
            }
            if (propertyvalue.Defense_Jab > 0)
            {
                prop.Add("6", propertyvalue.Defense_Jab);
            }
            if (propertyvalue.Defense_Hook > 0)
            {
                prop.Add("7", propertyvalue.Defense_Hook);
            }
            if (propertyvalue.Defense_Upper > 0)
            {
                prop.Add("8", propertyvalue.Defense_Upper);
            }
            parameter.Add("prop", prop);

            parameter.Add("coin", VipQuality);
        }
        AdvancedEquipC2S.Send(m_inventoryInfo.m_id, parameter);
    }

    /// <summary>
    /// Hides the wait overlay and the confirmation panel, then handles the advance result. Listed
    /// codes show the localized "AdvancedEquip_" text; other non-zero codes show a generic message.
    /// On 0 it deducts coin, raises Quality by one and replaces m_prop with the returned
    /// dictionary; the snapshot keeps the old dictionary. The panel refresh waits until the
    /// animation has finished.
    /// </summary>
    void QualityUpResponse(int error, int coin, Dictionary<string, float> propdic)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        m_DropAccessoryPanel.gameObject.SetActive(false);

        switch (error)
        {
            case 1002:
            case 1003:
            case 1005:
            case 1015:
            case 1016:
                {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AdvancedEquip_" + error.ToString()), 3f);
                    return;
                }

            default:                
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3f);
                break;

            case 0:
                if (m_inventoryInfo != null)
                {
                    CSDataCenter.m_PKHallRoad.Coin_General -= coin;
                    CSUIJumpOutNumberPanel.ShowGeneralCoin(-coin);

                    ++m_inventoryInfo.Quality;
                    m_inventoryInfo.m_prop = propdic;
                    PlayQualityUpAnimation();
                }
                break;
        }
    }

    /// <summary>
    /// Closes the accessory, insert, source and detail panels; the plus-buff panel is left as it
    /// is.
    /// </summary>
    public void OnCloseOtherPanelClick()
    {
        if (CSUIEquipAccessoriesPanel.instance != null)
        {
            CSUIEquipAccessoriesPanel.instance.DropPanel();
        }
        if (CSUIEquipAccessoryInsertPanel.instance != null)
        {
            CSUIEquipAccessoryInsertPanel.instance.DropPanel();
        }
        if (m_FromWhereDataObject.gameObject.activeSelf)
        {
            HOTween.Kill(m_FromWhereDataObject);
            HOTween.To(m_FromWhereDataObject
                , 0.5f
                , new TweenParms()
                    .Prop("alpha", 0)
                    .Ease(EaseType.Linear)
                    .AutoKill(true)
                );

            HOTween.Kill(m_FromWhereDataObject.transform);
            HOTween.To(m_FromWhereDataObject.transform
                , 0.5f
                , new TweenParms()
                    .Prop("localPosition", new Vector3(270, 0, 0))
                    .Ease(EaseType.EaseInOutBack)
                    .OnComplete(delegate
                    {
                        m_FromWhereDataObject.gameObject.SetActive(false);
                    })
                    .AutoKill(true)
                );
        }
        if (CSUIEquipDetailPanel.isShow)
        {
            CSUIEquipDetailPanel.Hide();
        }
    }

    /// <summary>
    /// Pre-action copy of the item, taken by UpgradeStar_OK for owned items and by YesQualityUp,
    /// and passed to the star-up and quality-up messages. It stays null until the first snapshot
    /// and is cleared in OnDestroy.
    /// </summary>
    CSDatabase.InventoryInfo m_OrigianlEquip;
    /// <summary>
    /// Currency chosen by the latest removal request; DetachAccessoryResponse reads it to decide
    /// which balance the returned cost comes out of.
    /// </summary>
    bool m_IsUseGeneralCoin = true;
}
