/*
 * Base behaviour for one inventory list entry: it holds the widget references plus the category
 * and record the entry was built from, and defines the virtual hooks the inventory screen calls.
 * Init stores the data and reports whether the entry is equipped, CanSelect gates Select, and
 * Unselect reverts it; subclasses override these for equipment rows, skill rows and the take-off
 * entry.
 */
using UnityEngine;

public class CSUIInventoryItem : MonoBehaviour
{
    //== UI元件 =====
    [SerializeField]
    protected UISprite m_background;
    [SerializeField]
    protected UISprite m_icon;
    [SerializeField]
    protected UISprite m_border;
    [SerializeField]
    protected UISprite m_frame;
    [SerializeField]
    protected GameObject m_equiped;
    [SerializeField]
    protected GameObject m_CanCombineOrUpgrade;
    [SerializeField]
    protected UILabel m_name;
    [SerializeField]
    protected UILabel m_level;
    [SerializeField]
    protected UISprite[] m_stars;
	[SerializeField]
	protected UILabel m_plugBuff;

    //== 資料 ======
    protected CSUICategory.CategoryType m_categoryType;
    /// <summary>
    /// Set by a subclass Init; ShowAlreadySelected reads its m_name, so it must be assigned before
    /// that call.
    /// </summary>
    protected CSDatabase.BaseInfo m_baseInfo;
    //==============

    public CSUICategory.CategoryType categoryType { get{ return m_categoryType; } }
    public CSDatabase.BaseInfo baseInfo { get{ return m_baseInfo; } }

    /// <summary>
    /// 初始化資訊
    /// </summary>
    /// <returns>Returns-是否有裝備此物品</returns>
    public virtual bool Init(CSUICategory.CategoryType categoryType, CSDatabase.BaseInfo info)
    {
        return true;
    }

    public virtual void Refresh()
    {
    }

    /// <summary>
    /// 詢問是否可以選擇
    /// </summary>
    public virtual bool CanSelect()
    {
        return true;
    }

    /// <summary>
    /// 選中此項
    /// </summary>
    public virtual void Select()
    {
    }

    /// <summary>
    /// 取消選中此項
    /// </summary>
    public virtual void Unselect()
    {
    }

    /// <summary>
    /// 顯示已裝備的訊息
    /// </summary>
    public virtual void ShowAlreadySelected()
    {
        string msg = Localization.Get("Already equipped");
        // Two coloured lines in NGUI [RRGGBB] markup: the item name, then the localized notice
        // followed by an exclamation mark.
        string ret = string.Format("[8F3F1F]{0}\n[464646]{1}!", m_baseInfo.m_name, msg);
        CSMessageClick.s_instance.OnMessageDisplay(ret, null, true, int.MaxValue);
    }
}
