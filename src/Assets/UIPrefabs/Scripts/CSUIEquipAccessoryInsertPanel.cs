/*
 * Shows one accessory's stats and lets the player either insert it into a slot of the selected
 * equipment or open the combine panel for its fragment. Static Show loads the panel prefab if no
 * instance exists, or reuses the live one, and calls BringPanel. BringPanel stores the equipment
 * and slot, calls RefreshInfo to rebuild the stat rows and button state, then tweens the panel in.
 * OnMakeClick sends an insert request when at least one copy is owned. InsertResponse is
 * subscribed only while the object is enabled; it handles the server reply, updates the local
 * count and slot, refreshes other open panels and closes through DropPanel, whose tween destroys
 * the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;

public class CSUIEquipAccessoryInsertPanel : MonoBehaviour
{
    /// <summary>
    /// Faded from alpha 0 to 1 on open and back to 0 on close.
    /// </summary>
    [SerializeField]
    UIPanel m_panel;
    /// <summary>
    /// Slid in from x = 1000 to the origin on open and back out on close.
    /// </summary>
    [SerializeField]
    Transform m_contents;

    /// <summary>
    /// Parent of every cloned stat row; row positions are local to it.
    /// </summary>
    [SerializeField]
    Transform m_CenterTransform;
    /// <summary>
    /// Template row, hidden in Awake and cloned once per nonzero base stat.
    /// </summary>
    [SerializeField]
    CSUIAttributeValueItem m_AttributeItem;
    /// <summary>
    /// Template for derived-stat rows, hidden in Awake and cloned by AddEquipDetailAttribute.
    /// </summary>
    [SerializeField]
    CSUIEquipDetailAttributeContent2 m_ContenItem2;
    [SerializeField]
    CSItemObject m_itemObject;

    [SerializeField]
    UILabel m_ItemName;
    [SerializeField]
    UILabel m_ItemOwnCount;
    [SerializeField]
    GameObject m_Button;
    [SerializeField]
    GameObject m_ButtonGlow;
    [SerializeField]
    UILabel m_ButtonText;
    [SerializeField]
    UISprite m_ButtonBG;
    /// <summary>
    /// Backdrop shown and hidden together with the item-source popup below.
    /// </summary>
    [SerializeField]
    GameObject m_FromWhereMask;
    [SerializeField]
    UIPanel m_FromWhereDataObject;
    [SerializeField]
    CSFragmentFromWhereManager m_FragmentFromWhereManager;

    /// <summary>
    /// Index into both CSUIEquipInfoPanel's m_componentSlots and the equipment's Slot array; set by
    /// BringPanel or ChangeEquipSlotIndex.
    /// </summary>
    int m_SlotIndex;
    CSDatabase.ItemInfo m_itemInfo;
    List<CSUIAttributeValueItem> m_AttributeItems = new List<CSUIAttributeValueItem>();
    List<CSUIEquipDetailAttributeContent2> m_ContentItem2s = new List<CSUIEquipDetailAttributeContent2>();
    /// <summary>
    /// Equipment that receives the accessory; when null, OnMakeClick sends nothing even if the item
    /// is owned.
    /// </summary>
    CSDatabase.InventoryInfo m_NowSelecetedEquipment;

    /// <summary>
    /// Vertical spacing: base row i sits at y = -50 * i. Derived rows start below all base rows and
    /// step 60 (twice the value below), so with 3 base rows the second derived row sits at -150 -
    /// 60 = -210.
    /// </summary>
    float m_DeltaPropertyEach = 50;
    float m_DeltaProperty2Each = 30;

    // singleton reference
    public static CSUIEquipAccessoryInsertPanel instance { get; private set; }
    /// <summary>
    /// True whenever an instance exists, even while it is inactive, because Awake assigns instance
    /// before deactivating the object.
    /// </summary>
    public static bool isShow { get { return instance != null; } }

    /// <summary>
    /// Hides the templates so only clones appear, starts the popup and glow hidden, and keeps the
    /// panel inactive until BringPanel activates it.
    /// </summary>
    void Awake()
    {
        instance = this;

        m_AttributeItem.gameObject.SetActive(false);
        m_ContenItem2.gameObject.SetActive(false);

        m_FromWhereDataObject.gameObject.SetActive(false);
        m_FromWhereMask.SetActive(false);
        m_ButtonGlow.SetActive(false);

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means only an enabled panel reacts to insert
    /// replies, and re-enabling never adds a second handler.
    /// </summary>
    void OnEnable()
    {
        EquipInsertPartsS2C.onRespond += InsertResponse;
    }

    void OnDisable()
    {
        EquipInsertPartsS2C.onRespond -= InsertResponse;
    }

    /// <summary>
    /// Destroys the cloned rows. instance is cleared only if it still points here, so another
    /// panel's reference is left alone.
    /// </summary>
    void OnDestroy()
    {
        if (m_AttributeItems != null)
        {
            for (int i = 0; i < m_AttributeItems.Count; ++i)
            {
                Destroy(m_AttributeItems[i].gameObject);
                m_AttributeItems[i] = null;
            }
            m_AttributeItems.Clear();
            m_AttributeItems = null;
        }
        if (m_ContentItem2s != null)
        {
            for (int i = 0; i < m_ContentItem2s.Count; ++i)
            {
                Destroy(m_ContentItem2s[i].gameObject);
                m_ContentItem2s[i] = null;
            }
            m_ContentItem2s.Clear();
            m_ContentItem2s = null;
        }

        if (instance == this)
        {
            instance = null;
        }
    }
    /// <summary>
    /// Zero values return _index unchanged, so shown rows stay contiguous. For example, Jab 0 then
    /// Hook 12 puts Hook in row 0 and returns 1. An existing row at _index is reused; otherwise the
    /// template is cloned.
    /// </summary>
    int AddAttributeValueItem(int value, int _index, CSDatabase.PropertyCode PropertyCode, string text)
    {
		if(value == 0)
		{
			return _index;
		}
		
        CSUIAttributeValueItem _Item = null;
        if (_index < m_AttributeItems.Count)
        {
            _Item = m_AttributeItems[_index];
        }
        else
        {
            GameObject _object = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
            _object.SetActive(true);
            // Position is only set on a fresh clone; a reused row keeps its original position.
            _object.transform.parent = m_CenterTransform;
            _object.transform.localScale = Vector3.one;
            _object.transform.localPosition = Vector3.down * m_DeltaPropertyEach * _index;
            _Item = _object.GetComponent<CSUIAttributeValueItem>();
            m_AttributeItems.Add(_Item);
        }

        _Item.ShowIcon(PropertyCode, 0, -1, false);
        // Text is the localized stat name, then a color tag, " + 12" for a value of 12, and the
        // NGUI close tag "[-]".
        _Item.m_PropertyValue.text = Localization.Get(text) + CSMessage.s_Color + " + " + value.ToString() + "[-]";
        ++_index;

        return _index;
    }
    /// <summary>
    /// _index is the number of base rows and only shifts the row vertically; _index2 is the slot
    /// among derived rows and is returned incremented, or unchanged when value is 0.
    /// </summary>
    int AddEquipDetailAttribute(float value, int _index, int _index2, string text1, string text2, float multiValue, bool IsLimit = false, float LimitValue = 0)
    {
        if (value == 0)
        {
            return _index2;
        }
        CSUIEquipDetailAttributeContent2 _Item = null;
        if (_index2 < m_ContentItem2s.Count)
        {
            _Item = m_ContentItem2s[_index2];
        }
        else
        {
            GameObject _object = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
            _object.SetActive(true);
            _object.transform.parent = m_CenterTransform;
            _object.transform.localScale = Vector3.one;
            _object.transform.localPosition = Vector3.down * m_DeltaPropertyEach * _index + Vector3.down * (m_DeltaProperty2Each * 2) * _index2;
            _Item = _object.GetComponent<CSUIEquipDetailAttributeContent2>();
            m_ContentItem2s.Add(_Item);
        }
        _Item.m_PropertyName.text = Localization.Get(text1);
        // Example: CritLV 10 * 0.25 = 2.5 is truncated to 2. BloodReply 30 * 0.02 = 0.6 is raised
        // to the limit 1 because IsLimit is set.
        float _result = value * multiValue;
        if (IsLimit)
        {
            if (_result < LimitValue)
            {
                _result = LimitValue;
            }
        }
        string _text = Localization.Get(text2);
        // The localized template's "##" receives the integer result; the label reads as the raw
        // value, " = ", then the filled text.
        _text = _text.Replace("##", ((int)_result).ToString());
        _Item.m_PropertyValue.text = ((int)value).ToString() + " = " + _text;

        ++_index2;
        return _index2;
    }

    /// <summary>
    /// Destroys every previous row first, so each call rebuilds the list from scratch with fresh
    /// clones.
    /// </summary>
    public void RefreshInfo(string itemid)
    {
        for (int i = 0; i < m_AttributeItems.Count; ++i)
        {
            Destroy(m_AttributeItems[i].gameObject);
            m_AttributeItems[i] = null;
        }
        m_AttributeItems.Clear();
        for (int i = 0; i < m_ContentItem2s.Count; ++i)
        {
            Destroy(m_ContentItem2s[i].gameObject);
        }
        m_ContentItem2s.Clear();

        m_itemInfo = CSDatabase.instance.GetItemInfoById(itemid);
        m_itemObject.SetData(m_itemInfo.m_id, 0, null, null, false, false, true);
        m_itemObject.m_Pic.color = Color.white;
        m_ItemName.text = m_itemInfo.m_name;
        // The owned amount is inserted in green in place of "##" in the localized description.
        string _text = "[FFDC00]" + Localization.Get("Store_OwnDescription") + "[-]";
        _text = _text.Replace("##", "[00FF00]" + m_itemInfo.Amount.ToString() + "[-]");
        m_ItemOwnCount.text = _text;

        CSPropertyValue _PropertyValue = CSDataCenter.GetComponentPropertyValue(m_itemInfo.m_id);

        // After the eight calls, _Index equals the number of nonzero base stats; it is then passed
        // on so derived rows are laid out below them.
        int _Index = 0;
        _Index = AddAttributeValueItem((int)_PropertyValue.Jab, _Index, CSDatabase.PropertyCode.Jab, "JabAttackPower");
        _Index = AddAttributeValueItem((int)_PropertyValue.Hook, _Index, CSDatabase.PropertyCode.Hook, "HookAttackPower");
        _Index = AddAttributeValueItem((int)_PropertyValue.Upper, _Index, CSDatabase.PropertyCode.Upper, "UpperCutAttackPower");
        _Index = AddAttributeValueItem((int)_PropertyValue.Vigor, _Index, CSDatabase.PropertyCode.Vigor, "VigorPower");
        _Index = AddAttributeValueItem((int)_PropertyValue.Spirit, _Index, CSDatabase.PropertyCode.Spirit, "SpiritPower");
        _Index = AddAttributeValueItem((int)_PropertyValue.Defense_Jab, _Index, CSDatabase.PropertyCode.Defense_Jab, "DefendJabPower");
        _Index = AddAttributeValueItem((int)_PropertyValue.Defense_Hook, _Index, CSDatabase.PropertyCode.Defense_Hook, "DefendHookPower");
        _Index = AddAttributeValueItem((int)_PropertyValue.Defense_Upper, _Index, CSDatabase.PropertyCode.Defense_Upper, "DefendUpperCutPower");

        int _Index2 = 0;
        _Index2 = AddEquipDetailAttribute(_PropertyValue.CritLV, _Index, _Index2, "CriticalLevel", "AddPercentage", 0.25f);
        _Index2 = AddEquipDetailAttribute(_PropertyValue.CritDamage, _Index, _Index2, "CriticalDamageLevel", "AddDamagePercentage", 0.5f);
        _Index2 = AddEquipDetailAttribute(_PropertyValue.BloodReply, _Index, _Index2, "CriticalDamageLevel", "AddDamagePercentage", 0.02f, true, 1);

        // With no fragment to combine from, the button is hidden and the method returns before the
        // source manager and button text are set.
        CSDatabase.FragmentInfo _Fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
        if (_Fragment == null)
        {
            m_Button.SetActive(false);
            return;
        }

        m_Button.SetActive(true);
        // Hidden again when the slot already holds an item. This dereferences
        // CSUIEquipInfoPanel.instance, so that panel must be loaded.
        if (CSUIEquipInfoPanel.instance.m_componentSlots[m_SlotIndex].itemInfo != null)
        {
            m_Button.SetActive(false);
        }

        m_FragmentFromWhereManager.SetData(_Fragment.m_id);
        // Owned items get a glowing "Equip" button. Otherwise the label is "Makeup" and glows only
        // when the fragment count reaches m_condition[0]; with a condition of 5 and 3 fragments
        // there is no glow.
        if (m_itemInfo.Amount >= 1)
        {
            m_ButtonGlow.SetActive(true);
            m_ButtonText.text = Localization.Get("Equip");
        }
        else
        {
            if (_Fragment.Amount >= _Fragment.m_condition[0])
            {
                m_ButtonGlow.SetActive(true);
            }
            else
            {
                m_ButtonGlow.SetActive(false);
            }
            m_ButtonText.text = Localization.Get("Makeup");
        }
    }
    /// <summary>
    /// Switches the slot while keeping the same equipment. RefreshInfo repeats the item lookup, so
    /// the assignment here is overwritten.
    /// </summary>
    public void ChangeEquipSlotIndex(int index, string itemid)
    {
        m_SlotIndex = index;
        m_itemInfo = CSDatabase.instance.GetItemInfoById(itemid);
        RefreshInfo(itemid);
    }

    //外部呼叫
    public static void Show(CSDatabase.InventoryInfo inventory, string itemid, int slotindex)
    {
        // With no instance, the panel is loaded by name and the callback sets it up; otherwise the
        // existing panel is refreshed in place.
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceEquipAccessoryInsert",
                delegate(GameObject go)
                {
                    go.transform.localScale = Vector3.one;
                    instance = go.GetComponent<CSUIEquipAccessoryInsertPanel>();

                    instance.BringPanel(inventory, itemid, slotindex);
                }
            );
        }
        else
        {
            instance.BringPanel(inventory, itemid, slotindex);
        }
    }

    /// <summary>
    /// Activation comes first so the panel is visible for the tweens. Alpha and position are reset
    /// before tweening, so every open starts from transparent and offscreen.
    /// </summary>
    void BringPanel(CSDatabase.InventoryInfo inventory, string itemid, int slotindex)
    {
        this.gameObject.SetActive(true);
        m_NowSelecetedEquipment = inventory;
        m_SlotIndex = slotindex;

        RefreshInfo(itemid);

        m_panel.alpha = 0;
        // Kill stops any tween still running on the same target, such as a close in progress, so
        // two tweens do not fight over alpha or position.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.25f, new TweenParms().Prop("alpha", 1f, false).Ease(EaseType.Linear).AutoKill(true));

        m_contents.localPosition = new Vector3(1000, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.25f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0), false).Ease(EaseType.EaseOutBack).AutoKill(true).OnComplete(() =>
        {
            // The tutorial step runs only after the slide-in has finished.
            CSTutorialManager.Instance.DoTutorial(null);
        }));
    }

    /// <summary>
    /// Fades and slides out over 0.25 s, then destroys the object. OnDestroy then clears instance,
    /// so the next Show loads a new panel.
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.25f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.25f, new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0), false).Ease(EaseType.EaseOutBack).OnComplete
                                                          (() => {
                                                              Destroy(this.gameObject);
                                                          })
                                                          .AutoKill(true));
        if (CSUIEquipInfoPanel.instance != null)
        {
            // Clears the temporary slot text that the equip info panel shows.
            CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text = string.Empty;
        }
    }

    /// <summary>
    /// Opens the item-source popup with the same fade-and-slide pattern as the main panel but over
    /// 0.5 s, and resets its scroll view to the start.
    /// </summary>
    public void OnSourceClick()
    {
        m_FromWhereDataObject.gameObject.SetActive(true);
        m_FromWhereMask.SetActive(true);

        m_FromWhereDataObject.alpha = 0;
        HOTween.Kill(m_FromWhereDataObject);
        HOTween.To(m_FromWhereDataObject, 0.5f, new TweenParms().Prop("alpha", 1f, false).Ease(EaseType.Linear).AutoKill(true));

		m_FragmentFromWhereManager.m_ScrollView.ResetPosition ();

        m_FromWhereDataObject.transform.localPosition = new Vector3(1000, 0, 0);
		HOTween.Kill(m_FromWhereDataObject.transform);
		HOTween.To(m_FromWhereDataObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0), false).Ease(EaseType.EaseOutBack).AutoKill(true));
    }

    /// <summary>
    /// The popup and its mask are deactivated only in OnComplete, so they stay visible while
    /// sliding out.
    /// </summary>
    public void DropSourcePanel()
    {
        HOTween.Kill(m_FromWhereDataObject);
        HOTween.To(m_FromWhereDataObject, 0.5f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
        HOTween.Kill(m_FromWhereDataObject.transform);
        HOTween.To(m_FromWhereDataObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0), false).Ease(EaseType.EaseOutBack).OnComplete
                                                          (() => {
                                                              m_FromWhereDataObject.gameObject.SetActive(false);
                                                              m_FromWhereMask.SetActive(false);
                                                          })
                                                          .AutoKill(true));
    }

    public void OnMakeClick()
    {
        if (m_itemInfo == null)
            return;

        CSTutorialManager.Instance.Click(float.MaxValue);

        // An owned item triggers an insert request; the wait indicator stays up until
        // InsertResponse hides it.
        if (m_itemInfo.Amount >= 1)
        {
            if (m_NowSelecetedEquipment != null)
            {
                CSMessageWaitServer.s_instance.SetVisible(true);
                Hashtable _Pseudo = null;
                // Without a connection, a Hashtable with "res" = 0 is passed to Send; with a
                // connection, null is passed.
                if (CSNetworkManager.s_NowNetwork.m_Connection == false)
                {
                    _Pseudo = new Hashtable();
                    _Pseudo.Add("res", 0);
                }
                EquipInsertPartsC2S.Send(m_SlotIndex, m_NowSelecetedEquipment.m_id, m_itemInfo.m_id, _Pseudo);
            }
        }
        else
        {
            // When the item is not owned, the button toggles the combine panel: it closes the
            // panel if shown, otherwise opens it for this item's fragment.
            CSDatabase.FragmentInfo _Fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
            if (_Fragment != null)
            {
                if (CSUIEquipAccessoryCombinePanel2.isShow)
                {
                    CSUIEquipAccessoryCombinePanel2.instance.DropPanel();
                }
                else
                {
						CSUIEquipAccessoryCombinePanel2.Show(_Fragment);
                }
            }
        }
    }

    /// <summary>
    /// Hides the wait indicator and advances and ends the tutorial whatever the result code.
    /// </summary>
    void InsertResponse(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSTutorialManager.Instance.DoTutorial(null);
        CSTutorialManager.Instance.TutorialEnd(false);

        switch (error)
        {
            case 1002:
            case 1003:
            case 1005:
            case 1015:
                // These four codes have their own localized text under "EquipInsertParts_" plus
                // the code; any other nonzero code shows a generic message containing the code.
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipInsertParts_" + error.ToString()), 3);
                break;

			default:
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3);
				break;
				
            // On success, decrements the local owned count, writes the item id into the equipment
            // slot, refreshes any open related panels and closes this one.
            case 0:
                {
                    m_itemInfo.Amount--;
                    m_NowSelecetedEquipment.Slot[m_SlotIndex] = m_itemInfo.m_id;
                    if (CSUIEquipInfoPanel.instance != null)
                    {
                        CSUIEquipInfoPanel.instance.PlayInsertAnimation(m_SlotIndex);
                    }

                    if (CSUIRoleAttribute.instance != null)
                    {
                        CSUIRoleAttribute.instance.RefreshInfo();
                    }
                    if (CSUIInventory.instance != null)
                    {
                        CSUIInventory.instance.RefreshEquipInfo();
                    }
                    DropPanel();
                }
                break;
        }
    }

    public void OnCloseClick()
    {
        // Closing goes through the equip info panel, whose instance is dereferenced without a
        // check.
        CSUIEquipInfoPanel.instance.OnCloseOtherPanelClick();
    }
}
