/*
 * Shows a popup with a title and a note that lists reward items. OnMessageDisplay destroys the
 * previously spawned items, then instantiates one prefab per reward under the scroll view and sets
 * its item ID. Every element of Data must be a RewardInfo for the foreach cast to succeed.
 */
using UnityEngine;
using System.Collections;

public class CSMessageMultiItem : MonoBehaviour 
{
	static public CSMessageMultiItem s_instance;

	[SerializeField]
	private UIPanel m_Panel;
	
	[SerializeField]
	private UILabel m_InfoTitle;
	
	[SerializeField]
	private UILabel m_InfoNote;
	
	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_ItemScrollView;

	private ArrayList m_ItemArray = new ArrayList();
	
	void Awake()
    {
    	s_instance = this;	
    }

	// Use this for initialization
	void Start () 
	{
		OnMessageHide();
    }
	
	void Clear()
	{
		if (m_ItemArray == null)
		{
			return;
		}
		
		// Elements are destroyed inside the loop, but the list is emptied only afterwards, because
		// changing an ArrayList during foreach would throw.
		foreach( GameObject _item in m_ItemArray )
		{
		  	GameObject.Destroy(_item);
		}
		
		m_ItemArray.Clear();
	}

    public void OnMessageDisplay( string Title, string Note, System.Collections.ArrayList Data )
    {
        m_Panel.gameObject.SetActive(true);
        m_InfoTitle.text = Title;
        m_InfoNote.text = Note;
        
        Clear();
        //生成物品表项
        foreach(CSDatabase.RewardInfo  _itemInfo in Data)
        {
        	//顺序排列
			int x = m_ItemArray.Count % 5;
			// Items fill a five-column grid from left to right. For example, the seventh item
			// (count 6) gets x 1 and y 1 and sits at local (105, -105).
			int y = m_ItemArray.Count / 5;

			// A third row is never started; the return stops the whole method, so rewards past the
			// tenth are not shown.
			if(y >= 2){
				return;
			}
			
        	GameObject _item = GameObject.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        	_item.transform.parent = m_ItemScrollView.transform;
        	_item.transform.localScale = Vector3.one;
			_item.transform.localPosition = new Vector3(105 * x , 105 * -y, 0);
			
			m_ItemArray.Add(_item);
			CSItemObject _itemObject =  _item.gameObject.GetComponentInChildren<CSItemObject>();
			_itemObject.SetData(_itemInfo.m_ID, 0, null, null);
        }
    }
    
    public void OnMessageHide()
    {
        m_Panel.gameObject.SetActive(false);
    }
	
}
