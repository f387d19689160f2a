/*
 * Shows one record in the item list. Awake hides the selection highlight and the count background,
 * so an entry shows neither until Init or Select turns them on. Each Init overload passes an item,
 * base, inventory or fragment record's id and amount to the shared item display. It then shows the
 * count background only while the amount label is active, and sets the highlight from isSelected.
 * Clicking the entry hands it to the list singleton, which changes the selection, and then
 * advances the tutorial.
 */
using UnityEngine;

/// <summary>
/// ItemList介面內的Item片段
/// </summary>
public class CSUIItemListEntry : MonoBehaviour
{
    [SerializeField]
    private UISprite m_selected;

    public CSItemObject m_itemObject;

    public UISprite m_countTextBG;

    protected int m_textBGAddtionalDeltaLength = 26;

    public CSDatabase.ItemInfo itemInfo { get; set; }
    public CSDatabase.FragmentInfo fragmentInfo { get; set; }
    
	void Awake ()
    {
        m_selected.gameObject.SetActive(false);
        m_countTextBG.gameObject.SetActive(false);
	}

    public void Init(CSDatabase.ItemInfo info, bool isSelected)
    {
        // Clearing fragmentInfo here and itemInfo in the fragment overload keeps at most one of
        // the two record properties set by an Init call.
        fragmentInfo = null;
        itemInfo = info;
        m_itemObject.SetData(itemInfo.m_id, itemInfo.Amount, null, null, false, false, true);

        if (m_itemObject.m_Amount != null)
        {
            m_itemObject.m_Amount.gameObject.SetActive(true);
            // Wraps whatever text SetData produced in NGUI colour markup; "[-]" closes the colour
            // so the count shows green.
            m_itemObject.m_Amount.text = "[00FF00]" + m_itemObject.m_Amount.text + "[-]";
            m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
        }
        m_selected.gameObject.SetActive(isSelected);
    }

    /// <summary>
    /// Unlike the ItemInfo overload, this one does not force the amount label on, so the background
    /// simply follows the label state that SetData left.
    /// </summary>
    public void Init(CSDatabase.BaseInfo info, bool isSelected)
    {
        fragmentInfo = null;
        m_itemObject.SetData(info.m_id, info.Amount, null, null, false, false, true);

        if (m_itemObject.m_Amount != null)
        {
            m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
        }

        m_selected.gameObject.SetActive(isSelected);
    }
    public void Init(CSDatabase.InventoryInfo info, bool isSelected)
    {
        fragmentInfo = null;
        m_itemObject.SetData(info.m_id, info.Amount, null, null, false, false, true);

        if (m_itemObject.m_Amount != null)
        {
            m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
        }

        m_selected.gameObject.SetActive(isSelected);
    }

    public void ShowFragmentCount()
    {
        if (m_itemObject.m_Amount != null)
        {
            m_itemObject.m_Amount.gameObject.SetActive(true);
            m_countTextBG.gameObject.SetActive(true);
        }
    }

    public void Init(CSDatabase.FragmentInfo info, bool isSelected)
    {
        itemInfo = null;
        fragmentInfo = info;
        // Fragments take their amount text from SetItemAmountText, and the label and background
        // are then shown unconditionally.
        m_itemObject.SetData(fragmentInfo.m_id, fragmentInfo.Amount, null, null, false, false, true);
        m_itemObject.SetItemAmountText(fragmentInfo);
        m_selected.gameObject.SetActive(isSelected);
        m_itemObject.m_Amount.gameObject.SetActive(true);
        m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
    }

    /// <summary>
    /// Always returns true after turning the highlight on.
    /// </summary>
    public bool Select()
    {
        m_selected.gameObject.SetActive(true);
        return true;
    }

    public void Unselect()
    {
        m_selected.gameObject.SetActive(false);
    }

    /// <summary>
    /// The selection change is skipped when no list instance exists, but the tutorial calls still
    /// run.
    /// </summary>
    public void OnEntryClick()
    {
        if (CSUIItemList.instance != null)
        {
            CSUIItemList.instance.ChangeSelectedEntry(this);
        }
        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
    }
}
