/*
 * Runs an inventory list panel for six equipment slots and three skill categories. CreateItems
 * fills pooled row objects from database tables for the chosen category. ChangeSelectedItem
 * previews a picked row, and ChangeEquipItem records the row and sends an equip, take-off or skill
 * request while a wait overlay shows. Server replies arrive through static onRespond events, which
 * are subscribed only while the panel is enabled; on success SetSelectedItemOnRespond moves the
 * equipped mark to the recorded row and re-inits the list. BringPanel and DropPanel slide
 * m_contents in and out with HOTween, and the remaining methods reorder InventoryInfo lists by
 * pairwise rules built on the equipped id, ownership, level, fragments and summed attributes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// UI 
/// </summary>
public class CSUIInventory : MonoBehaviour
{
#region Variables
    /// <summary>
    /// Instantiated only as row 0 of the equipment pool. CreateItems inits it with null info, so
    /// equipping it goes down the TakeOffEquipC2S path in ChangeEquipItem.
    /// </summary>
    [SerializeField]
    GameObject m_inventoryItemTakeOff;       // 預製物-卸除裝備道具UI
    [SerializeField]
    GameObject m_inventoryItemEquipment;     // 預製物-裝備道具UI
    [SerializeField]
    GameObject m_inventoryItemSkill;         // 預製物-技能道具UI
    /// <summary>
    /// Its GetSorting(invTable) result sets the order in which equipment rows are created and
    /// filled, from index 1 onward.
    /// </summary>
    [SerializeField]
    CSSortingEquipTable m_CSSorintEquipTable;       // 依玩家身上配裝設定排序
    [SerializeField]
    Transform m_contents;                           // Inventory內容物
    [SerializeField]
    UIScrollView m_listPanel;                       // 裝備列表父物件
    /// <summary>
    /// Equipment rows form one column: row n is placed at m_basePos + (m_offset.x, n * m_offset.y).
    /// For example, row 3 sits three m_offset.y steps from the base.
    /// </summary>
    [SerializeField]
    Vector3 m_basePos;                              // 裝備列表第一項物件的初始位置
    [SerializeField]
    Vector2 m_offset;                               // 裝備列表項目之間的距離
    [SerializeField]
    Vector3 m_basePosSkill;                              // 技能列表第一項物件的初始位置
    [SerializeField]
    Vector2 m_offsetSkill;                               // 技能列表項目之間的距離
    /// <summary>
    /// A pool of rows for every equipment category. Rows are only deactivated and reused by index
    /// when the category changes, and they keep the position they were given when created.
    /// </summary>
    List<CSUIInventoryItem> m_items = new List<CSUIInventoryItem>();    // 裝備列表
    /// <summary>
    /// A separate pool shared by Skill, Skill2 and PassiveSkill, grown on demand like m_items.
    /// </summary>
    List<CSUIInventoryItem> m_SkillItems = new List<CSUIInventoryItem>();    // 技能列表
    /// <summary>
    /// Holds the category last built by CreateItems. It lets a repeat request skip the rebuild, and
    /// it picks the skill or equipment path in the refresh and equip logic.
    /// </summary>
    CSUICategory.CategoryType m_currentCategoryType;
    /// <summary>
    /// The row shown as equipped. It is set when a row's Init returns true, and it is moved by
    /// SetSelectedItemOnRespond.
    /// </summary>
    CSUIInventoryItem m_selectedInventoryItem = null;       // 當前身上裝備的UI物件
    /// <summary>
    /// Recorded by ChangeEquipItem before a request is sent, so the response handler knows which
    /// row becomes equipped. ChangeSelectedItem also sets it for previews.
    /// </summary>
    CSUIInventoryItem m_selectingInventoryItem = null;      // 現在選到裝備的UI物件
    
    /// <summary>
    /// The resting local position of m_contents. Both slide tweens start from it or end at it.
    /// </summary>
    Vector3 m_orgPos;
    public CSUICategory.CategoryType CurrentCategoryType { 
        get {
            return m_currentCategoryType;
        }
    }
#endregion
#region Properties
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy. SetSelectedItemOnRespond and the sorting helpers
    /// read state through it rather than through this.
    /// </summary>
    public static CSUIInventory instance
    {
        get;
        private set; 
    }
#endregion
#region Functions

    void Awake() 
    {
        // The static instance is published before the panel hides itself. The hidden panel stays
        // inactive until BringPanel activates it.
        instance = this;
        // The position is read here, before any tween has moved the contents, so the slide-in
        // always returns to the layout position.
        m_orgPos = m_contents.localPosition;
        gameObject.SetActive(false);
    }

    void OnDestroy() 
    {
        // The pooled rows are destroyed only when the game is not quitting. Each slot is nulled
        // before the lists are cleared.
        if (!CSGameApplication.isQuitting)
        {
            for (int i = 0; i < m_items.Count; ++i)
            {
                GameObject.Destroy(m_items[i].gameObject);
                m_items[i] = null;
            }
            m_items.Clear();

            for (int i = 0; i < m_SkillItems.Count; i++)
            {
                GameObject.Destroy(m_SkillItems[i].gameObject);
                m_SkillItems[i] = null;
            }
            m_SkillItems.Clear();
        }

        // Only the instance that owns the static reference clears it, so a newer panel that
        // already registered itself keeps its reference.
        if (instance == this)
        {               
            instance = null;
        }
    }

    void OnEnable() 
    {
        // These handlers live only while the panel is active. DropPanel deactivates the panel
        // after its slide, so any response that arrives later does not reach these methods.
        SetupEquipS2C.onRespond += OnSetupEquipRespond;
        TakeOffEquipS2C.onRespond += OnTakeOffEquipRespond;
        EquipSkillS2C.onRespond += OnEquipSkillRespond;
        EquipPassiveSkillS2C.onRespond += OnEquipPassiveSkillRespond;
    }

    void OnDisable() 
    {
        // These lines must mirror OnEnable exactly. Otherwise the next activation would subscribe
        // a handler a second time and run it twice per response.
        SetupEquipS2C.onRespond -= OnSetupEquipRespond;
        TakeOffEquipS2C.onRespond -= OnTakeOffEquipRespond;
        EquipSkillS2C.onRespond -= OnEquipSkillRespond;
        EquipPassiveSkillS2C.onRespond -= OnEquipPassiveSkillRespond;
    }

    public void OnSetupEquipRespond(int error)
    {
        // The wait overlay shown by ChangeEquipItem is hidden first, whatever the error code is.
        CSMessageWaitServer.s_instance.SetVisible(false);

        switch (error)
        {
            // On success the selection moves to the requested row, one Equip interaction is added
            // to the role data, and the category UI's m_HaveAction flag is raised when that UI
            // exists.
            case CSConstantHeader.SUCCESS:
                SetSelectedItemOnRespond();
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Equip, 1);
                #region 新手任務
                if (CSUICategory.instance != null)
                    CSUICategory.instance.m_HaveAction = true; 
                #endregion
                break;
            // Each known error code maps to its own "SetupEquip_" localization key. Any other code
            // shows its raw number.
            case CSConstantHeader.ERR_NOT_EXIST:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1002"), 3);
                break;
            case CSConstantHeader.ERR_NO_AVAILABLE_POINT:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1003"), 3);
                break;
            case CSConstantHeader.ERR_REACH_LEVEL_LIMIT:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1005"), 3);
                break;
            case CSConstantHeader.ERR_ROLE_IN_QUARRY:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1015"), 3);
                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3);
                break;
        }        
    }

    void OnTakeOffEquipRespond(int error)
    {
        // The overlay is hidden before the result is examined, as in the other handlers.
        CSMessageWaitServer.s_instance.SetVisible(false);

        switch (error)
        {
            // A take-off success is handled exactly like an equip success, including the Equip
            // interaction count.
            case CSConstantHeader.SUCCESS:
                SetSelectedItemOnRespond();
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Equip, 1);
                #region 新手任務
                if (CSUICategory.instance != null)
                    CSUICategory.instance.m_HaveAction = true; 
                #endregion
                break;
            // The take-off error keys use the "TakeOffEquip_" prefix with the same kind of mapping
            // as the setup handler.
            case CSConstantHeader.ERR_ROLE_IN_QUARRY:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1015"), 3);
                break;
            case CSConstantHeader.ERR_NOT_EXIST:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1002"), 3);
                break;
            case CSConstantHeader.ERR_NO_AVAILABLE_POINT:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1003"), 3);
                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3);
                break;
        }
    }

    void OnEquipSkillRespond(int error)
    {
        // Skill equips share the same overlay and success path. They do not add an interaction
        // count or set m_HaveAction.
        CSMessageWaitServer.s_instance.SetVisible(false);

        switch (error)
        {
            case CSConstantHeader.SUCCESS:
                SetSelectedItemOnRespond();
                break;
            case CSConstantHeader.ERR_NOT_EXIST:
            // Each listed code builds its key by appending the number to "EquipSkill_". For
            // example, error 1019 looks up "EquipSkill_1019", so each of these codes needs a
            // matching localization entry.
            case CSConstantHeader.ERR_NO_AVAILABLE_POINT:
            case CSConstantHeader.ERR_REACH_LEVEL_LIMIT:
            case CSConstantHeader.ERR_ROLE_IN_QUARRY:
            case 1019:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipSkill_" + error.ToString()), 3);
                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3);
                break;
        }
    }
    void OnEquipPassiveSkillRespond(int error)
    {
        // Only SUCCESS is handled by name here. Every other code shows its raw number.
        CSMessageWaitServer.s_instance.SetVisible(false);

        switch (error)
        {
            case CSConstantHeader.SUCCESS:
                SetSelectedItemOnRespond();
                break;
            default:
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3);
                break;
        }
    }

    /// <summary>
    /// Runs only on a successful response. The old equipped row is unselected before the recorded
    /// row is selected, so when both are the same row it ends up selected. The recorded row then
    /// becomes the equipped one, role info is refreshed, the temporary preview is hidden, and the
    /// list for the current category is re-initialised.
    /// </summary>
    void SetSelectedItemOnRespond()
    {
        // 原本選擇的裝備取消裝備中
        if (m_selectedInventoryItem != null)
            m_selectedInventoryItem.Unselect();

        // 現在選擇的裝備變為裝備中
        if (m_selectingInventoryItem != null)
            m_selectingInventoryItem.Select();

        // 改變現在選擇的裝備
        m_selectedInventoryItem = m_selectingInventoryItem;

        //有修改過再重新顯示
        CSUIRoleAttribute.instance.RefreshInfo();
        // The preview shown by ChangeSelectedItem is dropped because the equipment it previewed is
        // now applied or replaced.
        CSUIRoleAttribute.instance.HideTempEquipInfo();

        // The refresh path follows the category that is displayed, not the category of the row
        // that was equipped.
        if (m_currentCategoryType == CSUICategory.CategoryType.Skill ||
            m_currentCategoryType == CSUICategory.CategoryType.Skill2 ||
            m_currentCategoryType == CSUICategory.CategoryType.PassiveSkill)
        {
            instance.RefreshSkillInfo();
        }
        else
        {
            instance.RefreshEquipInfo();
        }
    }

    // 清空裝備列表
    void DestroyItems()
    {
        // Only the equipment pool is destroyed here; skill rows are left alone. The list is
        // cleared afterwards so no destroyed row stays referenced before UnloadUnusedAssets runs.
        foreach (var item in m_items)
        {
            GameObject.Destroy(item.gameObject);
        }
        m_items.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Builds the rows for one category. It first toggles the skill button, returns early if the
    /// category is already shown, then clears the selection and hides both pools. It then fills
    /// either the skill pool from the skill table or the equipment pool from a take-off row plus
    /// the sorted inventory table, growing the pool as needed. It ends by resetting the scroll
    /// view.
    /// </summary>
    void CreateItems(CSUICategory.CategoryType categoryType) 
    {
        // The skill button is set before the early return, so its state follows the requested
        // category even when nothing is rebuilt.
        if (categoryType == CSUICategory.CategoryType.Skill ||
            categoryType == CSUICategory.CategoryType.Skill2 ||
            categoryType == CSUICategory.CategoryType.PassiveSkill)
        {
            CSUIRoleAttribute.instance.SetSkillButtonActive(true);
        }
        else
        {
            CSUIRoleAttribute.instance.SetSkillButtonActive(false);
        }


        // Asking for the category already shown keeps the rows and the selection and only snaps
        // the scroll view back.
        if (categoryType == m_currentCategoryType)
        {
            m_listPanel.ResetPosition();
            return;
        }
        m_currentCategoryType = categoryType;

        // Both references pointed at rows of the previous category, so they are dropped before any
        // row is re-initialised.
        m_selectedInventoryItem = null;
        m_selectingInventoryItem = null;

        // Both pools are hidden so that only rows reactivated below stay visible after the switch.
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_SkillItems.Count; i++)
        {
            m_SkillItems[i].gameObject.SetActive(false);
        }

        int index = 0;
        #region 技能table
        if (categoryType == CSUICategory.CategoryType.Skill ||
            categoryType == CSUICategory.CategoryType.Skill2 ||
            categoryType == CSUICategory.CategoryType.PassiveSkill )
        {
            CSDatabase.SkillTable skillTable = CSDatabase.instance.GetSkillTable();
            if (skillTable != null)
            {
                // The row index counts only entries that pass the filters. This is why the refresh
                // methods must apply the same filters to reach the same rows.
                foreach (var pair in skillTable)
                {
                    {
                        // Skill and Skill2 accept only entries whose m_type is 1. PassiveSkill
                        // accepts only Passive entries for which GetGivePassiveSkillLv returns
                        // non-null.
                        if ((categoryType == CSUICategory.CategoryType.Skill ||
                            categoryType == CSUICategory.CategoryType.Skill2) &&
                            pair.Value.m_type != 1)
                            continue;
                        //被動技能要有學 & 要可裝備
                        if (categoryType == CSUICategory.CategoryType.PassiveSkill &&
                            (pair.Value.m_SkillType != CSDatabase.SkillType.Passive ||
                            CSDatabase.instance.GetGivePassiveSkillLv(pair.Value.m_id) == null))
                            continue;

                        // 如果裝備UI物件做完前數量不夠用，則自動再產生出來
                        if (index >= m_SkillItems.Count)
                        {
                            // A new row is created only when the pool is shorter than the running
                            // index. Its grid position is fixed here from the index.
                            GameObject obj = GameObject.Instantiate(m_inventoryItemSkill) as GameObject;
                            obj.SetActive(true);
                            obj.transform.parent = m_listPanel.transform;
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localPosition = m_basePosSkill + new Vector3(((index % 3) * m_offsetSkill.x), (index / 3) * m_offsetSkill.y,0);
                            obj.name = m_inventoryItemSkill.name + index.ToString();
                            m_SkillItems.Add(obj.GetComponent<CSUIInventoryItem>());
                        }
                        // A reused row may have been hidden above, so it is reactivated before
                        // Init runs.
                        m_SkillItems[index].gameObject.SetActive(true);
                        // 初始化裝備UI物件
                        if (m_SkillItems[index].Init(categoryType, pair.Value))
                            m_selectedInventoryItem = m_SkillItems[index];
                        index++;
                    }
                }
            }

            // 關閉其他裝備UI物件
            while (index < m_SkillItems.Count)
            {
                m_SkillItems[index].gameObject.SetActive(false);
                index++;
            }

            // The argument is null when no row's Init returned true.
            CSUIRoleAttribute.instance.ShowNonLearnSkillInfo(m_selectedInventoryItem);
        }
        #endregion
        else
        {
            #region 裝備table
            // Only the six equipment categories map to a table. Any other category leaves invTable
            // null, and then no row is built.
            CSDatabase.InventoryTable invTable = null;
            switch (categoryType)
            {
                case CSUICategory.CategoryType.Hair:
                    invTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Hair);
                    break;
                case CSUICategory.CategoryType.Bikini:
                    invTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Bikini);
                    break;
                case CSUICategory.CategoryType.Gloves:
                    invTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Gloves);
                    break;
                case CSUICategory.CategoryType.Waist:
                    invTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Waist);
                    break;
                case CSUICategory.CategoryType.Shoes:
                    invTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Shoes);
                    break;
                case CSUICategory.CategoryType.Accessory:
                    invTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Accessory);
                    break;
            }

            if (invTable != null)
            {
                // 先初始化腰部為"卸除"以及已販賣的道具
                //設計修改:和拆解同列，改顯示隱藏
                {
                    // Row 0 of the equipment pool is always the take-off row. It is created from
                    // m_inventoryItemTakeOff the first time any equipment category is built and
                    // reused afterwards.
                    if (index >= m_items.Count)
                    {
                        GameObject obj = GameObject.Instantiate(m_inventoryItemTakeOff) as GameObject;
                        obj.SetActive(true);
                        obj.transform.parent = m_listPanel.transform;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = m_basePos + new Vector3(m_offset.x, (index) * m_offset.y, 0);
                        obj.name = m_inventoryItemTakeOff.name + index.ToString();
                        m_items.Add(obj.GetComponent<CSUIInventoryItem>());
                    }
                    m_items[index].gameObject.SetActive(true);

                    // Null info marks this row as the take-off entry.
                    m_items[index].Init(categoryType, null);
                    // 道具type不是腰部時，初始化為關閉狀態
                    if (categoryType == CSUICategory.CategoryType.Waist || categoryType == CSUICategory.CategoryType.Accessory)
                    {
                        m_items[index].gameObject.SetActive(true);
                    }
                    else
                    {
                        m_items[index].gameObject.SetActive(false);
                    }
                    index++;
                }

                // 初始化其他裝備道具
                foreach (var pair in m_CSSorintEquipTable.GetSorting(invTable))
                {
                    // 如果裝備UI物件做完前數量不夠用，則自動再產生出來
                    if (index >= m_items.Count)
                    {
                        // Rows from index 1 use the equipment prefab and are placed by index, e.g.
                        // index 2 at m_basePos.y + 2 * m_offset.y.
                        GameObject obj = GameObject.Instantiate(m_inventoryItemEquipment) as GameObject;
                        obj.SetActive(true);
                        obj.transform.parent = m_listPanel.transform;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = m_basePos + new Vector3(m_offset.x, index * m_offset.y, 0);
                        obj.name = m_inventoryItemEquipment.name + index.ToString();
                        m_items.Add(obj.GetComponent<CSUIInventoryItem>());
                    }
                    // The row is reactivated before Init because the hide loops above deactivated
                    // every pooled row.
                    m_items[index].gameObject.SetActive(true);
                    // 初始化裝備UI物件
                    m_items[index].Init(categoryType, pair);
                    index++;
                }
            }
            #endregion
        }
        

        // 當裝備道具數量大於能夠秀出來的數量時，滾動與配置會出錯。
        m_listPanel.ResetPosition();
    }
    /// <summary>
    /// 刷新裝備資訊
    /// </summary>
    public void RefreshEquipInfo()
    {
        // Every pooled row is re-inited with its own stored baseInfo, inactive rows included. The
        // row whose Init returns true becomes the equipped one.
        for (int i = 0; i < m_items.Count; ++i)
        {
            if (m_items[i].Init(m_currentCategoryType, m_items[i].baseInfo))
                m_selectedInventoryItem = m_items[i];
        }
        // Outside a tutorial, the last picked row's click is replayed so its detail view matches
        // the new state. The as-cast yields null for non-equipment rows, which skips them.
        if (m_selectingInventoryItem != null && !CSTutorialManager.Instance.IsInTutorial())
        {
            CSUIInventoryItemEquipment tempItem = m_selectingInventoryItem as CSUIInventoryItemEquipment;
            if (tempItem != null)
                tempItem.OnItemClick();
        }
    }
    /// <summary>
    /// 刷新技能資訊
    /// </summary>
    public void RefreshSkillInfo()
    {
        // Uses the same two filters as CreateItems so that running index k lands on the row
        // CreateItems filled for the same entry. This depends on the skill table keeping its
        // content and order since the list was built.
        CSDatabase.SkillTable skillTable = CSDatabase.instance.GetSkillTable();
        int index = 0;
        foreach (var pair in skillTable)
        {
            {
                if ((m_currentCategoryType == CSUICategory.CategoryType.Skill ||
                    m_currentCategoryType == CSUICategory.CategoryType.Skill2) &&
                    pair.Value.m_type != 1)
                    continue;

                //被動技能要有學 & 要可裝備
                if (m_currentCategoryType == CSUICategory.CategoryType.PassiveSkill &&
                            (pair.Value.m_SkillType != CSDatabase.SkillType.Passive ||
                            CSDatabase.instance.GetGivePassiveSkillLv(pair.Value.m_id) == null))
                    continue;

                // 初始化裝備UI物件
                if (m_SkillItems[index].Init(m_currentCategoryType, pair.Value))
                    m_selectedInventoryItem = m_SkillItems[index];
                index++;
            }
        }
    }
    /// <summary>
    /// 刷新技能資訊(購買技能之後，移除技能有可能會導致顯示index錯誤，只能顯示技能，所以只能更新技能狀態)
    /// </summary>
    public void RefreshSkillInfoAfterBuy()
    {
        // Counts only entries with m_type 1 and refreshes them in order. This matches the row
        // layout built for Skill and Skill2, which use the same filter, but not the layout built
        // for PassiveSkill.
        CSDatabase.SkillTable skillTable = CSDatabase.instance.GetSkillTable();
        int index = 0;
        foreach (var pair in skillTable)
        {
            // 只更新搾取技能
            if (pair.Value.m_type == 1)
            {
                m_SkillItems[index].Refresh();
                index++;
            }
        }
    }
    /// <summary>
    /// 更改選取的裝備道具
    /// </summary>
    /// <param name="infoId"></param>
    public void ChangeSelectedItem(string infoId)
    {
        // The previous pick loses its highlight first. If no row matches infoId, nothing is
        // highlighted, but m_selectingInventoryItem still holds the old row.
        if (m_selectingInventoryItem != null)
            m_selectingInventoryItem.Unselect();

        // 遍例裝備列表
        for (int i = 0; i < m_items.Count; i++)
        {
            // 搜尋是否有該ID的裝備道具存在
            if (m_items[i].baseInfo != null && m_items[i].baseInfo.m_id == infoId)
            {
                // 設定此裝備為選取中
                m_selectingInventoryItem = m_items[i];
                m_items[i].CanSelect();

                // The slot index comes from the row's category, for example Shoes gives 4. The
                // preview receives both the id currently worn in that slot and the candidate id.
                int temp = CategoryTypeToInt(m_selectingInventoryItem.categoryType);
                CSUIRoleAttribute.instance.ShowTempEquipInfo(CSDataCenter.m_PKRoleInfo.EquipIn[temp],
                                                             m_selectingInventoryItem.baseInfo.m_id);
                break;
            }
        }
    }
    /// <summary>
    /// Unlike the string overload, there is no search. Because baseInfo.m_id is read, the given row
    /// must carry info, so the take-off row does not fit here.
    /// </summary>
    public void ChangeSelectedItem(CSUIInventoryItem inventoryItem)
    {
        // 取消上一個選取的裝備
        if (m_selectingInventoryItem != null)
            m_selectingInventoryItem.Unselect();

        // 設定此裝備為選取中
        m_selectingInventoryItem = inventoryItem;
        inventoryItem.CanSelect();

        int temp = CategoryTypeToInt(m_selectingInventoryItem.categoryType);

        CSUIRoleAttribute.instance.ShowTempEquipInfo(CSDataCenter.m_PKRoleInfo.EquipIn[temp],
                                                     m_selectingInventoryItem.baseInfo.m_id);
    }
    /// <summary>
    /// Validates a click and sends the matching server request. The result is applied only later,
    /// by the onRespond handlers through SetSelectedItemOnRespond.
    /// </summary>
    public void ChangeEquipItem(CSUIInventoryItem inventoryItem)
    {
        // 點選到己裝備的項目時，不做處理
        if (inventoryItem == m_selectedInventoryItem &&
            (m_currentCategoryType != CSUICategory.CategoryType.Skill &&
            m_currentCategoryType != CSUICategory.CategoryType.Skill2 &&
            m_currentCategoryType != CSUICategory.CategoryType.PassiveSkill))
            return;

        
        // When CanSelect fails, skill rows are highlighted locally and shown as not learned, with
        // no request sent. Equipment rows simply do nothing.
        if (!inventoryItem.CanSelect())
        {
            if (m_currentCategoryType == CSUICategory.CategoryType.Skill ||
                m_currentCategoryType == CSUICategory.CategoryType.Skill2 ||
                m_currentCategoryType == CSUICategory.CategoryType.PassiveSkill )
            {
                // 取消上一個選取技能
                if (m_selectedInventoryItem != null)
                    m_selectedInventoryItem.Unselect();

                var skillItem = inventoryItem as CSUIInventoryItemSkill;
                if (skillItem != null)
                {
                    skillItem.m_selected.SetActive(true);
                }

                m_selectedInventoryItem = inventoryItem;
                CSUIRoleAttribute.instance.ShowNonLearnSkillInfo(m_selectedInventoryItem);
            }
            return;
        }

        // Skill slot 0 refuses a skill already in slot 1 and shows a message. Re-equipping the
        // skill already in slot 0 is silently ignored, except during a tutorial, where the request
        // goes out again.
        if (m_currentCategoryType == CSUICategory.CategoryType.Skill)
        {
            if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[1]) &&
                CSDataCenter.m_PKRoleInfo.Nirvana_Use[1].Equals(inventoryItem.baseInfo.m_id))
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AlreadyEquipSameSkill"), 3);
                return;
            }
            //教學開啟狀態只有允許選取同技能
            if (!CSTutorialManager.Instance.IsInTutorial() && CSDataCenter.m_PKRoleInfo.Nirvana_Use[0] == inventoryItem.baseInfo.m_id)
            {
                return;
            }
        }
        // This mirrors the Skill check with the two slot indexes swapped.
        if (m_currentCategoryType == CSUICategory.CategoryType.Skill2)
        {
            if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0]) &&
                CSDataCenter.m_PKRoleInfo.Nirvana_Use[0].Equals(inventoryItem.baseInfo.m_id))
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AlreadyEquipSameSkill"), 3);
                return;
            }

            if (!CSTutorialManager.Instance.IsInTutorial() && CSDataCenter.m_PKRoleInfo.Nirvana_Use[1] == inventoryItem.baseInfo.m_id)
            {
                return;
            }
        }

        // The overlay stays up until one of the onRespond handlers hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);

        // 將要更新的裝備道具記錄起來，等到收到Packet回應時，用來判斷要設定哪個裝備道具為裝備中
        m_selectingInventoryItem = inventoryItem;

        if (inventoryItem.categoryType == CSUICategory.CategoryType.Skill)
        {

            // Without a connection, a Hashtable whose "res" entry is SUCCESS is passed to Send.
            // With a connection the argument is null.
            Hashtable table = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                table = new Hashtable();
                table.Add("res", CSConstantHeader.SUCCESS);
            }
            // The second argument picks the slot: 0 for Skill here and 1 for Skill2 below.
            EquipSkillC2S.Send(inventoryItem.baseInfo.m_id, 0, table);
        }
        else if (inventoryItem.categoryType == CSUICategory.CategoryType.Skill2)
        {

            Hashtable table = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                table = new Hashtable();
                table.Add("res", CSConstantHeader.SUCCESS);
            }
            EquipSkillC2S.Send(inventoryItem.baseInfo.m_id, 1, table);
        }
        else if (inventoryItem.categoryType == CSUICategory.CategoryType.PassiveSkill)
        {
            Hashtable table = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                table = new Hashtable();
                table.Add("res", CSConstantHeader.SUCCESS);
            }
            EquipPassiveSkillC2S.Send(inventoryItem.baseInfo.m_id, table);
        }        
        else
        {
            // The slot index mapping is the same as in CategoryTypeToInt. Waist is 3 and Shoes is
            // 4, which differs from the order of the cases.
            int surfixIndex = 0;
            switch (inventoryItem.categoryType)
            {
                case CSUICategory.CategoryType.Hair:
                    surfixIndex = 0;
                    break;
                case CSUICategory.CategoryType.Bikini:
                    surfixIndex = 1;
                    break;
                case CSUICategory.CategoryType.Gloves:
                    surfixIndex = 2;
                    break;
                case CSUICategory.CategoryType.Shoes:
                    surfixIndex = 4;
                    break;
                case CSUICategory.CategoryType.Waist:
                    surfixIndex = 3;
                    break;
                case CSUICategory.CategoryType.Accessory:
                    surfixIndex = 5;
                    break;
            }

            Hashtable table = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                table = new Hashtable();
                table.Add("res", CSConstantHeader.SUCCESS);
            }

            // The take-off row carries no info, so it sends a take-off for the slot. Any other row
            // sends its id, the slot and the role id.
            if (inventoryItem.baseInfo == null)
            {
                TakeOffEquipC2S.Send(surfixIndex, 0, table);
            }
            else
            {
                SetupEquipC2S.Send(inventoryItem.baseInfo.m_id, surfixIndex, CSDataCenter.m_PKRoleInfo.RoleID, table);
            }
        }
    }
    /// <summary>
    /// 顯示Inventory
    /// </summary>
    public void BringPanel(CSUICategory.CategoryType categoryType)
    {
        // Activating first subscribes the response handlers, then the rows are built while the
        // panel is visible. The temporary equipment preview is hidden at once, without waiting for
        // the slide to finish.
        gameObject.SetActive(true);
        CreateItems(categoryType);

        // The contents start 420 units to the right of their resting x. For example, a resting x
        // of 0 starts at 420 and slides back to 0 over 0.3 seconds.
        m_contents.localPosition = new Vector3(m_orgPos.x + 420, m_orgPos.y, m_orgPos.z);

        // 先往右移動，影像關閉後再顯示過來
        HOTween.Kill(m_contents);
        // The slide is linear with an absolute target. AutoKill frees the tween when it finishes,
        // and the completion callback runs only after the panel has arrived.
        HOTween.To(m_contents,
                   0.3f,
                   new TweenParms().Prop("localPosition", m_orgPos, false).Ease(EaseType.Linear).OnComplete(
                delegate()
                {
                   m_listPanel.MoveRelative(Vector3.up); //static的物件推到stack上會蓋掉前面的遮罩,而呼叫task release,下一次開啟時不會重新加入stack

                    //考慮任務可能push webImage
                    foreach (CSUIInventoryItem item in m_items)
                    {
                        // For each row whose CSVisibleObject target is active, the target is
                        // switched off and back on, which runs that object's disable and enable
                        // callbacks again.
                        CSVisibleObject interfaceVisible = item.gameObject.GetComponentInChildren<CSVisibleObject>();
                        if (interfaceVisible != null)
                        {
                            if (interfaceVisible.m_GO.activeSelf)
                            {
                                interfaceVisible.m_GO.SetActive(false);
                                interfaceVisible.m_GO.SetActive(true);
                            }
                        }
                    }

                    #region 教學:穿裝備
                    // The tutorial step runs only after the slide. If a tutorial is active,
                    // scrolling is disabled until the finish callback turns it back on.
                    CSTutorialManager.Instance.DoTutorial();

                    if (CSTutorialManager.Instance.IsInTutorial())
                    {
                        CSTutorialManager.Instance.SetTutorialFinishCallback(TutorialFinishCallback);
                        m_listPanel.enabled = false;
                    }
                    #endregion
                }).AutoKill(true));

        // 隱藏正在測試中的裝備
        if (CSUIRoleAttribute.instance != null)
            CSUIRoleAttribute.instance.HideTempEquipInfo();
    }

    /// <summary>
    /// Re-enables the scroll view that BringPanel disabled when a tutorial was running.
    /// </summary>
    private void TutorialFinishCallback()
    {
        // 強制回復點擊功能
        m_listPanel.enabled = true;
    }

    /// <summary>
    /// 隱藏Inventory
    /// </summary>
    public void DropPanel() 
    {
        // The slide-out kills any running slide first, targets the same 420-unit offset used by
        // BringPanel, and deactivates the panel only when it arrives. Deactivation unsubscribes
        // the response handlers through OnDisable.
        HOTween.Kill(m_contents);
        HOTween.To(m_contents,
                   0.3f,
                   new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 420, m_orgPos.y, m_orgPos.z), false).Ease(EaseType.Linear).OnComplete(
                    delegate()
                    {
                        gameObject.SetActive(false);
                    }).AutoKill(true));
    }

    /// <summary>
    /// Swaps two entries when entry1 sits at j, entry2 sits at i, and j &lt; i. Trace [A,B,C] with
    /// j=0, i=2, entry1=A, entry2=C: removing C gives [A,B], inserting C at 0 gives [C,A,B],
    /// removing A gives [C,B], and inserting A at 2 gives [C,B,A].
    /// </summary>
    void RemoveAndInsert(List<CSDatabase.InventoryInfo> table, CSDatabase.InventoryInfo entry2, int i, CSDatabase.InventoryInfo entry1, int j)
    {
        table.Remove(entry2);
        table.Insert(i, entry2);
        table.Remove(entry1);
        table.Insert(j, entry1);
    }

    /// <summary>
    /// Moves the item worn in the current slot to index 0, then runs a pairwise pass over the rest.
    /// Each later entry is compared with the one at j and swapped forward when the rule prefers it.
    /// Comparisons read table[j] afresh on each step, so a swap changes the entry later pairs are
    /// checked against.
    /// </summary>
    void RearrangeEquipTable(List<CSDatabase.InventoryInfo> table, bool sortbyownfirst = false)
    {
        int temp = CategoryTypeToInt(instance.CurrentCategoryType);
        bool sortequiped = false;

        if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[temp]))
        {
            for (int i = 0; i < table.Count; i++)
            {
                if (CSDataCenter.m_PKRoleInfo.EquipIn[temp].Equals(table[i].m_id))
                {
                    CSDatabase.InventoryInfo targetE = table[i];

                    table.Remove(table[i]);
                    table.Insert(0, targetE);

                    sortequiped = true;
                    break;
                }
            }
        }

        // The worn item stays fixed at index 0 by starting the pass at 1.
        int j = 0;
        if (sortequiped)
            j = 1;

        if (sortbyownfirst)
        {
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    CSDatabase.InventoryInfo targetA = table[j];
                    CSDatabase.InventoryInfo targetB = table[i];

                    // Owned entries come first. Among those, entries on the same side of the role
                    // level are ordered by higher summed attributes, and an equippable entry beats
                    // one above the level.
                    if (targetA.m_currentOwn && targetB.m_currentOwn)
                    {
                        if (targetA.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && targetB.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV ||
                            targetA.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV && targetB.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV)
                        {
                            float targetAAttr = CSPropertyValue.GetAccAllValue(CSDataCenter.GetEquipmentPropertyValue(targetA.m_id));
                            float targetBAttr = CSPropertyValue.GetAccAllValue(CSDataCenter.GetEquipmentPropertyValue(targetB.m_id));

                            if (targetAAttr < targetBAttr)
                            {
                                RemoveAndInsert(table, targetB, j, targetA, i);
                            }
                        }
                        else
                        {
                            if (targetA.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV && targetB.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV)
                            {
                                RemoveAndInsert(table, targetB, j, targetA, i);
                            }
                        }
                    }
                    else if (!targetA.m_currentOwn && targetB.m_currentOwn)
                    {
                        RemoveAndInsert(table, targetB, j, targetA, i);
                    }
                    else if (!targetA.m_currentOwn && !targetB.m_currentOwn)
                    {
                        // For two unowned entries, the one whose fragment Amount reaches
                        // m_condition[0] is moved ahead of one that does not.
                        CSDatabase.FragmentInfo fragmentA = CSDatabase.instance.GetFragmentInfoById(targetA.m_CombineFrom);
                        CSDatabase.FragmentInfo fragmentB = CSDatabase.instance.GetFragmentInfoById(targetB.m_CombineFrom);

                        if (fragmentA.Amount < fragmentA.m_condition[0] && fragmentB.Amount >= fragmentB.m_condition[0])
                        {
                            RemoveAndInsert(table, targetB, j, targetA, i);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
        else
        {
            // Without sortbyownfirst, the order comes from CompareEquipByChildhoodRule. A result
            // of 1 means entry2 should come first.
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    CSDatabase.InventoryInfo targetA = table[j];
                    CSDatabase.InventoryInfo targetB = table[i];

                    if (CompareEquipByChildhoodRule(targetA, targetB) == 1)
                    {
                        RemoveAndInsert(table, targetB, j, targetA, i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same structure as RearrangeEquipTable, including the worn-item-first step and the own-first
    /// branch. Only the default branch differs, using CompareEquipByChildhoodRule2.
    /// </summary>
    void RearrangeEquipTable2(List<CSDatabase.InventoryInfo> table, bool sortbyownfirst = false)
    {
        int temp = CategoryTypeToInt(instance.CurrentCategoryType);
        bool sortequiped = false;

        if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[temp]))
        {
            for (int i = 0; i < table.Count; i++)
            {
                if (CSDataCenter.m_PKRoleInfo.EquipIn[temp].Equals(table[i].m_id))
                {
                    CSDatabase.InventoryInfo targetE = table[i];

                    table.Remove(table[i]);
                    table.Insert(0, targetE);

                    sortequiped = true;
                    break;
                }
            }
        }

        int j = 0;
        if (sortequiped)
            j = 1;

        if (sortbyownfirst)
        {
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    CSDatabase.InventoryInfo targetA = table[j];
                    CSDatabase.InventoryInfo targetB = table[i];

                    if (targetA.m_currentOwn && targetB.m_currentOwn)
                    {
                        if (targetA.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && targetB.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV ||
                            targetA.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV && targetB.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV)
                        {
                            float targetAAttr = CSPropertyValue.GetAccAllValue(CSDataCenter.GetEquipmentPropertyValue(targetA.m_id));
                            float targetBAttr = CSPropertyValue.GetAccAllValue(CSDataCenter.GetEquipmentPropertyValue(targetB.m_id));

                            if (targetAAttr < targetBAttr)
                            {
                                RemoveAndInsert(table, targetB, j, targetA, i);
                            }
                        }
                        else
                        {
                            if (targetA.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV && targetB.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV)
                            {
                                RemoveAndInsert(table, targetB, j, targetA, i);
                            }
                        }
                    }
                    else if (!targetA.m_currentOwn && targetB.m_currentOwn)
                    {
                        RemoveAndInsert(table, targetB, j, targetA, i);
                    }
                    else if (!targetA.m_currentOwn && !targetB.m_currentOwn)
                    {
                        CSDatabase.FragmentInfo fragmentA = CSDatabase.instance.GetFragmentInfoById(targetA.m_CombineFrom);
                        CSDatabase.FragmentInfo fragmentB = CSDatabase.instance.GetFragmentInfoById(targetB.m_CombineFrom);

                        if (fragmentA.Amount < fragmentA.m_condition[0] && fragmentB.Amount >= fragmentB.m_condition[0])
                        {
                            RemoveAndInsert(table, targetB, j, targetA, i);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
        else
        {
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    CSDatabase.InventoryInfo targetA = table[j];
                    CSDatabase.InventoryInfo targetB = table[i];

                    // CompareEquipByChildhoodRule2 ranks synthesizable unowned entries above
                    // everything except the worn item.
                    if (CompareEquipByChildhoodRule2(targetA, targetB) == 1)
                    {
                        RemoveAndInsert(table, targetB, j, targetA, i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns -1 when entry1 should come first, 1 when entry2 should, and 0 only through an
    /// attribute tie. The tiers are checked in order: worn in the current slot, equippable (owned
    /// and level met), level-up possible, limit break possible, owned, synthesizable, any
    /// fragments. Each tier where both or neither side qualifies falls through to the next;
    /// GetAttributeCompare settles ties at the end.
    /// </summary>
    int CompareEquipByChildhoodRule(CSDatabase.InventoryInfo entry1, CSDatabase.InventoryInfo entry2)
    {
        int temp = CategoryTypeToInt(instance.CurrentCategoryType);
        if (CSDataCenter.m_PKRoleInfo.EquipIn[temp].Equals(entry1.m_id))     // Entry1是配戴中
        {
            return -1;
        }

        if (CSDataCenter.m_PKRoleInfo.EquipIn[temp].Equals(entry2.m_id))     // Entry2是配戴中
        {
            return 1;
        }

        CSDatabase.FragmentInfo fragmentE = CSDatabase.instance.GetFragmentInfoById(entry1.m_CombineFrom);
        CSDatabase.FragmentInfo fragmentT = CSDatabase.instance.GetFragmentInfoById(entry2.m_CombineFrom);

        // The attribute comparison is computed up front and reused as the tie-breaker in every
        // tier.
        int LastResult = GetAttributeCompare(entry1, entry2);

        bool isConditionOK1 = entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry1.m_currentOwn;
        bool isConditionOK2 = entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry2.m_currentOwn;

        if (isConditionOK1 && isConditionOK2)                 // Entry1與Entry2都能裝備
        {
            // Level-up needs the entry's m_lv to be a valid index into m_condition and Amount to
            // reach that threshold. For example, m_lv = 2 with thresholds of length 3 compares
            // Amount to m_condition[2].
            bool isConditionOK3 = entry1.m_lv < fragmentE.m_condition.Length && fragmentE.Amount >= fragmentE.m_condition[entry1.m_lv];

            bool isConditionOK4 = entry2.m_lv < fragmentT.m_condition.Length && fragmentT.Amount >= fragmentT.m_condition[entry2.m_lv];

            if (isConditionOK3 && isConditionOK4)                      // Entry1與Entry2都有辦法提升Lv
            {
                return LastResult;
            }
            else                                                       // Entry1與Entry2其中有一個有辦法提升Lv
            {
                if (isConditionOK3)
                {
                    return -1;
                }

                if (isConditionOK4)
                {
                    return 1;
                }

                // The limit break flag needs at least 6 slots, a Quality below 6 and no empty
                // slot. For example, six filled slots with Quality 5 give true, and one empty slot
                // gives false.
                bool isLimitBreak1 = entry1.Slot.Count >= 6 && entry1.Quality < 6;

                bool isLimitBreak2 = entry2.Slot.Count >= 6 && entry2.Quality < 6;

                for (int i = 0; i < entry1.Slot.Count; i++)
                {
                    if (string.IsNullOrEmpty(entry1.Slot[i]))        // 尚未超破
                    {
                        isLimitBreak1 = false;
                        break;
                    }
                }

                for (int i = 0; i < entry2.Slot.Count; i++)
                {
                    if (string.IsNullOrEmpty(entry2.Slot[i]))        // 尚未超破
                    {
                        isLimitBreak2 = false;
                        break;
                    }
                }

                if (isLimitBreak1 && isLimitBreak2)                 // Entry1 與Entry2都有辦法超破
                {
                    return LastResult;
                }
                else                                                 // Entry1與Entry2其中有一個有辦法超破
                {
                    if (isLimitBreak1)
                    {
                        return -1;
                    }

                    if (isLimitBreak2)
                    {
                        return 1;
                    }

                    return LastResult;
                }
            }
        }
        else                                                    // Entry1與Entry2兩個都不能配戴
        {
            // This branch covers pairs where at least one entry is not equippable. An equippable
            // entry still wins over a non-equippable one.
            if (isConditionOK1)
            {
                return -1;
            }

            if (isConditionOK2)
            {
                return 1;
            }

            bool isOwn1 = entry1.m_currentOwn;

            bool isOwn2 = entry2.m_currentOwn;

            if (isOwn1 && isOwn2)                              // Entry1與Entry2都已經擁有，但是裝備等級不足
            {
                return LastResult;
            }
            else                                              // Entry1與Entry2其中有一個還沒有擁有
            {
                if (isOwn1)                                     // Entry1已經擁有，但是Entry2還沒有擁有，由Entry1優先
                {
                    return -1;
                }
                if (isOwn2)                                     // Entry2已經擁有，但是Entry1還沒有擁有，由Entry2優先
                {
                    return 1;
                }

                // With neither entry owned, reaching the first threshold m_condition[0] counts as
                // able to synthesize.
                bool isAmountOK1 = fragmentE.Amount >= fragmentE.m_condition[0];

                bool isAmountOK2 = fragmentT.Amount >= fragmentT.m_condition[0];

                if (isAmountOK1 && isAmountOK2)                   // Entry1與Entry2都能夠合成
                {
                    return LastResult;
                }
                else                                                    // Entry1與Entry2其中一個能夠合成
                {
                    if (isAmountOK1)
                    {
                        return -1;
                    }
                    if (isAmountOK2)
                    {
                        return 1;
                    }

                    bool isAmount1 = fragmentE.Amount > 0;

                    bool isAmount2 = fragmentT.Amount > 0;

                    if (isAmount1 && isAmount2)                  // Entry1與Entry2已經收集到碎片，但顯示數量會發生補償，提示玩家現在可解放
                    {
                        return LastResult;
                    }
                    else                                             // Entry1與Entry2尚未收集到碎片，或都有收集到
                    {
                        if (isAmount1)
                        {
                            return -1;
                        }
                        if (isAmount2)
                        {
                            return 1;
                        }

                        return LastResult;
                    }
                }
            }
        }
    }

    // 表示類型轉為int
    public int CategoryTypeToInt(CSUICategory.CategoryType Type)
    {
        // Non-equipment categories fall through to 0, the same value as Hair. The result indexes
        // EquipIn, so Shoes reads EquipIn[4] and Waist reads EquipIn[3].
        int temp = 0;
        switch (Type)
        {
            case CSUICategory.CategoryType.Hair:
                temp = 0;
                break;
            case CSUICategory.CategoryType.Bikini:
                temp = 1;
                break;
            case CSUICategory.CategoryType.Gloves:
                temp = 2;
                break;
            case CSUICategory.CategoryType.Shoes:
                temp = 4;
                break;
            case CSUICategory.CategoryType.Waist:
                temp = 3;
                break;
            case CSUICategory.CategoryType.Accessory:
                temp = 5;
                break;
        }
        return temp;
    }

    int CompareEquipByChildhoodRule2(CSDatabase.InventoryInfo entry1, CSDatabase.InventoryInfo entry2)
    {
        // Unlike CompareEquipByChildhoodRule, synthesizable unowned entries are ranked right after
        // the worn item, and there is no later synthesis tier. The remaining tiers match the other
        // rule.
        int temp = CategoryTypeToInt(instance.CurrentCategoryType);

        if (CSDataCenter.m_PKRoleInfo.EquipIn[temp].Equals(entry1.m_id))
        {
            // Entry1是配戴中
            return -1;
        }
        else if (CSDataCenter.m_PKRoleInfo.EquipIn[temp].Equals(entry2.m_id))
        {
            // Entry2是配戴中
            return 1;
        }

        CSDatabase.FragmentInfo fragmentE = CSDatabase.instance.GetFragmentInfoById(entry1.m_CombineFrom);
        CSDatabase.FragmentInfo fragmentT = CSDatabase.instance.GetFragmentInfoById(entry2.m_CombineFrom);

        int LastResult = GetAttributeCompare(entry1, entry2);

        // Synthesizable here means not owned and fragment Amount at or above m_condition[0]. When
        // both qualify, the attribute tie-breaker decides.
        if (!entry1.m_currentOwn && fragmentE.Amount >= fragmentE.m_condition[0] && !entry2.m_currentOwn && fragmentT.Amount >= fragmentT.m_condition[0])
        {
            // Entry1與Entry2都能合成
            return LastResult;
        }
        else
        {
            // Entry1能合成，Entry2不行
            if (!entry1.m_currentOwn && fragmentE.Amount >= fragmentE.m_condition[0])
            {
                return -1;
            }
            // Entry2能合成，Entry1不行
            if (!entry2.m_currentOwn && fragmentT.Amount >= fragmentT.m_condition[0])
            {
                return 1;
            }
        }

        // Owned entries never reach the synthesis checks above, so from here the order follows
        // equippability, level-up, limit break, ownership and fragments.
        bool isConditionOK1 = entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry1.m_currentOwn;
        bool isConditionOK2 = entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry2.m_currentOwn;

        if (isConditionOK1 && isConditionOK2)
        {
            // Entry1與Entry2都能裝備
            bool isConditionOK3 = entry1.m_lv < fragmentE.m_condition.Length && fragmentE.Amount >= fragmentE.m_condition[entry1.m_lv];

            bool isConditionOK4 = entry2.m_lv < fragmentT.m_condition.Length && fragmentT.Amount >= fragmentT.m_condition[entry2.m_lv];

            if (isConditionOK3 && isConditionOK4)
            {
                // Entry1與Entry2都有辦法提升Lv
                return LastResult;
            }
            else
            {
                // Entry1與Entry2其中有一個有辦法提升Lv
                if (isConditionOK3)
                {
                    return -1;
                }

                if (isConditionOK4)
                {
                    return 1;
                }

                bool isLimitBreak1 = entry1.Slot.Count >= 6 && entry1.Quality < 6;

                bool isLimitBreak2 = entry2.Slot.Count >= 6 && entry2.Quality < 6;

                for (int i = 0; i < entry1.Slot.Count; i++)
                {
                    if (string.IsNullOrEmpty(entry1.Slot[i]))
                    {
                        // 尚未超破
                        isLimitBreak1 = false;
                        break;
                    }
                }

                for (int i = 0; i < entry2.Slot.Count; i++)
                {
                    if (string.IsNullOrEmpty(entry2.Slot[i]))
                    {
                        // 尚未超破
                        isLimitBreak2 = false;
                        break;
                    }
                }

                if (isLimitBreak1 && isLimitBreak2)
                {
                    // Entry1 與Entry2都有辦法超破
                    return LastResult;
                }
                else
                {
                    // Entry1與Entry2其中有一個有辦法超破
                    if (isLimitBreak1)
                    {
                        return -1;
                    }

                    if (isLimitBreak2)
                    {
                        return 1;
                    }

                    return LastResult;
                }
            }
        }
        else
        {
            // Entry1與Entry2兩個都不能配戴
            if (isConditionOK1)
            {
                return -1;
            }

            if (isConditionOK2)
            {
                return 1;
            }


            bool isOwn1 = entry1.m_currentOwn;

            bool isOwn2 = entry2.m_currentOwn;

            if (isOwn1 && isOwn2)
            {
                // Entry1與Entry2都已經擁有，但是裝備等級不足
                return LastResult;
            }
            else
            {
                // Entry1與Entry2其中有一個還沒有擁有
                if (isOwn1)
                {
                    return -1;
                }

                if (isOwn2)
                {
                    return 1;
                }

                bool isAmount1 = fragmentE.Amount > 0;

                bool isAmount2 = fragmentT.Amount > 0;

                if (isAmount1 && isAmount2)
                {
                    // Entry1與Entry2已經收集到碎片，但顯示數量會發生補償，提示玩家現在可解放
                    return LastResult;
                }
                else
                {
                    // Entry1與Entry2尚未收集到碎片，或都有收集到
                    if (isAmount1)
                    {
                        return -1;
                    }

                    if (isAmount2)
                    {
                        return 1;
                    }
                }

                return LastResult;
            }
        }
    }

    int GetAttributeCompare(CSDatabase.InventoryInfo entry1, CSDatabase.InventoryInfo entry2)
    {
        // Each entry's property values are summed through GetAccAllValue. The higher total sorts
        // first: 120 against 95 returns -1, and equal totals return 0.
        float temp1 = CSPropertyValue.GetAccAllValue(CSDataCenter.GetEquipmentPropertyValue(entry1.m_id));
        float temp2 = CSPropertyValue.GetAccAllValue(CSDataCenter.GetEquipmentPropertyValue(entry2.m_id));

        if (temp1 > temp2)
        {
            return -1;
        }
        else if (temp2 > temp1)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
#endregion
}
