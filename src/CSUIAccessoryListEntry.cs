/*
 * One selectable cell in the accessory list, showing either an owned item or fragment progress.
 * The Init overloads set the data and call Refresh, which prefers the item when both are set.
 * Select and Unselect toggle the highlight, and a click reports the cell to the accessory panel as
 * the new selection.
 */
using UnityEngine;

public class CSUIAccessoryListEntry : MonoBehaviour
{
    #region various interface components
    /// <summary>
    /// Extra width the count background gets beyond the printed amount text.
    /// </summary>
    protected int m_textBGAddtionalDeltaLength = 26;
    [SerializeField]
    private UISprite m_selected;
    [SerializeField]
    private CSItemObject m_itemObject;

    [SerializeField]
    private UISprite m_countTextBG;
    #endregion


    #region entry logic data
    public CSDatabase.ItemInfo itemInfo { get; set; }
    public CSDatabase.FragmentInfo fragmentInfo { get; set; }
    #endregion


	private void Awake()
	{
        m_countTextBG.gameObject.SetActive(false);
	}

	public void Init(CSDatabase.ItemInfo info)
    {
        m_selected.gameObject.SetActive(false);

        fragmentInfo = null;
        itemInfo = info;

        Refresh();
    }

    public void Init(CSDatabase.FragmentInfo fragment)
    {
        m_selected.gameObject.SetActive(false);

        fragmentInfo = fragment;
        itemInfo = null;

        Refresh();
    }

    /// <summary>
    /// Unlike the single-argument overloads, this one leaves the selection highlight as it is.
    /// </summary>
    public void Init(CSDatabase.ItemInfo info, CSDatabase.FragmentInfo fragment)
    {
        fragmentInfo = fragment;
        itemInfo = info;

        Refresh();
    }

    public void Refresh()
    {
        // The item wins over the fragment when both are set; owned items get a white icon and a
        // green count.
        if (itemInfo != null)
        {
            m_itemObject.SetData(itemInfo.m_id, itemInfo.Amount, null, null, false, false, true);
            m_itemObject.m_Pic.color = Color.white;

            m_itemObject.m_FragmentIndicator.gameObject.SetActive(false);

            m_itemObject.m_Amount.gameObject.SetActive(true);
            m_itemObject.m_Amount.color = Color.green;
            m_itemObject.m_Amount.text = itemInfo.Amount.ToString();
        }
        else if (fragmentInfo != null)
        {
            // A fragment shows a black icon and amount over the first condition value. For
            // example, 7 of 10 shows "7/10" in red with a jigsaw icon, while 10 of 10 turns green
            // with a plus icon.
            m_itemObject.SetData(fragmentInfo.m_id, fragmentInfo.Amount, null, null, false, false, true);
            m_itemObject.m_Pic.color = Color.black;

            m_itemObject.m_Amount.gameObject.SetActive(true);
            m_itemObject.m_Amount.text = fragmentInfo.Amount.ToString() + "/" + fragmentInfo.m_condition[0];

            if(fragmentInfo.Amount >= fragmentInfo.m_condition[0])
            {
                m_itemObject.m_FragmentIndicator.gameObject.SetActive(true);
                CSCommonFunctionScript.SetSprite(m_itemObject.m_FragmentIndicator,"plus_icon03");
                m_itemObject.m_Amount.color = Color.green;
            }
            else
            {
                m_itemObject.m_FragmentIndicator.gameObject.SetActive(true);
                CSCommonFunctionScript.SetSprite(m_itemObject.m_FragmentIndicator, "Jigsaw_icon");
                m_itemObject.m_Amount.color = Color.red;
            }
        }

        // Sized after the amount text is set; for example, a printed width of 30 gives 30 + 26 =
        // 56.
        m_countTextBG.width = (int)m_itemObject.m_Amount.printedSize.x + m_textBGAddtionalDeltaLength;
    }

    /// <summary>
    /// Always returns true.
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

    public void OnEntryClick()
    {
        CSUIEquipAccessoriesPanel.instance.ChangeSelectedEntry(this);
    }
}
