/*
 * Builds the rows of a quick-list panel. Category rows (CSFavorite_GetNeedType,
 * CSFavorite_GetNeedCodeType) and entry rows (CSFavorite_GetNeedCodeItem) each store what they
 * stand for, and their private select method passes it back to the shared
 * CSFavorite_GetNeed.s_instance. A category row is set up by an Init overload, which first resets
 * every kind field to its unset marker through InitBase and then fills one, so SelectType forwards
 * that kind. An entry row holds one database record plus the fragment that record combines from,
 * and Refresh decides which of the two is shown and sent. CSFavorite_Server fills a panel with the
 * current network's settings.
 */
using UnityEngine;


/// <summary>
/// 快捷列表程式項目
/// </summary>
public class CSFavorite_GetNeedType : MonoBehaviour
{
    /// <summary>
    /// Category this row reports when selected; SelectType passes it unchanged to SelectNeedType.
    /// </summary>
    public CSFavorite_GetNeed.UIType m_UIType;

    private void SelectType()
    {
        CSFavorite_GetNeed.s_instance.SelectNeedType(m_UIType);
    }
}

/// <summary>
/// 快捷列表程式類別項目
/// </summary>
public class CSFavorite_GetNeedCodeType : MonoBehaviour
{
    [SerializeField]
    UILabel m_CodeTypeName;

    /// <summary>
    /// Each of the five kind fields here holds either a real value or its unset marker (None for
    /// inventory and logistics, Max for the other three); InitBase sets all markers, and SelectType
    /// uses them to tell which kind this row carries.
    /// </summary>
    public CSDatabase.InventoryType m_InventoryType;

    public CSDatabase.ItemEffectCode m_ItemType;

    public CSDatabase.LogisticsType m_LogisticsType;

    public CSFavorite_GetNeed.LvType m_LvType;

    public CSFavorite_GetNeed.CoinType m_CoinType;

    /// <summary>
    /// Position passed back with inventory, logistics and item selections; level and coin
    /// selections are sent without it.
    /// </summary>
    int m_CodeTypeIndex;

    /// <summary>
    /// Shared first step of every Init overload: clearing all five kinds before one is set keeps a
    /// reused row from reporting a kind left over from an earlier setup, then the row is made
    /// visible.
    /// </summary>
    public void InitBase(int codeTypeIndex)
    {
        m_CoinType = CSFavorite_GetNeed.CoinType.Max;

        m_LvType = CSFavorite_GetNeed.LvType.Max;

        m_ItemType = CSDatabase.ItemEffectCode.Max;

        m_LogisticsType = CSDatabase.LogisticsType.None;

        m_InventoryType = CSDatabase.InventoryType.None;

        m_CodeTypeIndex = codeTypeIndex;

        gameObject.SetActive(true);
    }


    /// <summary>
    /// 道具類別
    /// </summary>
    /// <param name="_InventoryType"></param>
    public void Init(CSDatabase.InventoryType _InventoryType, int codeTypeIndex)
    {
        InitBase(codeTypeIndex);

        // Only the six listed slots get a label; any other value leaves m_CodeTypeName with the
        // text it already had, because no fallback is written first as the item, level and coin
        // overloads do.
        if (_InventoryType == CSDatabase.InventoryType.Hair)
        {
            m_CodeTypeName.text = "頭髮";
        }
        if (_InventoryType == CSDatabase.InventoryType.Bikini)
        {
            m_CodeTypeName.text = "衣服";
        }
        if (_InventoryType == CSDatabase.InventoryType.Gloves)
        {
            m_CodeTypeName.text = "手套";
        }
        if (_InventoryType == CSDatabase.InventoryType.Shoes)
        {
            m_CodeTypeName.text = "鞋子";
        }
        if (_InventoryType == CSDatabase.InventoryType.Accessory)
        {
            m_CodeTypeName.text = "裝飾";
        }
        if (_InventoryType == CSDatabase.InventoryType.Waist)
        {
            m_CodeTypeName.text = "腰帶";
        }

        // Stored after InitBase cleared it; passing None here leaves the row with no kind, so
        // SelectType then forwards nothing.
        m_InventoryType = _InventoryType;
    }
    /// <summary>
    /// 後方類別
    /// </summary>
    /// <param name="_LogisticsType"></param>
    public void Init(CSDatabase.LogisticsType _LogisticsType, int codeTypeIndex)
    {
        InitBase(codeTypeIndex);

        // Same pattern as the inventory overload: five known values get labels, and any other
        // value keeps the previous text.
        if (_LogisticsType == CSDatabase.LogisticsType.ProtectionStaff)
        {
            m_CodeTypeName.text = "防護員";
        }
        if (_LogisticsType == CSDatabase.LogisticsType.Trainer)
        {
            m_CodeTypeName.text = "訓練師";
        }
        if (_LogisticsType == CSDatabase.LogisticsType.Cheerleading)
        {
            m_CodeTypeName.text = "啦啦隊";
        }
        if (_LogisticsType == CSDatabase.LogisticsType.Mouthguard)
        {
            m_CodeTypeName.text = "護牙套";
        }
        if (_LogisticsType == CSDatabase.LogisticsType.FoldingStool)
        {
            m_CodeTypeName.text = "折凳";
        }

        m_LogisticsType = _LogisticsType;
    }
    /// <summary>
    /// 道具類別
    /// </summary>
    /// <param name="_ItemType"></param>
    public void Init(CSDatabase.ItemEffectCode _ItemType, int codeTypeIndex)
    {
        InitBase(codeTypeIndex);

        // The enum name is written first as a fallback, so a code with no fixed label below still
        // shows something; each matching if then overwrites it.
        m_CodeTypeName.text = _ItemType.ToString();

        if (_ItemType == CSDatabase.ItemEffectCode.Exp1)
        {
            m_CodeTypeName.text = "拳館經驗值";
        }

        if (_ItemType == CSDatabase.ItemEffectCode.Exp2)
        {
            m_CodeTypeName.text = "角色經驗值";
        }

        if (_ItemType == CSDatabase.ItemEffectCode.Gold1)
        {
            m_CodeTypeName.text = "鈔票";
        }

        if (_ItemType == CSDatabase.ItemEffectCode.Gold2)
        {
            m_CodeTypeName.text = "鑽石";
        }

        if (_ItemType == CSDatabase.ItemEffectCode.Activity)
        {
            m_CodeTypeName.text = "行動力";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.Components)
        {
            m_CodeTypeName.text = "零件";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.Blueprint)
        {
            m_CodeTypeName.text =  "圖紙";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.PassTicket)
        {
            m_CodeTypeName.text = "直通券";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.Vip_Day)
        {
            m_CodeTypeName.text = "不要問";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.Training)
        {
            m_CodeTypeName.text = "訓練點";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.Fukubukuro)
        {
            m_CodeTypeName.text = "福袋";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.GashaponTicket)
        {
            m_CodeTypeName.text = "轉蛋券";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.Vip_Month)
        {
            m_CodeTypeName.text = "月卡";
        }
        if (_ItemType == CSDatabase.ItemEffectCode.Vip_Week)
        {
            m_CodeTypeName.text = "週卡";
        }

        // Max is the unset marker, so Init with ItemEffectCode.Max still sets a label but makes
        // SelectType skip this row's item call.
        m_ItemType = _ItemType;
    }
    /// <summary>
    /// 等級類別
    /// </summary>
    /// <param name="_LvType"></param>
    public void Init(CSFavorite_GetNeed.LvType _LvType, int codeTypeIndex)
    {
        InitBase(codeTypeIndex);

        // Enum name as fallback, replaced for the four level kinds checked below.
        m_CodeTypeName.text = _LvType.ToString();

        if (_LvType == CSFavorite_GetNeed.LvType.PlayerExp)
        {
            m_CodeTypeName.text = "拳館經驗值";
        }

        if (_LvType == CSFavorite_GetNeed.LvType.PlayerLv)
        {
            m_CodeTypeName.text = "拳館等級";
        }

        if (_LvType == CSFavorite_GetNeed.LvType.RoleExp)
        {
            m_CodeTypeName.text = "角色經驗值";
        }

        if (_LvType == CSFavorite_GetNeed.LvType.RoleLv)
        {
            m_CodeTypeName.text = "角色等級";
        }

        m_LvType = _LvType;
    }
    /// <summary>
    /// 貨幣類別
    /// </summary>
    /// <param name="_CoinType"></param>
    public void Init(CSFavorite_GetNeed.CoinType _CoinType, int codeTypeIndex)
    {
        InitBase(codeTypeIndex);

        // Enum name as fallback, replaced for the four coin kinds checked below.
        m_CodeTypeName.text = _CoinType.ToString();

        if (_CoinType == CSFavorite_GetNeed.CoinType.General)
        {
            m_CodeTypeName.text = "鈔票";
        }
        if (_CoinType == CSFavorite_GetNeed.CoinType.Virtual)
        {
            m_CodeTypeName.text = "鑽石";
        }
        if (_CoinType == CSFavorite_GetNeed.CoinType.Pvp)
        {
            m_CodeTypeName.text = "挑賽賽";
        }
        if (_CoinType == CSFavorite_GetNeed.CoinType.Elite)
        {
            m_CodeTypeName.text = "菁英爭霸";
        }
        m_CoinType = _CoinType;
    }

    /// <summary>
    /// Checks every kind in turn rather than stopping at the first; because InitBase leaves only
    /// one field off its marker, normally one call is made. Example: after
    /// Init(LogisticsType.Trainer, 3), only the logistics test passes and SelectCodeType(Trainer,
    /// 3) runs.
    /// </summary>
    private void SelectType()
    {
        if (m_InventoryType != CSDatabase.InventoryType.None)
        {
            CSFavorite_GetNeed.s_instance.SelectCodeType(m_InventoryType, m_CodeTypeIndex);
        }

        if (m_LogisticsType != CSDatabase.LogisticsType.None)
        {
            CSFavorite_GetNeed.s_instance.SelectCodeType(m_LogisticsType, m_CodeTypeIndex);
        }

        if (m_ItemType != CSDatabase.ItemEffectCode.Max)
        {
            CSFavorite_GetNeed.s_instance.SelectCodeType(m_ItemType, m_CodeTypeIndex);
        }

        if (m_LvType != CSFavorite_GetNeed.LvType.Max)
        {
            CSFavorite_GetNeed.s_instance.SelectCodeType(m_LvType);
        }

        if (m_CoinType != CSFavorite_GetNeed.CoinType.Max)
        {
            CSFavorite_GetNeed.s_instance.SelectCodeType(m_CoinType);
        }
    }
}

/// <summary>
/// 快捷列表程式代碼項目
/// </summary>
public class CSFavorite_GetNeedCodeItem : MonoBehaviour
{
    [SerializeField]
    UILabel m_ItemId;

    [SerializeField]
    UILabel m_ItemName;

    /// <summary>
    /// Which add request SelectItem sends; Init chooses AddEquip for inventory and logistics
    /// records and AddItem for items, and Refresh then recomputes it.
    /// </summary>
    CSFavorite_GetNeed.SendType m_SendType;

    CSDatabase.InventoryInfo m_InventoryInfo;

    CSDatabase.LogisticsInfo m_LogisticsInfo;

    CSDatabase.ItemInfo m_ItemInfo;
    
    /// <summary>
    /// Fragment the record combines from, looked up by id in InitBase; when it is null, Refresh
    /// always shows the record itself.
    /// </summary>
    CSDatabase.FragmentInfo m_FragmentInfo;

    /// <summary>
    /// Common setup for the three Init overloads: looks up the fragment and clears all three record
    /// fields, so that only the record the caller stores next remains set.
    /// </summary>
    public void InitBase(string fragmentId)
    {
        CSDatabase.FragmentInfo _FragmentInfo = CSDatabase.instance.GetFragmentInfoById(fragmentId);

        m_FragmentInfo = _FragmentInfo;
        m_InventoryInfo = null;
        m_LogisticsInfo = null;
        m_ItemInfo = null;



        gameObject.SetActive(true);
    }

    public void Init(CSDatabase.InventoryInfo _InventoryInfo)
    {
        // InitBase must run before the record is stored, since it nulls all record fields.
        InitBase(_InventoryInfo.m_CombineFrom);

        m_SendType = CSFavorite_GetNeed.SendType.AddEquip;

        m_InventoryInfo = _InventoryInfo;

        // Refresh writes the labels and may replace the SendType just chosen.
        Refresh();
    }
    public void Init(CSDatabase.LogisticsInfo _LogisticsInfo)
    {
        InitBase(_LogisticsInfo.m_CombineFrom);

        m_SendType = CSFavorite_GetNeed.SendType.AddEquip;

        m_LogisticsInfo = _LogisticsInfo;

        Refresh();
    }
    public void Init(CSDatabase.ItemInfo _ItemInfo)
    {
        InitBase(_ItemInfo.m_CombineFrom);

        m_SendType = CSFavorite_GetNeed.SendType.AddItem;

        m_ItemInfo = _ItemInfo;

        Refresh();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Refresh()
    {
        // Fragment mode is read from the shared panel on every call, so calling Refresh again
        // after that mode changes switches the row between fragment and record without re-running
        // Init; in fragment mode the request is always AddItem, even for equipment records.
        if(CSFavorite_GetNeed.s_instance.ActiveSelectFragment && m_FragmentInfo != null)
        {
            m_SendType = CSFavorite_GetNeed.SendType.AddItem;

            m_ItemId.text = m_FragmentInfo.m_id;
            m_ItemName.text = m_FragmentInfo.m_name;
        }
        else
        {
            // Derives the request from which record is set, matching what Init chose: AddItem only
            // when an item record is present.
            m_SendType = m_ItemInfo != null ? CSFavorite_GetNeed.SendType.AddItem : CSFavorite_GetNeed.SendType.AddEquip;

            CSDatabase.BaseInfo _BaseInfo = null;

            // Later checks override earlier ones (item over logistics over inventory), though
            // InitBase leaves only one of them set.
            if (m_InventoryInfo != null)
            {
                _BaseInfo = m_InventoryInfo;
            }

            if (m_LogisticsInfo != null)
            {
                _BaseInfo = m_LogisticsInfo;
            }

            if (m_ItemInfo != null)
            {
                _BaseInfo = m_ItemInfo;
            }

            m_ItemId.text = _BaseInfo.m_id;
            m_ItemName.text = _BaseInfo.m_name;
        }
    }

    private void SelectItem()
    {
        // Sends the displayed id and name, so whatever the last Refresh put on the labels
        // (fragment or record) is what gets selected, together with the row's world y position.
        CSFavorite_GetNeed.s_instance.SelectCodeItem(m_SendType, m_ItemId.text, m_ItemName.text, transform.position.y);
    }
}

/// <summary>
/// 快捷列表程式Server
/// </summary>
public class CSFavorite_Server : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the most recent instance to wake is the one other code reaches.
    /// </summary>
    public static CSFavorite_Server s_instance;

    [SerializeField]
    GameObject m_Panel;

    [SerializeField]
    UILabel m_ServerName;

    [SerializeField]
    UILabel m_ServerLoginIP;

    [SerializeField]
    UILabel m_ServerUrlFile;

    [SerializeField]
    UILabel m_ServerUrlNews;

    [SerializeField]
    UILabel m_ServerResourceType;

    [SerializeField]
    UILabel m_ServerGameIP;

    void Awake()
    {
        s_instance = this;
    }

    public void Show(bool enable)
    {
        // The panel is touched only when the requested state differs from its current one, and
        // then its active state is taken from CSDataCenter.s_instance.m_UIServer rather than from
        // enable.
        if (enable != m_Panel.activeSelf)
        {
            m_Panel.SetActive(CSDataCenter.s_instance.m_UIServer);
        }

        // Labels are refilled on every Show(true), even if the panel was already visible, so they
        // follow the current CSNetworkManager.s_NowNetwork.
        if (enable)
        {
            m_ServerName.text = CSNetworkManager.s_NowNetwork.m_Name;
            m_ServerLoginIP.text = CSNetworkManager.s_NowNetwork.m_IP;
            m_ServerUrlFile.text = CSNetworkManager.s_NowNetwork.m_FileIP;
            m_ServerUrlNews.text = CSNetworkManager.s_NowNetwork.m_UrlNews;
            m_ServerResourceType.text = CSNetworkManager.s_NowNetwork.m_ResourcesDataType.ToString();
            // Combines host and port into one host:port string.
            m_ServerGameIP.text = CSNetworkManager.host + ":" + CSNetworkManager.port;
        }
    }
}
