/*
 * A debug panel that grants equipment, items, levels, experience or coins to the current account,
 * and shows what will change before it is sent. The player picks a category button (UIType), then
 * a sub-type from a pooled button list, then optionally one entry from a second pooled list; each
 * choice sets m_SendType, which SetSendType maps to one of the Send* methods held in m_EventSend.
 * EventSend validates the selection and calls that method. The method either posts a form to a
 * server URL or, when CSNetworkManager reports no connection, builds a Hashtable command and
 * passes it to NoticeUpdateC2S. The reply comes back through OnRespond_NoticeUpdate, which writes
 * the returned values into CSDatabase and CSDataCenter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSRespondData;

public class CSFavorite_GetNeed : MonoBehaviour
{
    /// <summary>
    /// Values index m_ButtonType in SetSelectCodeTypePosition(UIType), so the inspector array needs
    /// at least four entries in this order.
    /// </summary>
    public enum UIType
    {
        Equip,
        Item,
        Lv,
        Coin,
    }

    public enum SendType
    {
        None,
        FullEquip,
        FullItem,
        AddEquip,
        AddItem,
        LvPlayer,
        LvRole,
        AddPlayerExp,
        AddRoleExp,
        GiveMeCoin,
    }

    /// <summary>
    /// Max is only a count for the button loop. The numeric values 0 to 3 become m_SelectId
    /// strings, which SendGiveMeCoin compares against, and they match the positions in the coin
    /// arrays sent and received.
    /// </summary>
    public enum CoinType
    {
        General,
        Virtual,
        Pvp,
        Elite,
        Max,
    }

    /// <summary>
    /// Max serves only as the loop bound that creates one button per level or experience option.
    /// </summary>
    public enum LvType
    {
        PlayerLv,
        PlayerExp,
        RoleLv,
        RoleExp,
        Max,
    }

    public GameObject m_Panel;

    [SerializeField]
    UILabel m_SendCount;

    [SerializeField]
    GameObject m_SelectAll;
    [SerializeField]
    GameObject m_BtnSelectAll;

    [SerializeField]
    GameObject m_SelectFragment;
    [SerializeField]
    GameObject m_BtnSelectFragment;

    [SerializeField]
    UISprite m_ButtonMessage;
    [SerializeField]
    UILabel m_Message;
    [SerializeField]
    UILabel m_Compute;

    [SerializeField]
    UISprite[] m_ButtonType;
    [SerializeField]
    GameObject m_TypeSelect;

    [SerializeField]
    GameObject m_CodeTypeSelect;
    [SerializeField]
    GameObject m_CodeTypeSelectEnd;
    [SerializeField]
    UIScrollView m_ScrollViewCodeType;
    [SerializeField]
    GameObject m_BtnCodeTypeClone;

    [SerializeField]
    GameObject m_CodeItemSelect;
    [SerializeField]
    UIScrollView m_ScrollViewCodeItem;
    [SerializeField]
    GameObject m_BtnCodeItemClone;

    /// <summary>
    /// Set in Awake, so the most recently awakened panel is the one other code reaches.
    /// </summary>
    public static CSFavorite_GetNeed s_instance = null;

    /// <summary>
    /// Drives both the delegate chosen in SetSendType and the way Refresh rebuilds the panel, so it
    /// must stay in step with the visible selection.
    /// </summary>
    public CSFavorite_GetNeed.SendType m_SendType = SendType.None;
    public CSFavorite_GetNeed.UIType m_UIType = UIType.Equip;
    public CoinType m_CoinType = CoinType.General;
    /// <summary>
    /// Assigned only by SetSendType and SelectCodeItem. Setting SendType.None leaves the previous
    /// delegate in place.
    /// </summary>
    System.Action m_EventSend = null;
    /// <summary>
    /// For coins this holds the CoinType number as text, such as "2" for Pvp. For equipment and
    /// items it holds a database id. For levels it stays empty, which EventSend allows.
    /// </summary>
    public string m_SelectId = string.Empty;
    string m_SelectName = string.Empty;

    public bool ActiveSelectAll
    {
        get { return m_SelectAll.gameObject.activeSelf; }
        // Calls SetActive only when the state actually changes; the three properties below work
        // the same way.
        set { if (m_SelectAll.gameObject.activeSelf != value) m_SelectAll.gameObject.SetActive(value); }
    }

    public bool ActiveSelectFragment
    {
        get { return m_SelectFragment.gameObject.activeSelf; }
        set { if (m_SelectFragment.gameObject.activeSelf != value) m_SelectFragment.gameObject.SetActive(value); }
    }

    public bool ActiveButtonSelectFragment
    {
        get { return m_BtnSelectFragment.gameObject.activeSelf; }
        set { if (m_BtnSelectFragment.gameObject.activeSelf != value) m_BtnSelectFragment.gameObject.SetActive(value); }
    }

    public bool ActiveButtonSelectAll
    {
        get { return m_BtnSelectAll.gameObject.activeSelf; }
        set { if (m_BtnSelectAll.gameObject.activeSelf != value) m_BtnSelectAll.gameObject.SetActive(value); }
    }

    //------------------------------------------------------------------------------

    private void OnEnable()
    {
        // Subscribing here and removing in OnDisable means server update notices only reach the
        // panel while it is enabled. It also keeps a disabled panel from being called back.
        NoticeUpdateS2C.onRespond += OnRespond_NoticeUpdate;
    }

    private void OnDisable()
    {
        NoticeUpdateS2C.onRespond -= OnRespond_NoticeUpdate;
    }

    //------------------------------------------------------------------------------

    void Awake()
    {
        s_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_Message.text = string.Empty;
        m_ScrollViewCodeType.gameObject.SetActive(false);
        m_ScrollViewCodeItem.gameObject.SetActive(false);

        ActiveSelectAll = false;

        // Builds the category button list for the default Equip tab so the panel is never empty on
        // first show.
        SelectNeedType(UIType.Equip);
    }

    public void Refresh()
    {
        // Skipped unless the data center flag is set, so updates arriving while the panel is not
        // in use do not rebuild it.
        if (CSDataCenter.s_instance.m_UIGetNeed)
        {
            RefreshSendType();
            RefreshCompute();
        }
    }

    /// <summary>
    /// Resets every selection and highlight, then fills the pooled code-type button list for the
    /// chosen category. Buttons are created only when the pool is shorter than needed. Extra
    /// buttons are hidden, not destroyed, so switching tabs reuses them.
    /// </summary>
    public void SelectNeedType(UIType _type)
    {
        m_ScrollViewCodeType.gameObject.SetActive(false);
        m_ScrollViewCodeItem.gameObject.SetActive(false);
        m_CodeTypeSelect.gameObject.SetActive(false);
        m_CodeTypeSelectEnd.gameObject.SetActive(false);
        m_CodeItemSelect.gameObject.SetActive(false);
        m_UIType = _type;
        m_SelectId = string.Empty;
        m_SelectName = string.Empty;
        m_SendCount.text = "0";
        // Uses the UIType overload, which moves the tab highlight; the int overload moves the row
        // highlight.
        SetSelectCodeTypePosition(_type);
        m_Compute.gameObject.SetActive(false);
        m_ScrollViewCodeType.gameObject.SetActive(true);
        m_ScrollViewCodeType.ResetPosition();

        int i = 0;
        if (m_UIType == UIType.Equip)
        {
            SetSendType(SendType.FullEquip);
            ActiveButtonSelectFragment = false;
            ActiveButtonSelectAll = true;
            ActiveSelectAll = true;
            // Equipment shows six inventory types at rows 0 to 5, passing InventoryType values 1
            // to 6, so value 0 is never offered.
            for (; i < 6; i++)
            {
                if (m_BtnCodeTypeList.Count <= i)
                    CreateGameObject(m_BtnCodeTypeClone, m_ScrollViewCodeType, m_BtnCodeTypeList);

                m_BtnCodeTypeList[i].Init((CSDatabase.InventoryType)(i + 1), i);
            }

            // Continues from i = 6 and adds five logistics rows at indices 6 to 10. The cast i - 5
            // passes LogisticsType values 1 to 5.
            int target = i + 5;
            for (; i < target; i++)
            {
                if (m_BtnCodeTypeList.Count <= i)
                    CreateGameObject(m_BtnCodeTypeClone, m_ScrollViewCodeType, m_BtnCodeTypeList);

                m_BtnCodeTypeList[i].Init((CSDatabase.LogisticsType)(i - 5), i);
            }
        }

        if (m_UIType == UIType.Item)
        {
            SetSendType(SendType.FullItem);
            ActiveButtonSelectFragment = false;
            ActiveButtonSelectAll = true;
            ActiveSelectAll = true;
            // Items show ItemEffectCode values 0 to 14, one per row, with the enum value equal to
            // the row index.
            for (; i < 15; i++)
            {
                if (m_BtnCodeTypeList.Count <= i)
                    CreateGameObject(m_BtnCodeTypeClone, m_ScrollViewCodeType, m_BtnCodeTypeList);

                m_BtnCodeTypeList[i].Init((CSDatabase.ItemEffectCode)i, i);
            }
        }

        if (m_UIType == UIType.Lv)
        {
            // Lv and Coin tabs have no send action until a row is picked, so the type is reset to
            // None here.
            SetSendType(SendType.None);
            ActiveButtonSelectFragment = false;
            ActiveButtonSelectAll = false;
            for (; i < (int)LvType.Max; i++)
            {
                if (m_BtnCodeTypeList.Count <= i)
                    CreateGameObject(m_BtnCodeTypeClone, m_ScrollViewCodeType, m_BtnCodeTypeList);

                m_BtnCodeTypeList[i].Init((LvType)i, i);
            }
        }

        if (m_UIType == UIType.Coin)
        {
            SetSendType(SendType.None);
            ActiveButtonSelectFragment = false;
            ActiveButtonSelectAll = false;
            for (; i < (int)CoinType.Max; i++)
            {
                if (m_BtnCodeTypeList.Count <= i)
                    CreateGameObject(m_BtnCodeTypeClone, m_ScrollViewCodeType, m_BtnCodeTypeList);

                m_BtnCodeTypeList[i].Init((CoinType)i, i);
            }
        }

        // Hides pooled buttons left over from a longer earlier tab. For example, leaving Item (15
        // rows) for Coin (4 rows) hides rows 4 to 14.
        for (int j = i; j < m_BtnCodeTypeList.Count; j++)
            m_BtnCodeTypeList[j].gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared reset for every row pick. It clears the selected entry and count, turns off
    /// select-all, and shows the entry scroll view, because ActiveSelectAll was just set false.
    /// </summary>
    void SelectCodeTypeBase()
    {
        ActiveButtonSelectAll = false;
        ActiveSelectAll = false;
        ActiveButtonSelectFragment = true;
        ActiveSelectFragment = false;
        m_Compute.gameObject.SetActive(false);
        m_CodeTypeSelect.gameObject.SetActive(false);
        m_CodeTypeSelectEnd.gameObject.SetActive(false);
        // ActiveSelectAll was forced false above, so this always shows the entry list at this
        // point.
        m_ScrollViewCodeItem.gameObject.SetActive(!ActiveSelectAll);
        m_ScrollViewCodeItem.ResetPosition();
        m_CodeItemSelect.gameObject.SetActive(false);
        m_SelectId = string.Empty;
        m_SelectName = string.Empty;
        m_SendCount.text = "0";
    }

    /// <summary>
    /// Lists every equipment entry of one inventory type in the second pooled list. The pool grows
    /// as needed and surplus entries are hidden afterwards.
    /// </summary>
    public void SelectCodeType(CSDatabase.InventoryType _InventoryType, int CodeTypeIndex)
    {
        SetSendType(SendType.AddEquip);
        SelectCodeTypeBase();
        m_CodeTypeSelect.gameObject.SetActive(true);
        SetSelectCodeTypePosition(CodeTypeIndex);

        // Iterates the table in its own enumeration order, so the entry order on screen follows
        // CSDatabase.
        CSDatabase.InventoryTable IT = CSDatabase.instance.GetInventoryTableByType(_InventoryType);
        int i = 0;
        foreach (KeyValuePair<string, CSDatabase.InventoryInfo> kVP in IT)
        {
            if (m_BtnCodeItemList.Count <= i)
                CreateGameObject(m_BtnCodeItemClone, m_ScrollViewCodeItem, m_BtnCodeItemList);

            m_BtnCodeItemList[i].Init(kVP.Value);
            i++;
        }

        if (m_BtnCodeItemList.Count > i)
        {
            for (int j = i; j < m_BtnCodeItemList.Count; j++)
                m_BtnCodeItemList[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as the inventory overload, but it reads the logistics table. It also uses
    /// SendType.AddEquip, so logistics entries are granted through SendAddEquip too.
    /// </summary>
    public void SelectCodeType(CSDatabase.LogisticsType _LogisticsType, int CodeTypeIndex)
    {
        SetSendType(SendType.AddEquip);
        SelectCodeTypeBase();
        m_CodeTypeSelect.gameObject.SetActive(true);
        SetSelectCodeTypePosition(CodeTypeIndex);

        CSDatabase.LogisticsTable LT = CSDatabase.instance.GetLogisticsTableByType(_LogisticsType);
        int i = 0;
        foreach (KeyValuePair<string, CSDatabase.LogisticsInfo> kVP in LT)
        {
            if (m_BtnCodeItemList.Count <= i)
                CreateGameObject(m_BtnCodeItemClone, m_ScrollViewCodeItem, m_BtnCodeItemList);

            m_BtnCodeItemList[i].Init(kVP.Value);

            i++;
        }

        if (m_BtnCodeItemList.Count > i)
        {
            for (int j = i; j < m_BtnCodeItemList.Count; j++)
                m_BtnCodeItemList[j].gameObject.SetActive(false);
        }
    }

    public void SelectCodeType(CSDatabase.ItemEffectCode _ItemEffectCode, int CodeTypeIndex)
    {
        // Vip_Day rows are shown by SelectNeedType but clicking one does nothing; the previous
        // selection stays as it was.
        if (_ItemEffectCode == CSDatabase.ItemEffectCode.Vip_Day)
            return;

        SetSendType(SendType.AddItem);
        SelectCodeTypeBase();
        // The fragment filter button is offered only for Components items.
        ActiveButtonSelectFragment = _ItemEffectCode == CSDatabase.ItemEffectCode.Components;
        m_CodeTypeSelect.gameObject.SetActive(true);
        SetSelectCodeTypePosition(CodeTypeIndex);

        List<CSDatabase.ItemInfo> ItemList = CSDatabase.instance.GetItemListByItemEffectCode(_ItemEffectCode);
        int i = 0;

        for (i = 0; i < ItemList.Count; i++)
        {
            if (m_BtnCodeItemList.Count <= i)
                CreateGameObject(m_BtnCodeItemClone, m_ScrollViewCodeItem, m_BtnCodeItemList);

            m_BtnCodeItemList[i].Init(ItemList[i]);
        }

        if (m_BtnCodeItemList.Count > i)
        {
            for (int j = i; j < m_BtnCodeItemList.Count; j++)
                m_BtnCodeItemList[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Level and experience rows have no entry list. The row itself is the final choice, so the end
    /// marker and the running-sum label are shown, and every pooled entry is hidden.
    /// </summary>
    public void SelectCodeType(LvType _LvType)
    {
        SelectCodeTypeBase();
        m_CodeTypeSelectEnd.gameObject.SetActive(true);
        m_Compute.gameObject.SetActive(true);
        // The LvType value doubles as the row index, which matches how SelectNeedType placed these
        // buttons.
        SetSelectCodeTypePosition((int)_LvType);
        m_SelectId = string.Empty;
        m_SelectName = _LvType.ToString();
        if (_LvType == LvType.PlayerExp)
            SetSendType(SendType.AddPlayerExp);
        if (_LvType == LvType.PlayerLv)
            SetSendType(SendType.LvPlayer);
        if (_LvType == LvType.RoleExp)
            SetSendType(SendType.AddRoleExp);
        if (_LvType == LvType.RoleLv)
            SetSendType(SendType.LvRole);
        RefreshCompute();

        int i = 0;
        if (m_BtnCodeItemList.Count > i)
        {
            for (int j = i; j < m_BtnCodeItemList.Count; j++)
                m_BtnCodeItemList[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Coin rows work like level rows. In addition, they store the coin index as m_SelectId, which
    /// EventSend requires and SendGiveMeCoin reads.
    /// </summary>
    public void SelectCodeType(CoinType _CoinType)
    {
        SelectCodeTypeBase();
        m_CodeTypeSelectEnd.gameObject.SetActive(true);
        m_Compute.gameObject.SetActive(true);
        SetSelectCodeTypePosition((int)_CoinType);
        m_SelectId = ((int)_CoinType).ToString();
        m_SelectName = _CoinType.ToString();
        SetSendType(SendType.GiveMeCoin);
        // RefreshCompute reads m_CoinType, so it must be set before the call below.
        m_CoinType = _CoinType;
        RefreshCompute();

        int i = 0;
        if (m_BtnCodeItemList.Count > i)
        {
            for (int j = i; j < m_BtnCodeItemList.Count; j++)
                m_BtnCodeItemList[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called by an entry button with its world-space y. The marker moves to that height, and the
    /// count gets a default: 1 for equipment, 100 for items.
    /// </summary>
    public void SelectCodeItem(CSFavorite_GetNeed.SendType type, string id, string name, float targetY)
    {
        m_CodeItemSelect.gameObject.SetActive(true);
        // Sets world position, not local, because targetY comes from the clicked button's world
        // position.
        m_CodeItemSelect.transform.position = new Vector3(m_CodeItemSelect.transform.position.x, targetY, m_CodeItemSelect.transform.position.z);
        SetSendType(type);
        m_SelectId = id;
        m_SelectName = name;

        if (m_SendType == SendType.AddEquip)
        {
            m_SendCount.text = "1";
            m_EventSend = SendAddEquip;
        }
        if (m_SendType == SendType.AddItem)
        {
            m_SendCount.text = "100";
            m_EventSend = SendAddItem;
        }
    }

    /// <summary>
    /// Rows are stacked 60 units apart by pool size, so the fifth button sits at local y -240. Its
    /// y is also recorded in m_CodeTypePositionList, whose indices follow m_BtnCodeTypeList.
    /// </summary>
    public void CreateGameObject(GameObject copy, UIScrollView parent, List<CSFavorite_GetNeedCodeType> list)
    {
        GameObject obj = GameObject.Instantiate(copy);
        CSFavorite_GetNeedCodeType script = obj.GetComponent<CSFavorite_GetNeedCodeType>();
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = new Vector3(0, -60 * list.Count, 0);
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
        list.Add(script);
        m_CodeTypePositionList.Add(obj.transform.localPosition.y);
    }

    /// <summary>
    /// Entry buttons use the same 60-unit spacing but record no position list, because
    /// SelectCodeItem receives the y directly.
    /// </summary>
    public void CreateGameObject(GameObject copy, UIScrollView parent, List<CSFavorite_GetNeedCodeItem> list)
    {
        GameObject obj = GameObject.Instantiate(copy);
        CSFavorite_GetNeedCodeItem script = obj.GetComponent<CSFavorite_GetNeedCodeItem>();
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = new Vector3(0, -60 * list.Count, 0);
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
        list.Add(script);
    }

    List<CSFavorite_GetNeedCodeType> m_BtnCodeTypeList = new List<CSFavorite_GetNeedCodeType>();
    /// <summary>
    /// Grows only when a code-type button is created, so any index valid for m_BtnCodeTypeList is
    /// valid here.
    /// </summary>
    List<float> m_CodeTypePositionList = new List<float>();
    List<CSFavorite_GetNeedCodeItem> m_BtnCodeItemList = new List<CSFavorite_GetNeedCodeItem>();

    /// <summary>
    /// Rebuilds the sum label from the current stored value that matches m_SendType. Equipment and
    /// item types leave the label untouched.
    /// </summary>
    void RefreshCompute()
    {
        if (m_SendType == SendType.AddPlayerExp)
            SetCompute(CSDataCenter.m_PKHallRoad.Exp);
        if (m_SendType == SendType.LvPlayer)
            SetCompute(CSDataCenter.m_PKHallRoad.LV);
        if (m_SendType == SendType.AddRoleExp)
            SetCompute(CSDataCenter.m_PKRoleInfo.Exp);
        if (m_SendType == SendType.LvRole)
            SetCompute(CSDataCenter.m_PKRoleInfo.LV);
        if (m_SendType == SendType.GiveMeCoin)
        {
            if (m_CoinType == CoinType.General)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_General);
            if (m_CoinType == CoinType.Virtual)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_Virtual);
            if (m_CoinType == CoinType.Pvp)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_PVP);
            if (m_CoinType == CoinType.Elite)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_Elite);
        }
    }

    /// <summary>
    /// Rebuilds the panel after data changes. Equipment and item types fall back to their tab,
    /// which resets the type to FullEquip or FullItem. Level and coin types reselect the same row
    /// so the sum label shows fresh values.
    /// </summary>
    void RefreshSendType()
    {
        if (m_SendType == SendType.FullEquip)
            SelectNeedType(UIType.Equip);
        if (m_SendType == SendType.FullItem)
            SelectNeedType(UIType.Item);
        if (m_SendType == SendType.AddEquip)
            SelectNeedType(UIType.Equip);
        if (m_SendType == SendType.AddItem)
            SelectNeedType(UIType.Item);
        if (m_SendType == SendType.AddPlayerExp)
        {
            SelectNeedType(UIType.Lv);
            SelectCodeType(LvType.PlayerExp);
        }
        if (m_SendType == SendType.LvPlayer)
        {
            SelectNeedType(UIType.Lv);
            SelectCodeType(LvType.PlayerLv);
        }
        if (m_SendType == SendType.AddRoleExp)
        {
            SelectNeedType(UIType.Lv);
            SelectCodeType(LvType.RoleExp);
        }
        if (m_SendType == SendType.LvRole)
        {
            SelectNeedType(UIType.Lv);
            SelectCodeType(LvType.RoleLv);
        }
        if (m_SendType == SendType.GiveMeCoin)
        {
            SelectNeedType(UIType.Coin);
            SelectCodeType(m_CoinType);
        }
    }

    void SetSelectCodeTypePosition(UIType type)
    {
        // Only the y of the tab highlight changes, copied from the matching tab button.
        m_TypeSelect.gameObject.transform.localPosition = new Vector3(m_TypeSelect.transform.localPosition.x, m_ButtonType[(int)type].transform.localPosition.y, m_TypeSelect.transform.localPosition.z);
    }

    void SetSelectCodeTypePosition(int index)
    {
        // Both row markers take the stored y of the row at index. The sum label then follows the
        // end marker in world space, with z forced to 0.
        m_CodeTypeSelect.transform.localPosition = new Vector3(m_CodeTypeSelect.transform.localPosition.x, m_CodeTypePositionList[index], m_CodeTypeSelect.transform.localPosition.z);
        m_CodeTypeSelectEnd.transform.localPosition = new Vector3(m_CodeTypeSelectEnd.transform.localPosition.x, m_CodeTypePositionList[index], m_CodeTypeSelectEnd.transform.localPosition.z);
        m_Compute.transform.position = new Vector3(m_Compute.transform.position.x, m_CodeTypeSelectEnd.transform.position.y, 0);
    }

    /// <summary>
    /// Builds "current + added = result" with thousands separators. For example, initValue 1500 and
    /// count text "2,000" give "1,500 + 2,000 = 3,500". int.Parse throws on empty or non-digit
    /// text.
    /// </summary>
    void SetCompute(int initValue)
    {
        string count = m_SendCount.text.Replace(",", "");
        m_Compute.text = AreaCompute(initValue) + " + " + AreaCompute(count) + " = " + AreaCompute(initValue + int.Parse(count));
    }

    /// <summary>
    /// Appends a color-tagged "&gt;limit" to the label built by RefreshCompute, so it must run
    /// after it. Player level is capped by GetMaxExpData, and role level by the current player
    /// level. For example, role 28 plus 5 against player 30 appends "&gt;30".
    /// </summary>
    void CheckComputeLimit()
    {
        // 檢查玩家數量上限
        if (m_SendType == SendType.LvPlayer &&
            CSDataCenter.m_PKHallRoad.LV + int.Parse(m_SendCount.text) > CSDatabase.instance.GetMaxExpData().m_Lv)
        {
            // Appends to the text already in the label, so calling this twice without
            // RefreshCompute would repeat the suffix.
            m_Compute.text += " [ED1C24]>" + CSDatabase.instance.GetMaxExpData().m_Lv;
        }

        // 檢查角色數量上限
        if (m_SendType == SendType.LvRole &&
            CSDataCenter.m_PKRoleInfo.LV + int.Parse(m_SendCount.text) > CSDataCenter.m_PKHallRoad.LV)
        {
            m_Compute.text += " [ED1C24]>" + CSDataCenter.m_PKHallRoad.LV;
        }

        // 檢查幣的上限
        if (m_SendType == SendType.GiveMeCoin)
        {
            // For coins no cap suffix is added; the sum line is only rebuilt.
            if (m_CoinType == CoinType.General)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_General);
            if (m_CoinType == CoinType.Virtual)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_Virtual);
            if (m_CoinType == CoinType.Pvp)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_PVP);
            if (m_CoinType == CoinType.Elite)
                SetCompute(CSDataCenter.m_PKHallRoad.Coin_Elite);
        }
    }

    string AreaCompute(int value)
    {
        return AreaCompute(value.ToString());
    }

    /// <summary>
    /// Inserts commas from the left so that each group after the first has three digits. For
    /// example, "1234567": t=2 inserts at index 1, giving "1,234567", then t=1 inserts at 8-3=5,
    /// giving "1,234,567". The check skips a comma at the front when the length is an exact
    /// multiple of three, as in "123456" giving "123,456".
    /// </summary>
    string AreaCompute(string value)
    {
        for (int t = (value.Length / 3); t > 0; t--)
        {
            // 避免剛好整除
            if (3 * t != value.Length)
                value = value.Insert(value.Length - 3 * t, ",");
        }
        return value;
    }

    string URL(SendType type)
    {
        // The address comes from the first entry of the server list, and the path ends with the
        // SendType name, such as GiveMeCoin.
        return string.Format("https://{0}/BAGameServer/WizCmd/{1}", CSDataCenter.s_instance.GetServerListAll()[0].m_IP, type);
    }

    /// <summary>
    /// Lets other code run a grant without using the panel. The count is written as plain digits,
    /// so the Send* parsing works, and the panel is refreshed afterwards.
    /// </summary>
    public void EventSend_External(SendType type, string id, string name, int count)
    {
        SetSendType(type);
        m_SelectId = id;
        m_SelectName = name;
        m_SendCount.text = count.ToString();
        EventSend();
        Refresh();
    }

    /// <summary>
    /// Only these nine types get a delegate. None keeps whatever delegate was set before.
    /// </summary>
    void SetSendType(SendType type)
    {
        m_SendType = type;

        if (m_SendType == SendType.FullEquip)
            m_EventSend = SendFullEquip;
        if (m_SendType == SendType.FullItem)
            m_EventSend = SendFullItem;
        if (m_SendType == SendType.AddEquip)
            m_EventSend = SendAddEquip;
        if (m_SendType == SendType.AddItem)
            m_EventSend = SendAddItem;
        if (m_SendType == SendType.AddPlayerExp)
            m_EventSend = SendAddPlayerExp;
        if (m_SendType == SendType.LvPlayer)
            m_EventSend = SendLvPlayer;
        if (m_SendType == SendType.AddRoleExp)
            m_EventSend = SendAddRoleExp;
        if (m_SendType == SendType.LvRole)
            m_EventSend = SendLvRole;
        if (m_SendType == SendType.GiveMeCoin)
            m_EventSend = SendGiveMeCoin;
    }

    /// <summary>
    /// An empty selection is rejected only for types that need a specific target: AddEquip,
    /// AddItem, GiveMeCoin and None. The status line is then rebuilt from id, name and count, and
    /// the send delegate runs.
    /// </summary>
    void EventSend()
    {
        if (string.IsNullOrEmpty(m_SelectId) &&
            m_SendType != SendType.LvPlayer && m_SendType != SendType.LvRole &&
            m_SendType != SendType.AddPlayerExp && m_SendType != SendType.AddRoleExp &&
            m_SendType != SendType.FullEquip && m_SendType != SendType.FullItem)
        {
            m_Message.text = "沒有選擇傳送的內容";
            return;
        }

        m_Message.text = string.Empty;
        if (!string.IsNullOrEmpty(m_SelectId))
            m_Message.text += "[D6FFD2]編碼[FFFFFF]" + m_SelectId;
        if (!string.IsNullOrEmpty(m_SelectName))
            m_Message.text += "[D6FFD2]名稱[FFFFFF]" + m_SelectName;
        if (!string.IsNullOrEmpty(m_SendCount.text))
            m_Message.text += "[D6FFD2]數量[FFFFFF]" + m_SendCount.text;

        // Commas added for display are removed before sending, because every Send* method passes
        // this text to int.Parse or into the form.
        m_SendCount.text = m_SendCount.text.Replace(",", "");
        if (m_EventSend != null)
            m_EventSend();
    }

    /// <summary>
    /// Toggles select-all. While it is on, the entry list and count field are hidden and the count
    /// is reset to 1.
    /// </summary>
    void EventSelectAll()
    {
        ActiveSelectAll = !ActiveSelectAll;
        m_ScrollViewCodeItem.gameObject.SetActive(!ActiveSelectAll);
        m_SendCount.gameObject.SetActive(!ActiveSelectAll);
        m_SelectId = string.Empty;
        m_SelectName = "全部裝備";
        m_SendCount.text = "1";
    }

    /// <summary>
    /// Runs on each edit of the count field. It strips commas so the parsing in RefreshCompute and
    /// CheckComputeLimit sees plain digits, then reformats the text with commas last, after both
    /// have used it.
    /// </summary>
    public void EventSendCountOnChange()
    {
        string[] RemoveLine = m_SendCount.text.Split(new char[] { ',' });
        m_SendCount.text = string.Empty;
        for (int i = 0; i < RemoveLine.Length; i++)
            m_SendCount.text += RemoveLine[i];

        RefreshCompute();
        CheckComputeLimit();

        m_SendCount.text = AreaCompute(m_SendCount.text);
    }

    public void EventSendCountOnSubmit()
    {

    }

    void EventSelectFragment()
    {
        // Toggles the fragment filter, then asks every pooled entry button to redraw against the
        // new state.
        m_SelectFragment.gameObject.SetActive(!ActiveSelectFragment);

        foreach (CSFavorite_GetNeedCodeItem script in m_BtnCodeItemList)
            script.Refresh();
    }

    void EventMessage()
    {
        // Toggles the message panel between y 0 and a lowered position of -(height - 50). For
        // example, a height of 300 moves it to -250.
        if (m_ButtonMessage.transform.localPosition.y == 0)
            m_ButtonMessage.transform.localPosition = new Vector3(m_ButtonMessage.transform.localPosition.x, (m_ButtonMessage.height - 50) * -1f, m_ButtonMessage.transform.localPosition.z);
        else
            m_ButtonMessage.transform.localPosition = new Vector3(m_ButtonMessage.transform.localPosition.x, 0, m_ButtonMessage.transform.localPosition.z);
    }

    //------------------------------------------------------------------------------

    void SendFullEquip()
    {
        // The form stays empty in both modes. When connected, the request only names the FullEquip
        // command in its URL.
        WWWForm param = new WWWForm();

        Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ht.Add("cmd", "equip");
            ArrayList AL_List = new ArrayList();
            ht.Add("list", AL_List);

            // Offline, every inventory entry of every type is granted at quality 1 and level 1,
            // with six empty slot strings.
            foreach (KeyValuePair<CSDatabase.InventoryType, CSDatabase.InventoryTable> kVP in CSDatabase.instance.GetInventoryTable())
            {
                foreach (KeyValuePair<string, CSDatabase.InventoryInfo> value in kVP.Value)
                {
                    Hashtable HT_List = new Hashtable();
                    ArrayList AL_slot = new ArrayList();
                    for (int i = 0; i < 6; i++) AL_slot.Add(string.Empty);
                    HT_List.Add("id", value.Value.m_id);
                    HT_List.Add("quality", 1);
                    HT_List.Add("lv", 1);
                    HT_List.Add("slot", AL_slot);
                    AL_List.Add(HT_List);
                }
            }
        }

        StartCoroutine(WaitGetResult(SendType.FullEquip, param, ht));
    }

    void SendFullItem()
    {
        WWWForm param = new WWWForm();

        Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ht.Add("cmd", "item");
            ArrayList list = new ArrayList();
            ht.Add("list", list);
            // Offline, every item in the item table is set to an amount of 100.
            foreach (KeyValuePair<string, CSDatabase.ItemInfo> kVP in CSDatabase.instance.GetItemTable())
            {
                Hashtable HT_list = new Hashtable();
                HT_list.Add("id", kVP.Value.m_id);
                HT_list.Add("amount", 100);
                list.Add(HT_list);
            }
        }

        StartCoroutine(WaitGetResult(SendType.FullItem, param, ht));
    }

    /// <summary>
    /// Offline, one copy becomes the equipment itself if it is not yet owned. Every other copy is
    /// turned into six units of its m_CombineFrom item. So unowned with count 3 sends 12 of those
    /// items plus an equip command, and owned with count 1 sends 6 items only.
    /// </summary>
    void SendAddEquip()
    {
        WWWForm param = new WWWForm();
        param.AddField("id", m_SelectId);
        param.AddField("amount", m_SendCount.text);

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            // 假如重複獲得，則轉舖
            // 反正加上去就是了
            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(m_SelectId);
            // The item command is needed when the equipment is already owned or more than one copy
            // was asked for. The equip command below is needed when it is not owned, so both can
            // be sent in one call.
            if (inventoryInfo.m_currentOwn || int.Parse(m_SendCount.text) > 1)
            {
                Hashtable HT_FoodCom01 = new Hashtable();
                HT_FoodCom01.Add("cmd", "item");
                ArrayList AL_Food = new ArrayList();
                HT_FoodCom01.Add("list", AL_Food);
                Hashtable HT_EXFood01 = new Hashtable();
                HT_EXFood01.Add("id", inventoryInfo.m_CombineFrom);

                int num = int.Parse(m_SendCount.text);
                // The first copy of an unowned item goes to the equip command, so it is not
                // converted.
                if (!inventoryInfo.m_currentOwn)
                    num--;
                HT_EXFood01.Add("amount", num * 6);
                AL_Food.Add(HT_EXFood01);

                StartCoroutine(WaitGetResult(SendType.AddEquip, param, HT_FoodCom01));
            }

            // 新獲得
            if (!inventoryInfo.m_currentOwn)
            {
                Hashtable HT_equip = new Hashtable();
                HT_equip.Add("cmd", "equip");
                ArrayList AL_List = new ArrayList();
                HT_equip.Add("list", AL_List);

                Hashtable HT_List = new Hashtable();
                HT_List.Add("id", m_SelectId);
                HT_List.Add("lv", 1);
                HT_List.Add("quality", 1);

                ArrayList AL_slot = new ArrayList();
                AL_slot.Add(string.Empty);
                AL_slot.Add(string.Empty);
                AL_slot.Add(string.Empty);
                AL_slot.Add(string.Empty);
                AL_slot.Add(string.Empty);
                AL_slot.Add(string.Empty);
                HT_List.Add("slot", AL_slot);

                Hashtable HT_prop = new Hashtable();
                HT_List.Add("prop", HT_prop);
                AL_List.Add(HT_List);

                StartCoroutine(WaitGetResult(SendType.AddEquip, param, HT_equip));
            }
        }
        else
        {
            // When connected, the form fields carry id and amount, and the empty Hashtable is
            // unused.
            Hashtable ht = new Hashtable();
            StartCoroutine(WaitGetResult(SendType.AddEquip, param, ht));
        }
    }

    void SendAddItem()
    {
        WWWForm param = new WWWForm();
        param.AddField("id", m_SelectId);
        param.AddField("amount", m_SendCount.text);

        Hashtable ht = new Hashtable();

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            // Offline, the sent amount is a total: the requested count plus any fragment and item
            // amounts already held. For example, holding 30 and adding 100 sends 130.
            // OnRespond_NoticeUpdate subtracts the held amounts again.
            int itemQuantity = int.Parse(m_SendCount.text);
            CSDatabase.FragmentInfo FI = CSDatabase.instance.GetFragmentInfoById(m_SelectId);
            if (FI != null)
                itemQuantity += FI.Amount;
            CSDatabase.ItemInfo II = CSDatabase.instance.GetItemInfoById(m_SelectId);
            if (II != null)
                itemQuantity += II.Amount;

            ht.Add("cmd", "item");
            ArrayList list = new ArrayList();
            ht.Add("list", list);
            Hashtable HT_list = new Hashtable();
            HT_list.Add("id", m_SelectId);
            HT_list.Add("amount", itemQuantity);
            list.Add(HT_list);
        }

        StartCoroutine(WaitGetResult(SendType.AddItem, param, ht));
    }

    void SendLvPlayer()
    {
        WWWForm param = new WWWForm();
        param.AddField("amount", m_SendCount.text);

        Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ht.Add("cmd", "player");
            // Offline, the absolute new level is sent, with no check against the limit shown by
            // CheckComputeLimit.
            int playerLv = CSDataCenter.m_PKHallRoad.LV + int.Parse(m_SendCount.text);
            ht.Add("lv", playerLv);
        }

        StartCoroutine(WaitGetResult(SendType.LvPlayer, param, ht));
    }

    void SendLvRole()
    {
        WWWForm param = new WWWForm();
        param.AddField("amount", m_SendCount.text);

        Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ht.Add("cmd", "role");
            int roleLv = CSDataCenter.m_PKRoleInfo.LV + int.Parse(m_SendCount.text);
            ht.Add("lv", roleLv);
        }


        StartCoroutine(WaitGetResult(SendType.LvRole, param, ht));
    }

    void SendAddPlayerExp()
    {
        WWWForm param = new WWWForm();
        param.AddField("amount", m_SendCount.text);

        Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ht.Add("cmd", "player");

            // Rolls overflow experience into levels. For example, level 5 with 80 exp plus 50
            // gives 130; if level 5 needs 100, the result is level 6 with 30 exp, and the loop
            // then checks level 6's requirement. It stops once the lookup returns zero or less.
            int playerLv = CSDataCenter.m_PKHallRoad.LV;
            int playerExp = CSDataCenter.m_PKHallRoad.Exp + int.Parse(m_SendCount.text);

            // 檢查經驗溢出
            int levelUpExp = CSDatabase.instance.GetHallroadExp(playerLv);
            while (levelUpExp > 0 && playerExp >= levelUpExp)
            {
                playerLv += 1;
                playerExp -= levelUpExp;
                levelUpExp = CSDatabase.instance.GetHallroadExp(playerLv);
            }

            ht.Add("lv", playerLv);
            ht.Add("exp", playerExp);
        }

        StartCoroutine(WaitGetResult(SendType.AddPlayerExp, param, ht));
    }

    void SendAddRoleExp()
    {
        WWWForm param = new WWWForm();
        param.AddField("amount", m_SendCount.text);

        Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ht.Add("cmd", "role");

            int roleLv = CSDataCenter.m_PKRoleInfo.LV;
            int roleExp = CSDataCenter.m_PKRoleInfo.Exp + int.Parse(m_SendCount.text);

            // 檢查經驗溢出
            int levelUpExp = CSDatabase.instance.GetRoleExp(roleLv);
            while (levelUpExp > 0 && roleExp >= levelUpExp)
            {
                roleLv += 1;
                roleExp -= levelUpExp;
                levelUpExp = CSDatabase.instance.GetRoleExp(roleLv);
            }

            ht.Add("lv", roleLv);
            ht.Add("exp", roleExp);
        }

        StartCoroutine(WaitGetResult(SendType.AddRoleExp, param, ht));
    }

    void SendGiveMeCoin()
    {
        WWWForm param = new WWWForm();
        // m_SelectId holds the CoinType number set by SelectCodeType(CoinType), so this parse
        // expects "0" to "3".
        param.AddField("type", int.Parse(m_SelectId));
        param.AddField("amount", m_SendCount.text);

        Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ht.Add("cmd", "coin");
            // Offline, all four coin totals are sent in CoinType order, and only the selected one
            // is increased by the count. OnRespond_NoticeUpdate reads them back by the same
            // positions.
            var HT_CoinType = new ArrayList();
            if (m_SelectId == "0") HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_General + int.Parse(m_SendCount.text));
            else HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_General);
            if (m_SelectId == "1") HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_Virtual + int.Parse(m_SendCount.text));
            else HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_Virtual);
            if (m_SelectId == "2") HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_PVP + int.Parse(m_SendCount.text));
            else HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_PVP);
            if (m_SelectId == "3") HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_Elite + int.Parse(m_SendCount.text));
            else HT_CoinType.Add(CSDataCenter.m_PKHallRoad.Coin_Elite);
            ht.Add("coin", HT_CoinType);
        }

        StartCoroutine(WaitGetResult(SendType.GiveMeCoin, param, ht));
    }

    /// <summary>
    /// Offline, the command goes through NoticeUpdateC2S and success is shown at once. The busy
    /// state set here is cleared later in OnRespond_NoticeUpdate. Online, the form is posted with
    /// the role UID, and the reply text or error is appended to the status line.
    /// </summary>
    public IEnumerator WaitGetResult(CSFavorite_GetNeed.SendType type, WWWForm param, Hashtable ht = null)
    {
        m_Message.text += "[D6FFD2][...送出...][FFFFFF]";
        CSFavoriteManager.s_instance.WaitServer(true);

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            NoticeUpdateC2S.Send(ht);
            m_Message.text += "成功";
        }
        else
        {
            param.AddField("token", 123);
            param.AddField("auid", CSDataCenter.m_PKRoleInfo.UID);
            WWW www = new WWW(URL(type), param);

            // When connected, the coroutine pauses here until the WWW request completes, then
            // clears the busy indicator itself.
            yield return www;
            CSFavoriteManager.s_instance.WaitServer(false);

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                m_Message.text += "\t" + www.error;
            }
            else
            {
                Debug.Log(www.text);
                m_Message.text += "\t" + www.text;
            }
        }
    }

    /// <summary>
    /// Applies a server or offline update notice to local data. Fields set to -1 and empty lists
    /// mean the update carries no value for them.
    /// </summary>
    void OnRespond_NoticeUpdate(CSRespondData.NoticeUpdate result)
    {
        Refresh();
        CSFavoriteManager.s_instance.WaitServer(false);

        // 更新客戶端
        if (result.equipList.Count > 0)
        {
            foreach (CSRespondData.Equip Equip in result.equipList)
            {
                // Equipment whose id is in the inventory table has its level reset to the table's
                // initial level before being marked owned. Ids in the logistics table are marked
                // owned separately, and an id may match both lookups.
                if (CSDatabase.instance.GetInventoryTypeById(Equip.id) != CSDatabase.InventoryType.None)
                {
                    CSDatabase.InventoryInfo II = CSDatabase.instance.GetInventoryInfoById(Equip.id);
                    if (II != null)
                        Equip.lv = II.m_initLv;
                    CSDatabase.instance.SetInventoryOwn(Equip, true);
                }
                if (CSDatabase.instance.GetLogisticsTypeById(Equip.id) != CSDatabase.LogisticsType.None)
                    CSDatabase.instance.SetLogisticsOwn(Equip);
            }
        }
        if (result.itemList.Count > 0)
        {
            foreach (CSRespondData.Item Item in result.itemList)
            {
                // Undoes the addition in SendAddItem: the held fragment and item amounts are
                // subtracted from the returned total. For example, 130 returned with 30 held
                // becomes 100.
                int item = Item.amount;
                CSDatabase.FragmentInfo FI = CSDatabase.instance.GetFragmentInfoById(Item.id);
                if (FI != null)
                    item -= FI.Amount;
                CSDatabase.ItemInfo II = CSDatabase.instance.GetItemInfoById(Item.id);
                if (II != null)
                    item -= II.Amount;
                CSDatabase.instance.SetItemData(Item.id, item);
            }
        }
        // A non-empty coin list is read as four values in CoinType order: General, Virtual, Pvp
        // and Elite.
        if (result.coin.Count > 0)
        {
            CSDataCenter.m_PKHallRoad.Coin_General = result.coin[0];
            CSDataCenter.m_PKHallRoad.Coin_Virtual = result.coin[1];
            CSDataCenter.m_PKHallRoad.Coin_PVP = result.coin[2];
            CSDataCenter.m_PKHallRoad.Coin_Elite = result.coin[3];
        }
        if (result.player_lv != -1)
            CSDataCenter.m_PKHallRoad.LV = result.player_lv;
        if (result.player_exp != -1)
            CSDataCenter.m_PKHallRoad.Exp = result.player_exp;
        if (result.player_ap != -1)
            CSDataCenter.m_PKHallRoad.AP = result.player_ap;
        if (result.player_ap_time != -1)
            CSDataCenter.m_PKHallRoad.APLastAddTime = result.player_ap_time;
        if (result.role_lv != -1)
            CSDataCenter.m_PKRoleInfo.LV = result.role_lv;
        if (result.role_exp != -1)
            CSDataCenter.m_PKRoleInfo.Exp = result.role_exp;

        // Runs after all local data is updated, so any tutorial unlock checks see the new values.
        CSTutorialUnlock.s_DoWaitList();
    }
}
