/*
 * Shows a sliding detail panel for the equipment that a storehouse fragment maps to, and tracks it
 * as one static instance. Show loads the panel prefab through CSUIsManager when no instance
 * exists, or reuses the live one. BringPanel then activates the panel, fills it through
 * RefreshInfo and tweens it in. DropPanel, also reached through Hide, tweens it out and destroys
 * the object, and OnDestroy clears the static reference so the next Show loads a fresh copy.
 * RefreshInfo lays out stacked blocks from the top down: per-level growth rows, stat formula rows,
 * crit and recovery rows, then the suit section. Rows are cloned from inactive templates, pooled
 * in lists, reused by position on each refresh, and hidden rather than destroyed when surplus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;


/// <summary>
/// The static instance holds at most one panel at a time. isShow is true from the moment instance
/// is assigned until OnDestroy clears it, which includes the whole fade-out run by DropPanel.
/// </summary>
public class CSUIStoreHouseEquipDetailPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and again in Show's load callback, and cleared in OnDestroy only when it still
    /// points at the panel being destroyed.
    /// </summary>
    public static CSUIStoreHouseEquipDetailPanel instance { get; private set; }
    public static bool isShow { get { return instance != null; } }
    /// <summary>
    /// Printed height of the introduction label that needs no shift. Any extra printed height
    /// pushes the property block down by the difference, and a shorter text pulls it up.
    /// </summary>
    float m_propertyInfoBaseDelta = 22;
    [SerializeField]
    UIPanel m_panel;
    [SerializeField]
    Transform m_contents;
    [SerializeField]
    UILabel m_equipedLimits;
    [SerializeField]
    UILabel m_introduction;
    [SerializeField]
    UILabel m_propertiesDescription;
    [SerializeField]
    UILabel m_suitDescription;
    [SerializeField]
    UISprite[] m_partIcons;
    [SerializeField]
    Transform m_propertyInfos;
    [SerializeField]
    Transform m_suitInfos;
    [SerializeField]
    GameObject m_itemListEntry;
    [SerializeField]
    Transform m_itemParent;
    [SerializeField]
    CSFragmentFromWhereManager m_FragmentFromWhereManager;
    [SerializeField]
    UIScrollView m_scrollview;

    [SerializeField]
    Transform m_PropertyTransform;
    [SerializeField]
    GameObject m_SplitLine;
    /// <summary>
    /// Pool of growth rows cloned from m_AttributeItem. Entry n sits n × m_DeltaPropertyEach below
    /// the origin of m_PropertyTransform, and entries past the current row count are deactivated,
    /// not destroyed.
    /// </summary>
    List<CSUIAttributeValueItem> m_AttributeItems = new List<CSUIAttributeValueItem>();
    [SerializeField]
    private CSUIAttributeValueItem m_AttributeItem;


    /// <summary>
    /// Pool of formula rows cloned from m_ContenItem. Rows are indexed from zero in the order
    /// nonzero stats are found, so the same stat can land in a different pooled row from one
    /// refresh to the next.
    /// </summary>
    List<CSUIEquipDetailAttributeContent> m_ContentItems = new List<CSUIEquipDetailAttributeContent>();
    /// <summary>
    /// Vertical step between growth rows and between formula rows. It is also the unit for the
    /// offsets of the split line, the formula header and the suit section.
    /// </summary>
    float m_DeltaPropertyEach = 50; //攻击属性
    [SerializeField]
    CSUIEquipDetailAttributeContent m_ContenItem;

    /// <summary>
    /// Pool of crit and recovery rows cloned from m_ContenItem2. RefreshInfo checks only three
    /// stats, so this list never grows past three entries.
    /// </summary>
    List<CSUIEquipDetailAttributeContent2> m_ContentItem2s = new List<CSUIEquipDetailAttributeContent2>();
    [SerializeField]
    CSUIEquipDetailAttributeContent2 m_ContenItem2;
    /// <summary>
    /// Vertical step between crit and recovery rows, which start below the last formula row.
    /// </summary>
    float m_DeltaProperty2Each = 30;//暴击属性

    [SerializeField]
    Transform m_Formula;//加成公式

    /// <summary>
    /// Assigned by RefreshInfo once the equipment lookup succeeds, and read again for the
    /// introduction text and the suit lookup.
    /// </summary>
    CSDatabase.InventoryInfo m_inventoryInfo;
    /// <summary>
    /// Parent object of each part icon, filled in Awake. Toggling the parent hides the whole icon
    /// slot and not only the sprite.
    /// </summary>
    GameObject[] m_partIconParent;
    /// <summary>
    /// Single item preview, created on the first successful refresh and re-initialised on every
    /// later one.
    /// </summary>
    CSUIItemListEntry m_ItemEntry;
    /// <summary>
    /// Baselines captured in Awake before any refresh moves these transforms, so every refresh
    /// offsets from the designed layout and not from the previous result.
    /// </summary>
    Vector3 m_propertyInfoStartPosition;
    Vector3 m_suitInfoStartPosition;

    /// <summary>
    /// BBCode color prefix built from the introduction label's designed color. RefreshInfo prepends
    /// it to the description text.
    /// </summary>
    String m_Color;

    /// <summary>
    /// Caches layout baselines and template state, then hides the panel until BringPanel activates
    /// it.
    /// </summary>
    void Awake()
    {
        instance = this;
        // The designed color now travels as a text prefix, and the label tint is reset to white.
        m_Color= CSColor.GetBBCode(m_introduction.color);
        m_introduction.color = Color.white;
        // Each icon's parent is cached once, so icon slots can later be shown and hidden without
        // walking the hierarchy.
        m_partIconParent = new GameObject[m_partIcons.Length];
        for(int i = 0 ; i< m_partIcons.Length;i++)
        {
            m_partIconParent[i] = m_partIcons[i].transform.parent.gameObject;
        }
        m_propertyInfoStartPosition = m_propertyInfos.localPosition;
        m_suitInfoStartPosition = m_suitInfos.localPosition;
        // The templates stay inactive and are only used as sources for cloning. Each clone is
        // activated explicitly when it is created.
        m_AttributeItem.gameObject.SetActive(false);
        m_ContenItem.gameObject.SetActive(false);
        m_ContenItem2.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the preview and every pooled clone. It then clears the static reference only if it
    /// is still this panel, so a newer panel registered by its own Awake is not wiped.
    /// </summary>
    void OnDestroy()
    {
        if (m_ItemEntry != null)
        {
            GameObject.Destroy(m_ItemEntry.gameObject);
            m_ItemEntry = null;
        }
        for(int i=0;i<m_AttributeItems.Count;i++)
        {
            GameObject.Destroy(m_AttributeItems[i].gameObject);
            m_AttributeItems[i] = null;
        }
        m_AttributeItems.Clear();
        m_AttributeItems = null;

        for (int i = 0; i < m_ContentItems.Count; i++)
        {
            GameObject.Destroy(m_ContentItems[i].gameObject);
            m_ContentItems[i] = null;
        }
        m_ContentItems.Clear();
        m_ContentItems = null;

        for (int i = 0; i < m_ContentItem2s.Count; i++)
        {
            GameObject.Destroy(m_ContentItem2s[i].gameObject);
            m_ContentItem2s[i] = null;
        }
        m_ContentItem2s.Clear();
        m_ContentItem2s = null;

        m_inventoryInfo = null;
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Fills every section from the equipment that the fragment names in m_correspondingEquipment.
    /// If that lookup or the preview creation fails, the method returns early and the panel keeps
    /// whatever the previous refresh showed. Vertical placement is cumulative: each block's
    /// position depends on the row counts above it. For that reason the growth rows, formula rows,
    /// crit rows and suit section must be filled in this order.
    /// </summary>
    void RefreshInfo(CSDatabase.FragmentInfo fragmentinfo)
    {
        CSDatabase.InventoryInfo inventoryInfo =  CSDatabase.instance.GetInventoryInfoById(fragmentinfo.m_correspondingEquipment);
        if (inventoryInfo == null)
        {
            return;
        }
        // The preview is created lazily. If the cloned prefab lacks CSUIItemListEntry, the clone
        // is destroyed and the refresh stops, and the next refresh tries again.
        if (m_ItemEntry == null)
        {
            GameObject instanceItemEntry = GameObject.Instantiate(m_itemListEntry) as GameObject;
            if (instanceItemEntry == null)
            {
                return;
            }
            m_ItemEntry = instanceItemEntry.GetComponent<CSUIItemListEntry>();
            if (m_ItemEntry == null)
            {
                GameObject.Destroy(instanceItemEntry);
                return;
            }
            instanceItemEntry.transform.parent = m_itemParent.transform;
            instanceItemEntry.transform.localPosition = new Vector3(0, 0);
            instanceItemEntry.transform.localScale = Vector3.one;
            // The preview has its BoxCollider removed so that the cloned list entry does not
            // receive touches inside this panel.
            UnityEngine.Object.Destroy(instanceItemEntry.GetComponent<BoxCollider>());
        }
        m_ItemEntry.Init(inventoryInfo, false);
        m_inventoryInfo = inventoryInfo;
        // The requirement line takes one color when the player's level meets or exceeds
        // m_equippedLevel and the other color when it does not.
        string istr = CSDataCenter.m_PKRoleInfo.LV >= inventoryInfo.m_equippedLevel ? CSColor.GetBBCode(0,60,0) : CSColor.GetBBCode(255,60,153);
        String lvstr = Localization.Get("Boxer LV Req:");
        // The arguments are placed color, label, level. For a requirement of 20 the text is the
        // chosen color tag, then the localized "Boxer LV Req:" text, then 20.
        m_equipedLimits.text = string.Format("{1}{2}{0}", inventoryInfo.m_equippedLevel,istr,lvstr);
        m_introduction.text = m_Color+m_inventoryInfo.m_description;
        // For example, a description that prints 64 units tall gives 64 - 22 = 42, so
        // m_propertyInfos moves 42 units below its start. A one-line text shorter than 22 units
        // gives a negative offset and moves the block up.
        float verticalOffset = m_introduction.printedSize.y - m_propertyInfoBaseDelta;
        m_propertyInfos.localPosition = new Vector3(m_propertyInfoStartPosition.x, m_propertyInfoStartPosition.y - verticalOffset);

        // m_lv counts from 1. A level of 0 or below is clamped to the first row of
        // m_levelAddition.
        int levelIndex = inventoryInfo.m_lv - 1;
        if (levelIndex < 0) levelIndex = 0;

        int propertyIndex = 0;
        // One growth multiplier per stat, in the order Jab, Hook, Upper, Spirit, Vigor,
        // Defense_Jab, Defense_Hook, Defense_Upper. Entries absent from the level row stay 0, and
        // the formula rows below read them by these fixed indexes.
        float[] kValues = new float[8];
        for (int i = 0; i < kValues.Length; i++)
        {
            kValues[i] = 0;
        }
        // Each entry of the level row either gets a visible growth row or is only recorded in
        // kValues. Example row [1.2, 0, 1, 0, 0, 1, 1.5, 1]: rows appear for Jab 1.2, Upper 1 and
        // Defense_Hook 1.5, so propertyIndex ends at 3.
        for (int i = 0; i < inventoryInfo.m_levelAddition[levelIndex].Count; i++)
        {
            // Entries 0 to 4 show when they are at least 1, with the value in the gold tag.
            if (i <= 4 && inventoryInfo.m_levelAddition[levelIndex][i] >= 1)
            {
                CSUIAttributeValueItem item = null;
                // Pooled rows are reused by display position, so a refresh with fewer rows than
                // the last one rewrites only the leading rows.
                if (propertyIndex < m_AttributeItems.Count)
                {
                    item = m_AttributeItems[propertyIndex];
                }
                else
                {
                    GameObject instanceGO_AttributeItem = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
                    instanceGO_AttributeItem.SetActive(true);
                    instanceGO_AttributeItem.transform.parent = m_PropertyTransform;
                    instanceGO_AttributeItem.transform.localScale = Vector3.one;
                    item = instanceGO_AttributeItem.GetComponent<CSUIAttributeValueItem>();
                    // When the clone lacks the component, it is dropped and this stat is skipped
                    // without advancing propertyIndex, so the next row takes its slot.
                    if (item == null)
                    {
                        GameObject.Destroy(instanceGO_AttributeItem);
                        continue;
                    }
                    m_AttributeItems.Add(item);
                }
                // Row n is placed n × 50 below the origin, for example 0, -50 and -100 for three
                // rows.
                item.transform.localPosition = Vector3.down * m_DeltaPropertyEach * propertyIndex;
                switch (i)
                {
                    case 0:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Jab, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Jab"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 1:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Hook, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_Hook"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 2:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Upper, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_UpperCut"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 3:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Spirit, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Spirit"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 4:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Vigor, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Vigor"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 5:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Jab_Grow_Defense"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 6:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Hook_Grow_Defense"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 7:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("UpperCut_Grow_Defense"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                }
                // The multiplier is recorded even when it is displayed, because the formula rows
                // read kValues and not the growth rows.
                kValues[i] = inventoryInfo.m_levelAddition[levelIndex][i];
                item.m_PropertyValue.color = Color.white;
                propertyIndex++;
            }
            else if (i <= 7 && inventoryInfo.m_levelAddition[levelIndex][i] > 1)
            {
                CSUIAttributeValueItem item = null;
                if (propertyIndex < m_AttributeItems.Count)
                {
                    item = m_AttributeItems[propertyIndex];
                }
                else
                {
                    GameObject instanceGO_AttributeItem = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
                    instanceGO_AttributeItem.SetActive(true);
                    instanceGO_AttributeItem.transform.parent = m_PropertyTransform;
                    instanceGO_AttributeItem.transform.localScale = Vector3.one;
                    item = instanceGO_AttributeItem.GetComponent<CSUIAttributeValueItem>();
                    if (item == null)
                    {
                        GameObject.Destroy(instanceGO_AttributeItem);
                        continue;
                    }
                    m_AttributeItems.Add(item);
                }
                item.transform.localPosition = Vector3.down * m_DeltaPropertyEach * propertyIndex;
                switch (i)
                {
                    case 0:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Jab, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Jab"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 1:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Hook, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Hook"),  inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 2:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Upper, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_UpperCut"),inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 3:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Spirit, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Spirit"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 4:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Vigor, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Vigor"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 5:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Jab_Grow_Defense"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 6:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Hook_Grow_Defense"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                    case 7:
                        {
                            item.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, 0);
                            item.m_PropertyValue.text = String.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("UpperCut_Grow_Defense"), inventoryInfo.m_levelAddition[levelIndex][i]);
                        }
                        break;
                }
                kValues[i] = inventoryInfo.m_levelAddition[levelIndex][i];
                item.m_PropertyValue.color = Color.white;
                propertyIndex++;
            }
            else
            {
                // Hidden entries still feed kValues, so a formula row can show a multiplier that
                // has no growth row of its own.
                kValues[i] = inventoryInfo.m_levelAddition[levelIndex][i];
            }
        }
        // Rows left over from a longer earlier refresh are deactivated.
        for (int i = 0; i < m_AttributeItems.Count; i++)
        {
            m_AttributeItems[i].gameObject.SetActive(i < propertyIndex);
        }
        // With growth rows, the split line goes under the last row. For 3 rows it sits at 10 - 150
        // = -140, the formula header at 10 - 175 = -165, and the first formula row at 10 - 50 ×
        // 4.5 = -215. With no rows, the split line is hidden and the base lifts to 35, so the
        // header sits at 35 - 25 = 10 and the first formula row at 35 - 75 = -40.
        Vector3 delta = Vector3.up * 10;
        if (propertyIndex <= 0)
        {
            m_SplitLine.SetActive(false);
            delta = Vector3.up * 35;
        }
        else
        {
            m_SplitLine.SetActive(true);
            m_SplitLine.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach*propertyIndex;
        }
        m_Formula.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 0.5f);
        // basicprop combines the equipment's base property and attribute values. Its per-stat
        // value is the middle number of each formula row.
        CSPropertyValue basicprop = new CSPropertyValue();
        basicprop.Add(inventoryInfo.m_EquipBaseProperty);
        CSPropertyValue attributeprop = new CSPropertyValue();
        attributeprop.AddAttribute(inventoryInfo.m_prop);
        CSPropertyValue slotprop = new CSPropertyValue();
        foreach (string slot in inventoryInfo.Slot)
        {
            if (!string.IsNullOrEmpty(slot))
            {
                CSDataCenter.AddPropertyValue(slotprop, slot);
            }
        }
        basicprop.Add(attributeprop);
        CSUIEquipDetailAttributeContent instanceContentItem = null;
        // Formula rows continue the row count of the growth block. propertyIndex - contentStart is
        // the zero-based slot into m_ContentItems.
        int contentStart = propertyIndex;
        // The left-hand number of each formula row comes from CSDataCenter for this equipment id
        // with 0 as the second argument. The code does not compute it from basicprop or kValues;
        // it only places them side by side.
        CSPropertyValue _itembaseprop = CSDataCenter.GetEquipmentPropertyValue(inventoryInfo.m_id, 0);
        // Only stats with a nonzero value from CSDataCenter get a formula row, and they are
        // checked in the fixed stat order.
        if (_itembaseprop.Jab != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                // This first position is provisional. Every active formula row is repositioned in
                // the loop after the last stat.
                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }
            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Jab, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("JabAttackPower");
            // Both numbers are truncated toward zero by the int casts. For example, Jab 180.7 from
            // CSDataCenter, base 120.2 and multiplier 1.5 show as "180 = 120 x 1.5".
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Jab).ToString() + " = " + ((int)basicprop.Jab).ToString() + " x [FFC800]" + kValues[0].ToString()+"[-]";
            propertyIndex += 1;
        }
        if (_itembaseprop.Hook != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }
            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Hook, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("HookAttackPower");
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Hook).ToString() + " = " + ((int)basicprop.Hook).ToString() + " x [FFC800]" + kValues[1].ToString() + "[-]";
            propertyIndex += 1;
        }
        if (_itembaseprop.Upper != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }

            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Upper, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("UpperCutAttackPower");
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Upper).ToString() + " = " + ((int)basicprop.Upper).ToString() + " x [FFC800]" + kValues[2].ToString() + "[-]";
            propertyIndex += 1;
        }
        if (_itembaseprop.Spirit != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }
            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Spirit, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("SpiritPower");
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Spirit).ToString() + " = " + ((int)basicprop.Spirit).ToString() + " x [FFC800]" + kValues[3].ToString() + "[-]";
            propertyIndex += 1;
        }
        if (_itembaseprop.Vigor != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }
            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Vigor, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("VigorPower");
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Vigor).ToString() + " = " + ((int)basicprop.Vigor).ToString() + " x [FFC800]" + kValues[4].ToString() + "[-]";
            propertyIndex += 1;
        }
        if (_itembaseprop.Defense_Jab != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }
            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("DefendJabPower");
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Defense_Jab).ToString() + " = " + ((int)basicprop.Defense_Jab).ToString() + " x [FFC800]" + kValues[5].ToString() + "[-]";
            propertyIndex += 1;
        }
        if (_itembaseprop.Defense_Hook != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }
            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("DefendHookPower");
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Defense_Hook).ToString() + " = " + ((int)basicprop.Defense_Hook).ToString() + " x [FFC800]" + kValues[6].ToString() + "[-]";
            propertyIndex += 1;
        }
        if (_itembaseprop.Defense_Upper != 0)
        {
            if (propertyIndex - contentStart < m_ContentItems.Count)
            {
                instanceContentItem = m_ContentItems[propertyIndex - contentStart];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f);
                instanceContentItem = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(instanceContentItem);
            }
            instanceContentItem.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, 0, -1);
            instanceContentItem.m_PropertyValue.color = Color.white;
            instanceContentItem.m_PropertyName.text = Localization.Get("DefendUpperCutPower");
            instanceContentItem.m_PropertyValue.text = "[FFFFFF]" + ((int)_itembaseprop.Defense_Upper).ToString() + " = " + ((int)basicprop.Defense_Upper).ToString() + " x [FFC800]" + kValues[7].ToString() + "[-]";
            propertyIndex += 1;
        }

        // Rows are placed continuing below the growth rows. With contentStart 3, formula row 0
        // sits at delta - 50 × 4.5 and row 1 at delta - 50 × 5.5.
        for (int i = 0; i < propertyIndex - contentStart; i++)
        {
            m_ContentItems[i].gameObject.SetActive(true);
            m_ContentItems[i].transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (contentStart + i + 1.5f);
        }
        // Formula rows left over from an earlier refresh with more nonzero stats are hidden.
        for (int i = propertyIndex - contentStart; i < m_ContentItems.Count; i++)
        {
            m_ContentItems[i].gameObject.SetActive(false);
        }
        // index counts crit and recovery rows separately from propertyIndex, which by now also
        // includes the formula rows.
        int index = 0;
        CSUIEquipDetailAttributeContent2 instanceContentItem2 = null;
        if (_itembaseprop.CritLV != 0)
        {
            if (index < m_ContentItem2s.Count)
            {
                instanceContentItem2 = m_ContentItem2s[index];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                // This first position is provisional. The loop after the recovery check
                // repositions every row in this pool.
                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f) + Vector3.down * m_DeltaProperty2Each*index;
                instanceContentItem2 = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent2>();
                m_ContentItem2s.Add(instanceContentItem2);
            }
            instanceContentItem2.m_PropertyName.text = Localization.Get("CriticalLevel");
            string str = Localization.Get("AddPercentage");
            // The localized text's ## placeholder receives half the crit level, truncated. For
            // example, CritLV 31 gives 15.5, shown as 15.
            str = str.Replace("##", ((int)(_itembaseprop.CritLV * 0.5f)).ToString());
            instanceContentItem2.m_PropertyValue.text = ((int)_itembaseprop.CritLV).ToString() + " = " + str;
            index++;

        }
        if (_itembaseprop.CritDamage != 0)
        {
            if (index < m_ContentItem2s.Count)
            {
                instanceContentItem2 = m_ContentItem2s[index];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f) + Vector3.down * m_DeltaProperty2Each * index;
                instanceContentItem2 = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent2>();
                m_ContentItem2s.Add(instanceContentItem2);
            }
            instanceContentItem2.m_PropertyName.text = Localization.Get("CriticalDamageLevel");
            string str = Localization.Get("AddDamagePercentage");
            // A quarter of the crit damage value is substituted, truncated toward zero. For
            // example, 40 gives 10.
            str = str.Replace("##", ((int)(_itembaseprop.CritDamage * 0.25f)).ToString());
            instanceContentItem2.m_PropertyValue.text = ((int)_itembaseprop.CritDamage).ToString() + " = " + str;
            index++;
        }
        if (_itembaseprop.BloodReply != 0)
        {
            if (index < m_ContentItem2s.Count)
            {
                instanceContentItem2 = m_ContentItem2s[index];
            }
            else
            {
                GameObject instanceGO_ContenItem = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
                instanceGO_ContenItem.SetActive(true);
                instanceGO_ContenItem.transform.parent = m_PropertyTransform;
                instanceGO_ContenItem.transform.localScale = Vector3.one;

                instanceGO_ContenItem.transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f) + Vector3.down * m_DeltaProperty2Each * index;
                instanceContentItem2 = instanceGO_ContenItem.GetComponent<CSUIEquipDetailAttributeContent2>();
                m_ContentItem2s.Add(instanceContentItem2);
            }
            instanceContentItem2.m_PropertyName.text = Localization.Get("RecoverLevel");
            string str = Localization.Get("RecoverPerSecond"); 
            // The recovery value is scaled by 0.02 and truncated toward zero before it replaces ##
            // in the localized text.
            str = str.Replace("##", ((int)(_itembaseprop.BloodReply * 0.02f)).ToString());
            instanceContentItem2.m_PropertyValue.text = ((int)_itembaseprop.BloodReply).ToString() + " = " + str;
            index++;
        }
        // Rows up to index stay visible and the rest are hidden. Visible rows stack 30 units
        // apart, starting below the last formula row.
        for (int i = 0; i < m_ContentItem2s.Count; i++)
        {
            m_ContentItem2s[i].gameObject.SetActive(i < index);
            m_ContentItem2s[i].transform.localPosition = delta + Vector3.down * m_DeltaPropertyEach * (propertyIndex + 1.5f) + Vector3.down * m_DeltaProperty2Each * i;
        }
        // Total height used by all the rows above the suit section. For example, 3 growth rows, 2
        // formula rows and 2 crit rows give 50 × 6 + 30 × 2 = 360.
        float actualOffset = m_DeltaPropertyEach * (propertyIndex+1) +  m_DeltaProperty2Each * index;

        int i_partIcons = 0;
        // Suit data is looked up from the equipment's m_suitId. A null result hides the whole suit
        // section.
        CSDatabase.SuitInfo suit = CSDatabase.instance.GetSuitInfoById(m_inventoryInfo.m_suitId);
        if (suit != null)
        {
            m_suitInfos.gameObject.SetActive(true);
            // The suit block moves from its designed start by the introduction overflow and by the
            // height of the rows above it, plus the same delta base used for the rows.
            m_suitInfos.localPosition = delta + new Vector3(m_suitInfoStartPosition.x, m_suitInfoStartPosition.y - verticalOffset - actualOffset);
            if (suit.m_skillInfo != null)
            {
                m_suitDescription.text = suit.m_skillInfo.m_description;
            }
            else
            {
                m_suitDescription.text = string.Empty;
            }
            // Each resolved suit part fills the next free icon slot, so unresolved parts leave no
            // gaps. suit.m_equip must hold at least as many entries as there are icons.
            for (int i = 0; i < m_partIcons.Length; i++)
            {
                CSDatabase.InventoryInfo inventoryPart = CSDatabase.instance.GetInventoryInfoById(suit.m_equip[i]);
                if (inventoryPart != null)
                {
                    m_partIconParent[i_partIcons].SetActive(true);
                    CSCommonFunctionScript.SetSpriteIconAuto(m_partIcons[i_partIcons], inventoryPart.m_icon);
                    i_partIcons++;
                }
            }
        }
        else
        {
            // Without a suit, the block is reset to the origin, hidden and its text cleared, so
            // the next refresh does not show stale suit data.
            m_suitInfos.localPosition = Vector3.zero;
            m_suitInfos.gameObject.SetActive(false);
            m_suitDescription.text = string.Empty;
        }
        // Icon slots after the last filled one are hidden. Without a suit, that is every slot.
        while (i_partIcons < m_partIcons.Length)
        {
            m_partIconParent[i_partIcons].SetActive(false);
            i_partIcons++;
        }
        // The fragment's own id, not the equipment id, is handed to the source list component.
        m_FragmentFromWhereManager.SetData(fragmentinfo.m_id);

    }

    /// <summary>
    /// Activates the panel before refreshing it, because the refresh reads printed label sizes. It
    /// then fades the alpha from 0 to 1 and slides the contents in from x = 1000 over half a
    /// second.
    /// </summary>
    void BringPanel(CSDatabase.FragmentInfo inventoryInfo)
    {
        gameObject.SetActive(true);
        RefreshInfo(inventoryInfo);
        m_panel.alpha = 0;
        // Running tweens on the same target are killed first. A fade-out or slide-out from
        // DropPanel that is still running stops there and no longer fights the new tween.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill());
        m_contents.localPosition = new Vector3(1000, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(() =>
        {
            // After the slide finishes, both scroll views are moved one unit upward relative to
            // their current position.
            m_FragmentFromWhereManager.m_ScrollView.MoveRelative(Vector3.up);
            m_scrollview.MoveRelative(Vector3.up);
            
        }).AutoKill());
    }

    /// <summary>
    /// Reverses BringPanel's tweens. When the slide-out completes, the panel object is destroyed,
    /// and OnDestroy then releases the pools and clears the static instance.
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill());
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(() =>
        {
            // Destroying the panel rather than hiding it means the next Show goes through the
            // prefab load again.
            GameObject.Destroy(gameObject);
        }).AutoKill());
    }

    /// <summary>
    /// Does nothing when no panel exists. Otherwise it starts the animated close, and instance
    /// stays set until the destroy at the end of the tween.
    /// </summary>
    public static void Hide()
    {
        if (instance != null)
            instance.DropPanel();
    }

    /// <summary>
    /// Opens the detail view for a fragment. When no panel exists, loading is asynchronous through
    /// the callback. When a panel exists, it is refilled and re-animated in place, which also
    /// cancels a close that is in progress.
    /// </summary>
    public static void Show(CSDatabase.FragmentInfo info)
    {
        if (instance == null)
        {
            // The callback resets the loaded object's scale to one before the panel takes over.
            CSUIsManager.s_LoadChildUI("InterfaceStoreHouseEquipDetail", (GameObject go) =>
            {
                go.transform.localScale = Vector3.one;
                // instance is reassigned from the loaded object's component so that BringPanel
                // runs on the panel that was just loaded.
                instance = go.GetComponent<CSUIStoreHouseEquipDetailPanel>();
                instance.BringPanel(info);
            });
        }
        else
        {
            // The live panel is reused: its pools keep their rows, and RefreshInfo rewrites and
            // re-hides them for the new fragment.
            instance.BringPanel(info);
        }
    }
}
