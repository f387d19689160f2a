/*
 * Shows a grid of exchangeable items, three per row, recycling a fixed pool of 30 item views while
 * the panel scrolls. Show filters and orders the incoming map of item to value into m_ListSort,
 * creates the pool once, and lays out the first 30 positions. m_NextPositionIndex is the grid
 * position just past the last placed view. OnMove compares the clip offset with OffsetY and moves
 * three views from one end to the other. A view's slot is its position modulo 30, and its data
 * entry is the position modulo the list size.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSWishConsumablesController : MonoBehaviour {

	[SerializeField] GameObject m_ScrollAttach;
	[SerializeField] UIPanel m_PanelView;
	[SerializeField] UIScrollView m_ScrollView;
	[SerializeField] GameObject m_ExampleItem;

    List<CSItemCount> m_ListItem = new List<CSItemCount>();
    List<ItemInfo> m_ListSort = new List<ItemInfo>();

	private int m_DefaultItemCount = 30;
    /// <summary>
    /// Starts at −9, so the first three rows are placed above the top and stay hidden.
    /// </summary>
    public int m_NextPositionIndex = 0;
    private System.Action<CSItemCount> m_CallbackEventClick;

    public float OffsetY
    {
		get
		{
			// With 30 views, the index is 21 after Show, giving ((21 − 15) / 3 − 2) × −120 = 0.
			// Each later row of three moves the result by −120.
			return ((m_NextPositionIndex - (m_DefaultItemCount * 0.5f)) / 3 - 2) * -120;
		}
    }

	void Start () {
        m_PanelView.onClipMove = this.OnMove;        
	}

    public void Show(Dictionary<string, int> data, System.Action<CSItemCount> callbackEventClick)
    {
		m_CallbackEventClick = callbackEventClick;
        m_ListSort.Clear();

		m_NextPositionIndex = -9;

        for (int i = 0; i < m_ListItem.Count; i++)
        {
            m_ListItem[i].gameObject.SetActive(false);
        }

		Sort(data);

		CreateExampleItem();
		ShowExampleItem();
    }

    public void ScrollResetPosition()
    {        
        m_PanelView.transform.localPosition = Vector3.zero;
        m_PanelView.clipOffset = Vector2.zero;
    }

    void CreateExampleItem()
	{
		for (int i = 0; i < m_DefaultItemCount; i++)
		{
			// The pool is only filled up to 30 views, so later Show calls reuse the views made by
			// the first one.
			if (m_ListItem.Count < m_DefaultItemCount)
			{
				GameObject ItemObj = GameObject.Instantiate(m_ExampleItem) as GameObject;
				ItemObj.transform.parent = m_ScrollAttach.transform;
				ItemObj.transform.localScale = Vector3.one;
				ItemObj.name = i.ToString();
				CSItemCount ItemInfo = ItemObj.GetComponent<CSItemCount>();
				m_ListItem.Add(ItemInfo);
			}
		} 
	}

	void ShowExampleItem()
	{
		for (int i = 0; i < m_DefaultItemCount; i++) {
			SetNextItem();
		}
	}

    void Sort(Dictionary<string, int> data)
    {
		// Logistics and inventory entries are removed from data first, so the later passes skip
		// them. Owned items are then listed before unowned ones, each group in the dictionary's
		// enumeration order.
		SortCondition(data, SORT_TYPE.REMOVE_LOGISTICS);        
        SortCondition(data, SORT_TYPE.REMOVE_INVENTORY);
        SortCondition(data, SORT_TYPE.OWN);
        SortCondition(data, SORT_TYPE.DISOWN);        
    }

    void SortCondition(Dictionary<string, int> data, SORT_TYPE type)
    {
        // Keys are collected and removed after the loop, because removing from a Dictionary while
        // enumerating it throws. The caller's dictionary loses these keys.
        List<string> remove = new List<string>();
        foreach (KeyValuePair<string, int> pair in data)
        {    
			if(type == SORT_TYPE.REMOVE_LOGISTICS)
			{
				if(CSDatabase.instance.GetLogisticsInfoById(pair.Key) != null)
				{
					remove.Add(pair.Key);
				}
			}

            if (type == SORT_TYPE.REMOVE_INVENTORY)
            {
                if (CSDatabase.instance.GetInventoryInfoById(pair.Key) != null)
                {
                    remove.Add(pair.Key);
                }
            }

	        CSDatabase.BaseInfo info = CSDatabase.instance.GetBaseInfoById(pair.Key);

	        if(info != null)
	        {
		        if(type == SORT_TYPE.OWN)
		        {
			        if(info.Amount > 0)
			        {
				        CreateItemInfo(info, data[pair.Key]);
			        } 
		        }

		        if(type == SORT_TYPE.DISOWN)
		        {
			        if(info.Amount == 0)
			        {
				        CreateItemInfo(info, data[pair.Key]);
			        } 
		        }
	        }
        }

		foreach (string key in remove)
		{
			data.Remove(key);
		}
    }

    void CreateItemInfo(CSDatabase.BaseInfo info, int exchange)
    {
        ItemInfo transmit = new ItemInfo();
        transmit.info = info;
        transmit.exchangeValue = exchange;
        m_ListSort.Add(transmit);
    }


    void OnMove(UIPanel panel)
    {
        // Rows are 120 apart. Once the view has moved two rows (240) beyond OffsetY, one row of
        // three views is recycled from one end to the other, in whichever direction matches the
        // scroll.
        if (m_PanelView.clipOffset.y < OffsetY - 240)
        {
            for (int i = 0; i < 3; i++)
            {
                SetNextItem();                
            }
        }

        if (m_PanelView.clipOffset.y > OffsetY + 240)
        {
            for (int i = 0; i < 3; i++)
            {
                SetFrontItem();                
            }
        }
    }

    private void SetNextItem()
	{
		// Positions below zero are placed but kept inactive. For example, −9 uses slot 21 at grid
		// cell (0, row −3).
		if (m_NextPositionIndex < m_ListSort.Count)
		{
			int itemIndex = GetItemIndex(m_NextPositionIndex);
			int positionIndex = m_NextPositionIndex;        
        
			SetPosition(itemIndex, positionIndex);

			int infoIndex = GetInfoIndex(m_NextPositionIndex);

			SetInformation(itemIndex, infoIndex);
        
            bool showActive = m_NextPositionIndex < m_ListSort.Count && m_NextPositionIndex >= 0;
        
            m_ListItem[itemIndex].gameObject.SetActive(showActive);
			m_NextPositionIndex++;
		}
    }

    private void SetFrontItem()
    {
		// Stops once the first placed position is 0, so scrolling back never goes past the top
		// row. The view at m_NextPositionIndex − 1 moves to the position just before the first
		// one.
		if ((m_NextPositionIndex - m_DefaultItemCount) > 0)
		{
			int itemIndex = GetItemIndex(m_NextPositionIndex - 1);
			
			int positionIndex = m_NextPositionIndex - m_DefaultItemCount - 1;
			SetPosition(itemIndex, positionIndex);
			
			int infoIndex = GetInfoIndex(m_NextPositionIndex - m_DefaultItemCount - 1);
			SetInformation(itemIndex, infoIndex);
			m_ListItem[itemIndex].gameObject.SetActive((m_NextPositionIndex - m_DefaultItemCount) > 0 );
			m_NextPositionIndex--;
		}
    }
    
    private void SetPosition(int itemIndex, int posIndex)
    {
		// FloorToInt keeps negative positions on the correct row. For example, 7 gives row 2,
		// column 1 → (120, −240), and −9 gives row −3, column 0 → (0, 360).
		int y = Mathf.FloorToInt(posIndex / 3f);
		int x = posIndex - y * 3;
		m_ListItem[itemIndex].transform.localPosition = new Vector3(x, y * -1, 0) * 120;
    }

    private void SetInformation(int itemIndex, int infoIndex)
    {
        if (m_ListSort.Count != 0)
        {
        	// exchangeCount comes from m_ListSort, so a count chosen earlier reappears when a
        	// recycled view shows that entry again.
        	m_ListItem[itemIndex].Show(m_ListSort[infoIndex].info, m_ListSort[infoIndex].exchangeValue, m_ListSort[infoIndex].exchangeCount, Callback_ChangeCount);        	
        }
    }

    void Callback_ChangeCount(CSItemCount item)
    {
    	for (int i = 0; i < m_ListSort.Count; i++)
    	{
    		// Entries match on the same info object and exchange value. Every match takes the
    		// view's new count before the outside callback runs.
    		if (m_ListSort[i].info == item.m_Info && m_ListSort[i].exchangeValue == item.ExchangeValue)
    		{
    			m_ListSort[i].exchangeCount = item.ExchangeCount;
    		}
    	}
        
        if (m_CallbackEventClick != null)
        {
            m_CallbackEventClick(item);
        }
    }

	int GetItemIndex(int itemIndex)
	{
		// C# % keeps the sign, so negatives are folded back. For example, −9 → |−9| = 9 → (30 − 9)
		// % 30 = 21, and 31 → 1.
		int itemindex = Mathf.Abs(itemIndex % m_DefaultItemCount);
		
		if(itemIndex < 0){
			itemindex = (m_DefaultItemCount - itemindex) % m_DefaultItemCount;
		}
		return itemindex;
	}

	int GetInfoIndex(int infoIndex)
	{
		// An empty list gives 0, and SetInformation then leaves the view unchanged.
		if (m_ListSort.Count == 0)
		{
			return 0;
		}

		// Wraps the position into the list. For example, with 10 entries, 23 → 3, −9 → 1, −1 → 9
		// and 0 → 0.
		int infoindex = Mathf.Abs(infoIndex % m_ListSort.Count);
		
		if(infoIndex <= 0){
			infoindex = (m_ListSort.Count - infoindex) % m_ListSort.Count;
		}
		return infoindex;
	}

    class ItemInfo
    {
		public CSDatabase.BaseInfo info;
		public int exchangeValue;
		/// <summary>
		/// Starts at 0 and is only changed by Callback_ChangeCount.
		/// </summary>
		public int exchangeCount;
    }

	enum SORT_TYPE 
    {
        REMOVE_LOGISTICS = 0,
        REMOVE_INVENTORY,
        OWN,
        DISOWN
    }
}
