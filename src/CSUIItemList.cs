/*
 * Builds and shows a scrollable three-column grid of the player's owned items, accessories,
 * blueprints or fragments, one category at a time, and slides that panel in and out. CreateEntries
 * reads the CSDatabase item or fragment table, keeps rows of the chosen category with a positive
 * amount, and places a pooled entry object in the next grid cell for each one. It then picks one
 * entry to select and shows its details through CSUIItemInfo. BringPanel and RefreshInfo both
 * rebuild the grid through CreateEntries; RefreshInfo reuses the category stored by the last
 * build. Up to four page buttons carry names and callbacks from the caller, and ChangeButtonStatus
 * keeps at most one of them marked as the current page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Holoville.HOTween;

/// <summary>
/// ItemList介面
/// </summary>
public class CSUIItemList : MonoBehaviour
{
    /// <summary>
    /// Prefab for one grid cell; Awake hands it to the pool, and its name is the prefix for every
    /// spawned entry's name.
    /// </summary>
    [SerializeField]
    private GameObject m_itemListEntry;
    
    [SerializeField]
    private Transform m_contents;

    /// <summary>
    /// Scroll view whose transform parents every entry; its position is reset after a build unless
    /// a target entry was requested.
    /// </summary>
    [SerializeField]
    private UIScrollView m_listPanel;

    /// <summary>
    /// Local position of grid cell (0, 0); cell (x, y) sits at this plus (x * m_offset.x, y *
    /// m_offset.y).
    /// </summary>
    [SerializeField]
    private Vector3 m_basePos;

    [SerializeField]
    private Vector2 m_offset;

    [SerializeField]
    private UILabel m_NoItemText;

    /// <summary>
    /// Page button currently shown as chosen; ChangeButtonStatus disables it and re-enables the one
    /// it replaces.
    /// </summary>
    [SerializeField]
    private UIButton m_currentButtonPage;

    /// <summary>
    /// m_buttonPage and m_buttonPageName are parallel by index, and slot i of m_buttonPageEvent
    /// holds the callback that OnPageClick_i runs.
    /// </summary>
    [SerializeField]
    private UIButton[] m_buttonPage;

    [SerializeField]
    private UILabel[] m_buttonPageName;

    /// <summary>
    /// Fixed at four slots to match the four OnPageClick handlers; BringPanel sets unused slots to
    /// null.
    /// </summary>
    private Action[] m_buttonPageEvent = new Action[4];

    private CSUIItemListEntry m_selectedEntry;

    /// <summary>
    /// Entries in display order; while a grid is being built, the entry for row number n is at
    /// index n.
    /// </summary>
    List<CSUIItemListEntry> m_entries = new List<CSUIItemListEntry>();

    /// <summary>
    /// Category of the last build, so RefreshInfo can rebuild the same view.
    /// </summary>
    private CSUIItemMenu.MenuType m_NowSelectedType;

    /// <summary>
    /// Resting local position of m_contents, the end point of the slide-in tween.
    /// </summary>
    private Vector3 m_orgPos;

    private CSItemPool m_ItemPool;

    /// <summary>
    /// Gets or sets the singleton instance.
    /// </summary>
    /// <value>The instance.</value>
    public static CSUIItemList instance { get; private set; }
    
    // Use this for initialization
    void Awake()
    {
        // Last one awakened wins; OnDestroy clears the static only if it still points here.
        instance = this;
        // Captured before any tween moves m_contents, so it is the true resting position.
        m_orgPos = m_contents.localPosition;

        // The list stays hidden until BringPanel activates it.
        this.gameObject.SetActive(false);
        // The pool lives on this object and spawns copies of m_itemListEntry for NewItem.
        m_ItemPool = this.gameObject.AddComponent<CSItemPool>();
        m_ItemPool.SetItemPrefab(m_itemListEntry, true);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Returns every spawned entry to the pool and empties m_entries, so the next build's indices
    /// start again at zero.
    /// </summary>
    void DestroyEntries()
    {
        m_ItemPool.Clear();
        m_entries.Clear();
    }
    
    /// <summary>
    /// Takes a free pooled object, parents it to the scroll view, places it in cell (x, y) and
    /// appends its CSUIItemListEntry to m_entries, so the caller can reach it at index i.
    /// </summary>
    void NewItem(int i, int x, int y)
    {
        GameObject go = m_ItemPool.GetFreeItem();
        go.SetActive(true);
        go.transform.parent = m_listPanel.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = m_basePos + new Vector3(x * m_offset.x, y * m_offset.y, 0f);
        go.name = m_itemListEntry.name + i.ToString();
        m_entries.Add(go.GetComponent<CSUIItemListEntry>());
    }

    /// <summary>
    /// Advances to the next cell, wrapping after three columns, and bumps the count; e.g. from
    /// count 2 at (2, 0) it moves to count 3 at (0, 1).
    /// </summary>
    void AddItemPos(ref int i, ref int x, ref int y)
    {
        ++x;
        if (x >= 3)
        {
            x = 0;
            ++y;
        }
        ++i;
    }

    /// <summary>
    /// Rebuilds the grid for menutype and selects an entry: the one matching itemid if that
    /// resolves to a listed row, otherwise the first. Pass an empty itemid for plain first-entry
    /// selection.
    /// </summary>
    void CreateEntries(CSUIItemMenu.MenuType menutype, string itemid = "")
    {
        // Stored before building so RefreshInfo and the fragment branches below see the category
        // of this build.
        m_NowSelectedType = menutype;
        DestroyEntries();

        int count = 0;
        int x = 0;
        int y = 0;
        
        switch (menutype)
        {
            case CSUIItemMenu.MenuType.Item:
                foreach (KeyValuePair<string, CSDatabase.ItemInfo> item in CSDatabase.instance.GetItemTable())
                {
                    // Only rows whose data type is Item, Blueprint or RankItem go on to the amount
                    // check; every other type is skipped by the continue.
                    switch (CSDatabase.instance.GetDataTypeById(item.Value.m_id)) 
                    {
                        case CSDatabase.DataType.Item:
                            break;
                        case CSDatabase.DataType.Blueprint:
                            break;
                        case CSDatabase.DataType.RankItem:
                            break;
                        default:
                            continue;
                    }
                    // Items with the Components or Blueprint effect code are left out here; the
                    // Accessory and Blueprint categories list them instead.
                    if (item.Value.Amount > 0 && item.Value.m_effectCode != CSDatabase.ItemEffectCode.Components && item.Value.m_effectCode != CSDatabase.ItemEffectCode.Blueprint) 
                    {                        
                        NewItem(count, x, y);
                        // NewItem has just appended one entry, so index count is that new entry.
                        m_entries[count].Init(item.Value, false);
                        AddItemPos(ref count, ref x, ref y);
                    }
                }

                // An empty category shows a localized "nothing here" text in place of the grid.
                if (count == 0)
                {
                    m_NoItemText.gameObject.SetActive(true);
                    m_NoItemText.text = Localization.Get("NowNoItem");
                }
                else
                {
                    m_NoItemText.gameObject.SetActive(false);
                }

                break;
            case CSUIItemMenu.MenuType.Accessory:
                foreach (KeyValuePair<string, CSDatabase.ItemInfo> item in CSDatabase.instance.GetItemTable())
                {
                    // Accessories are item-type rows with the Components effect code and a
                    // positive amount.
                    if (CSDatabase.instance.GetDataTypeById(item.Value.m_id) == CSDatabase.DataType.Item
                        && item.Value.Amount > 0 
                        && item.Value.m_effectCode == CSDatabase.ItemEffectCode.Components)
                    {
                        NewItem(count, x, y);
                        m_entries[count].Init(item.Value, false);
                        AddItemPos(ref count, ref x, ref y);
                    }
                }

                if (count == 0)
                {
                    m_NoItemText.gameObject.SetActive(true);
                    m_NoItemText.text = Localization.Get("NowNoAccessory");
                }
                else
                {
                    m_NoItemText.gameObject.SetActive(false);
                }

                break;
            case CSUIItemMenu.MenuType.EquipmentDebris:
            case CSUIItemMenu.MenuType.AccessoryDebris:
            case CSUIItemMenu.MenuType.SupplyDebris:
                // Three buckets, indexed by CheckFragment's status, so fragments show grouped by
                // status 0, then 1, then 2.
                ArrayList[] fragmentNumberOrder = { new ArrayList(), new ArrayList(), new ArrayList() };
                foreach (KeyValuePair<string, CSDatabase.FragmentInfo> fragment in CSDatabase.instance.GetFragmentTable())
                {
                    if (CSDatabase.instance.GetDataTypeById(fragment.Value.m_id) == CSDatabase.DataType.Fragment 
                        && ((menutype == CSUIItemMenu.MenuType.EquipmentDebris && fragment.Value.m_fragmentType == CSDatabase.FragmentType.Equipment)
                        ||  (menutype == CSUIItemMenu.MenuType.AccessoryDebris && fragment.Value.m_fragmentType == CSDatabase.FragmentType.Accessory)
                        ||  (menutype == CSUIItemMenu.MenuType.SupplyDebris && fragment.Value.m_fragmentType == CSDatabase.FragmentType.Supply))) 
                    {
                        if (fragment.Value.Amount > 0)
                        {
                            // A status of 3 or more puts the fragment in no bucket, so it is not
                            // listed.
                            int fragmentNumberStatus = CSDatabase.instance.CheckFragment(fragment.Value);
                            if (fragmentNumberStatus < fragmentNumberOrder.Length)
                            {
                                fragmentNumberOrder[fragmentNumberStatus].Add(fragment.Value);
                            }
                        }
                    }
                }
                // Buckets are emitted in order, so every status-0 fragment comes before any
                // status-1 fragment, whatever the table order.
                foreach (ArrayList arr in fragmentNumberOrder)
                {
                    foreach (CSDatabase.FragmentInfo info in arr)
                    {
                        NewItem(count, x, y);
                        if (m_NowSelectedType != CSUIItemMenu.MenuType.AccessoryDebris)
                        {
                            m_entries[count].Init(info, false);
                        }
                        else
                        {
                            m_entries[count].Init(info, false);
                        }
                        
                        // The entry's picture tint is set back to white after Init.
                        m_entries[count].m_itemObject.m_Pic.color = Color.white;
                        AddItemPos(ref count, ref x, ref y);
                    }
                }

                if (count == 0)
                {
                    m_NoItemText.gameObject.SetActive(true);
                    m_NoItemText.text = Localization.Get("NowNoFragment");
                }
                else
                {
                    m_NoItemText.gameObject.SetActive(false);
                }

                break;
            case CSUIItemMenu.MenuType.Blueprint:
                foreach (KeyValuePair<string, CSDatabase.ItemInfo> item in CSDatabase.instance.GetItemTable())
                {
                    // Blueprints need both the Blueprint data type and the Blueprint effect code.
                    if (CSDatabase.instance.GetDataTypeById(item.Value.m_id) == CSDatabase.DataType.Blueprint
                        && item.Value.Amount > 0
                        && item.Value.m_effectCode == CSDatabase.ItemEffectCode.Blueprint)
                    {
                        NewItem(count, x, y);
                        m_entries[count].Init(item.Value, false);
                        AddItemPos(ref count, ref x, ref y);
                    }
                }

                if (count == 0)
                {
                    m_NoItemText.gameObject.SetActive(true);
                    m_NoItemText.text = Localization.Get("NowNoBlueprint");
                }
                else
                {
                    m_NoItemText.gameObject.SetActive(false);
                }

                break;
            case CSUIItemMenu.MenuType.BlueprintDebris:
                foreach (KeyValuePair<string, CSDatabase.FragmentInfo> fragment in CSDatabase.instance.GetFragmentTable())
                {
                    // Blueprint fragments match on fragment type alone, without the data-type
                    // check the other fragment categories use.
                    if (fragment.Value.m_fragmentType == CSDatabase.FragmentType.Blueprint 
                        && fragment.Value.Amount > 0) 
                    {
                        NewItem(count, x, y);
                        if (m_NowSelectedType != CSUIItemMenu.MenuType.AccessoryDebris)
                        {
                            m_entries[count].Init(fragment.Value, false);
                        }
                        else
                        {
                            m_entries[count].Init(fragment.Value, false);
                        }
                        m_entries[count].m_itemObject.m_Pic.color = Color.white;
                        AddItemPos(ref count, ref x, ref y);
                    }
                }

                if (count == 0)
                {
                    m_NoItemText.gameObject.SetActive(true);
                    m_NoItemText.text = Localization.Get("NowNoFragment");
                }
                else
                {
                    m_NoItemText.gameObject.SetActive(false);
                }

                break;
            default:
                break;
    }

    // Target picked from itemid; when both stay null, the first entry is selected and the scroll
    // view is reset.
    CSDatabase.FragmentInfo selectFragmentinfo = null;
    CSDatabase.ItemInfo selectItemInfo = null;

    // Set first entry selected, 
    // Or scroll to pos, then instance selected, then bring item info panel
    if (count > 0)
    {
        switch (menutype)
        {
            // For accessory fragments the entries are reordered before selection so that those
            // with enough pieces come first.
            case CSUIItemMenu.MenuType.AccessoryDebris:
                {
                    // Find "can make" ItemEntry
                    List<CSUIItemListEntry> Entry = new List<CSUIItemListEntry>();
                    for (int i = 0; i < m_entries.Count; ++i) 
                    {
                        // Two passes over m_entries: first every entry whose amount meets
                        // m_condition[0], then every entry below it, each group keeping its build
                        // order. E.g. amount/condition pairs 3/5, 6/5, 5/5 become 6/5, 5/5, 3/5.
                        if (m_entries[i].fragmentInfo.Amount >= m_entries[i].fragmentInfo.m_condition[0])
                        {
                            Entry.Add(m_entries[i]);
                        }
                    }
                    // Fake Sort
                    for (int i = 0; i < m_entries.Count; ++i)
                    {
                        if (m_entries[i].fragmentInfo.Amount < m_entries[i].fragmentInfo.m_condition[0])
                        {
                            Entry.Add(m_entries[i]);
                        }
                    }
                    // The objects still sit at their build-time cells, so the loop below moves
                    // each one to the cell of its new index.
                    m_entries = Entry;

                    if (!string.IsNullOrEmpty(itemid))
                    {
                        // itemid is first looked up as an item; if that fails it is looked up as a
                        // fragment.
                        CSDatabase.ItemInfo info = CSDatabase.instance.GetItemInfoById(itemid);
                        if (info != null)
                        {
                            // An item id targets the fragment it combines from, and only when that
                            // fragment's amount meets m_condition[0].
                            CSDatabase.FragmentInfo fragmentinfo = CSDatabase.instance.GetFragmentInfoById(info.m_CombineFrom);
                            // Enough Fragments
                            if (fragmentinfo != null)
                            {
                                if (fragmentinfo.Amount >= fragmentinfo.m_condition[0])
                                {
                                    selectFragmentinfo = fragmentinfo; 
                                }
                            }
                        }
                        else
                        {
                            // A fragment id is targeted whenever at least one is owned.
                            CSDatabase.FragmentInfo fragmentinfo = CSDatabase.instance.GetFragmentInfoById(itemid);
                            if (fragmentinfo != null)
                            {
                                if (fragmentinfo.Amount > 0)
                                {
                                    selectFragmentinfo = fragmentinfo;
                                }
                            }
                        }
                    }

                    x = 0;
                    y = 0;
                    // Selects the entry whose fragment id equals the target, or index 0 when there
                    // is no target; if the target is not among the listed entries, no entry is
                    // selected. Every entry is repositioned in list order.
                    for (int i = 0; i < m_entries.Count; ++i)
                    {
                        bool isSelected = false;
                        if (selectFragmentinfo != null)
                        {
                            if (m_entries[i].fragmentInfo.m_id.Equals(selectFragmentinfo.m_id))
                            {
                                isSelected = true;
                            }
                        }
                        else if (i == 0)
                        {
                            isSelected = true;
                        }

                        if (isSelected)
                        {
                            // The selected entry is initialized again with the true flag and its
                            // fragment is shown in the info panel.
                            m_selectedEntry = m_entries[i];
                            m_selectedEntry.Init(m_selectedEntry.fragmentInfo, true);
                            CSUIItemInfo.instance.BringPanel(m_selectedEntry.fragmentInfo);
                        }
                        DoTransformAndShowFragmentCount(i, ref x, ref y);
                    }
                }
                break;
            case CSUIItemMenu.MenuType.EquipmentDebris:
            case CSUIItemMenu.MenuType.SupplyDebris:
            case CSUIItemMenu.MenuType.BlueprintDebris:
                {
                    // Same target lookup as the accessory-fragment branch, without the reordering.
                    if (!string.IsNullOrEmpty(itemid))
                    {
                        CSDatabase.ItemInfo info = CSDatabase.instance.GetItemInfoById(itemid);
                        if (info != null)
                        {
                            CSDatabase.FragmentInfo fragmentinfo = CSDatabase.instance.GetFragmentInfoById(info.m_CombineFrom);
                            // Enough Fragments
                            if (fragmentinfo != null)
                            {
                                if (fragmentinfo.Amount >= fragmentinfo.m_condition[0])
                                {
                                    selectFragmentinfo = fragmentinfo;
                                }
                            }
                        }
                        else
                        {
                            CSDatabase.FragmentInfo fragmentinfo = CSDatabase.instance.GetFragmentInfoById(itemid);
                            if (fragmentinfo != null)
                            {
                                if (fragmentinfo.Amount > 0)
                                {
                                    selectFragmentinfo = fragmentinfo;
                                }
                            }
                        }
                    }

                    x = 0;
                    y = 0;
                    for (int i = 0; i < m_entries.Count; ++i)
                    {
                        bool isSelected = false;
                        if (selectFragmentinfo != null)
                        {
                            if (m_entries[i].fragmentInfo.m_id.Equals(selectFragmentinfo.m_id))
                            {
                                isSelected = true;
                            }
                        }
                        else if (i == 0)
                        {
                            isSelected = true;
                        }

                        if (isSelected)
                        {
                            m_selectedEntry = m_entries[i];
                            m_selectedEntry.Init(m_selectedEntry.fragmentInfo, true);
                            CSUIItemInfo.instance.BringPanel(m_selectedEntry.fragmentInfo);
                        }
                        DoTransformAndShowFragmentCount(i, ref x, ref y);
                    }
                }
                break;
            case CSUIItemMenu.MenuType.Blueprint:
            case CSUIItemMenu.MenuType.Item:
            case CSUIItemMenu.MenuType.Accessory:
                {
                    x = 0;
                    y = 0;
                    // For item categories the target is the item itself, provided at least one is
                    // owned.
                    if (!string.IsNullOrEmpty(itemid))
                    {
                        CSDatabase.ItemInfo info = CSDatabase.instance.GetItemInfoById(itemid);
                        if (info != null)
                        {
                            if (info.Amount > 0)
                            {
                                selectItemInfo = info;
                            }
                        }
                    }
                    for (int i = 0; i < m_entries.Count; ++i)
                    {
                        bool isSelected = false;
                        if (selectItemInfo != null)
                        {
                            // Matching is by item id, against each entry's itemInfo.
                            if (m_entries[i].itemInfo.m_id.Equals(selectItemInfo.m_id))
                            {
                                isSelected = true;
                            }
                        }
                        else if (i == 0)
                        {
                            isSelected = true;
                        }

                        if (isSelected)
                        {
                            m_selectedEntry = m_entries[i];
                            m_selectedEntry.Init(m_selectedEntry.itemInfo, true);
                            CSUIItemInfo.instance.BringPanel(m_selectedEntry.itemInfo);
                        }
                        DoTransformAndShowFragmentCount(i, ref x, ref y);
                    }
                }
                break;
        }
    }
    else
    {
        // With no entries the info panel is dropped, as there is nothing to describe.
        CSUIItemInfo.instance.DropPanel();
    }

    // When a target was found, the scroll position is left as it is; otherwise it goes back to its
    // start.
    if (selectFragmentinfo == null && selectItemInfo == null)
    {
        m_listPanel.ResetPosition();
    }
}

    /// <summary>
    /// Moves the entry at index count into cell (x, y), shows its fragment count and steps to the
    /// next cell, wrapping after three columns; unlike AddItemPos it leaves the index to the
    /// caller's loop.
    /// </summary>
    void DoTransformAndShowFragmentCount(int count, ref int x, ref int y)
    {
        m_entries[count].transform.localPosition = m_basePos + new Vector3(x * m_offset.x, y * m_offset.y, 0f);
        m_entries[count].ShowFragmentCount();
        ++x;
        if (x >= 3)
        {
            x = 0;
            ++y;
        }
    }

    /// <summary>
    /// Rebuilds the current category, optionally selecting the row that itemid resolves to.
    /// </summary>
    public void RefreshInfo(string itemid = "")
    {
        CreateEntries(m_NowSelectedType, itemid);
    }
    
    /// <summary>
    /// Redraws the selected entry in its selected state, using its item info if set and its
    /// fragment info otherwise.
    /// </summary>
    public void RefreshSelected()
    {
        if (m_selectedEntry != null)
        {
            if(m_selectedEntry.itemInfo != null)
            {
                m_selectedEntry.Init(m_selectedEntry.itemInfo, true);
            }
            else if(m_selectedEntry.fragmentInfo != null)
            {
                m_selectedEntry.Init(m_selectedEntry.fragmentInfo, true);
            }
        }
    }

    /// <summary>
    /// Does nothing for the entry already selected, or when entry.Select() returns false; otherwise
    /// unselects the old entry and shows the new one's info.
    /// </summary>
    public void ChangeSelectedEntry(CSUIItemListEntry entry)
    {
        if(entry != m_selectedEntry)
        {
            if (entry.Select())
            {
                if (m_selectedEntry != null)
                {
                    m_selectedEntry.Unselect();
                }
                m_selectedEntry = entry;
                if(entry.itemInfo != null)
                {
                    CSUIItemInfo.instance.BringPanel(entry.itemInfo);
                }
                else if(entry.fragmentInfo != null)
                {
                    CSUIItemInfo.instance.BringPanel(entry.fragmentInfo);
                }
            }
        }
    }
    /// <summary>
    /// Shows the list for menutype, sets up the page buttons from createPage, and slides the
    /// contents in from the right over 0.3 seconds.
    /// </summary>
    public void BringPanel(CSUIItemMenu.MenuType menutype, ItemButtonPage[] createPage = null)
    {
        this.gameObject.SetActive(true);
        CreateEntries(menutype, string.Empty);
        // Without pages every page button gets hidden and its callback cleared.
        if (createPage == null)
        {
            createPage = new ItemButtonPage[0];
        }
        // Slots past createPage's length are hidden and get a null callback, so their click
        // handlers do nothing.
        for (int i = 0; i < m_buttonPage.Length; i++)
        {
            if (i < createPage.Length)
            {
                m_buttonPage[i].gameObject.SetActive(true);
                m_buttonPageName[i].text = createPage[i].m_name;
                m_buttonPageEvent[i] = createPage[i].m_event;
                // A page with m_use set becomes the current page button.
                if (createPage[i].m_use)
                {
                    ChangeButtonStatus(m_buttonPage[i]);
                }
            }
            else
            {
                m_buttonPage[i].gameObject.SetActive(false);
                m_buttonPageEvent[i] = null;
            }
        }
        
        // Starts 420 units right of the resting position, so the tween below slides it left into
        // place.
        m_contents.localPosition = new Vector3(m_orgPos.x + 420f, m_orgPos.y, m_orgPos.z);
        var parms = new TweenParms().Prop("localPosition", m_orgPos).Ease(EaseType.Linear).OnComplete(()=>
        {
            // After the slide, the scroll view is moved up by one unit and each entry's active
            // CSVisibleObject target is switched off and on again.
            m_listPanel.MoveRelative(Vector3.up);
            
            foreach (CSUIItemListEntry entry in m_entries)
            {
                CSVisibleObject vo = entry.gameObject.GetComponentInChildren<CSVisibleObject>();
                if(vo != null && vo.m_GO.activeSelf)
                {
                    vo.m_GO.SetActive(false);
                    vo.m_GO.SetActive(true);
                }
            }
            // Tutorial steps run only once the panel has settled.
            CSTutorialManager.Instance.DoTutorial();
        });
        HOTween.To(m_contents, 0.3f, parms.AutoKill(true));
    }

    /// <summary>
    /// Slides the contents 420 units to the right over 0.3 seconds, then hides the panel.
    /// </summary>
    public void DropPanel()
    {
        Vector3 newPos = m_contents.localPosition;
        var parms = new TweenParms().Prop("localPosition",
            new Vector3(newPos.x + 420f, newPos.y, newPos.z)).Ease(EaseType.Linear).OnComplete(() =>
            {
                // The position is put back before deactivation, leaving m_contents where it
                // started.
                m_contents.localPosition = newPos;
                this.gameObject.SetActive(false);
            });
        HOTween.To(m_contents, 0.3f, parms.AutoKill(true));
    }

    /// <summary>
    /// Runs this page's callback if one is set, then marks the button as the current page.
    /// </summary>
    public void OnPageClick_0()
    {
        if (m_buttonPageEvent[0] != null)
        {
            m_buttonPageEvent[0]();
        }
        ChangeButtonStatus(m_buttonPage[0]);
    }

    public void OnPageClick_1()
    {
        if (m_buttonPageEvent[1] != null)
        {
            m_buttonPageEvent[1]();
        }
        ChangeButtonStatus(m_buttonPage[1]);
    }

    public void OnPageClick_2()
    {
        if (m_buttonPageEvent[2] != null)
        {
            m_buttonPageEvent[2]();
        }
        ChangeButtonStatus(m_buttonPage[2]);
    }

    /// <summary>
    /// Unlike the other three page handlers, this one marks its button only when a callback is set.
    /// </summary>
    public void OnPageClick_3()
    {
        if (m_buttonPageEvent[3] != null)
        {
            m_buttonPageEvent[3]();
            ChangeButtonStatus(m_buttonPage[3]);
        }
    }

    /// <summary>
    /// Re-enables the previously marked page button and disables the new one; passing null just
    /// clears the mark.
    /// </summary>
    void ChangeButtonStatus(UIButton button)
    {
        if (m_currentButtonPage != null)
        {
            m_currentButtonPage.isEnabled = true;
            m_currentButtonPage.state = UIButtonColor.State.Normal;
        }
        if (button != null)
        {
            button.isEnabled = false;
            button.state = UIButtonColor.State.Disabled;
        }
        m_currentButtonPage = button;
    }
}
