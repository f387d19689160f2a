/*
 * Builds a two-column grid of role cards, animates the panel in, and feeds experience to each card
 * one after another before animating the panel out. Start fills the grid from the role table,
 * cloning the hidden template card for every role that is free or owned. Show fades the panel in
 * and slides the contents in from the right. DropPanel starts a chain in which DoEat calls each
 * card's EatExpToRole and passes itself as the callback. When the index passes the last card,
 * DoEat fades and slides the panel out.
 */
using UnityEngine;
using System.Collections.Generic;
using static CSDatabase;
using Holoville.HOTween;
using System;
using Holoville.HOTween.Core;

public class CSUIStoreHouseEatExpPanel : MonoBehaviour {
	public UIPanel m_Panel = null;
	public GameObject m_Contents = null;

	private Vector3 m_ItemStartPosition = new Vector3(-347,171);
	private float m_ItemDeltaX = 419;
	private float m_ItemDeltaY = -165;
	private int m_MaxXItemCount = 2;	
	public UIScrollView m_ScrollView = null;
	public CSUIStoreHouseEatExpItem m_UIStoreHouseEatExpItem = null;
	public Transform m_ContentPanret = null;
	private List<CSUIStoreHouseEatExpItem> m_Items = new List<CSUIStoreHouseEatExpItem>();

	private CSDatabase.ItemInfo m_itemInfo = null;
	public CSDatabase.ItemInfo UsingItem
	{
		get { return m_itemInfo;}
		set{ m_itemInfo = value;}
	}

	private int m_EatCount = 0;
	public int EatCount
	{
		get { return m_EatCount; }
		set{m_EatCount = value;}
	}

	void Awake()
	{
		// The template stays inactive so that only its clones appear; AddRoleData activates each
		// clone after copying it.
		m_UIStoreHouseEatExpItem.gameObject.SetActive ( false );	
	}		 

	void OnDestroy()
	{
		m_itemInfo = null;
		if (m_Items == null)
			return;
		for(int i=0;i<m_Items.Count;i++ )
		{
			if ( m_Items[i] != null )
				Destroy( m_Items[i].gameObject );
			m_Items[i] = null;
		}
		m_Items.Clear ();
		m_Items = null;
	}

	void Start () {
		InitialPanel ();
	}

	public void Show()
	{
		CSUIsManager.s_SetChildList( m_Panel.gameObject , true );
		m_Panel.alpha = 0;
		// Stops any running fade, such as the fade-out started by DoEat, so the two alpha tweens
		// do not compete.
		HOTween.Kill (m_Panel);
		HOTween.To ( m_Panel , 0.5f , new TweenParms().Prop("alpha" , 1f).Ease(EaseType.Linear ).AutoKill ( true ) );

		m_Contents.transform.localPosition =Vector3.right*1000;
		HOTween.Kill (m_Contents.transform);
		HOTween.To ( m_Contents.transform , 0.5f , new TweenParms().Prop("localPosition" , new Vector3(0,0,0) ).Ease(EaseType.EaseInOutBack ).AutoKill ( true ) );
	}

	public void DropPanel()
	{
		// Must be zero before the chain starts because DoEat increments before it reads the index.
		m_EatAccIndex = 0;
		DoEat ();
	}

	/// <summary>
	/// 连锁喂养卡片:( UIButton 响应事件连锁使用 )。
	/// </summary>
	int m_EatAccIndex = 0;
	public void DoEat()
	{		
		// The index is 1-based. With three cards, calls 1 to 3 run cards 0 to 2 and the fourth
		// call closes the panel. With no cards, the first call closes it.
		++m_EatAccIndex;
		if (m_EatAccIndex > m_Items.Count) {
			#region  关闭界面相关动画		
			HOTween.Kill (m_Panel);
			HOTween.To ( m_Panel , 0.5f , new TweenParms().Prop("alpha" , 0).Ease(EaseType.Linear ).AutoKill ( true ).OnComplete ( 
				delegate () 
				{
					// The children are deactivated only after the fade completes, so the fade
					// stays visible.
					CSUIsManager.s_SetChildList( m_Panel.gameObject , false );
				}) );

			HOTween.Kill (m_Contents.transform);
			HOTween.To ( m_Contents.transform , 0.5f , new TweenParms().Prop("localPosition" , new Vector3(1000,0,0) ).Ease(EaseType.EaseInOutBack ).AutoKill ( true ) );
			#endregion
            m_EatCount = 0;
		}
		else
			m_Items [m_EatAccIndex-1].EatExpToRole(DoEat);
	}
	

	/// <summary>
	/// 初始载入界面。
	/// </summary>
	private void InitialPanel()
	{
		RoleTable roletable = CSDatabase.instance.GetRoleTable ();
		if (roletable == null)
			return;
		foreach (KeyValuePair<string,RoleInfo> info in roletable) {			
			// Only roles with a zero price or with an id in the owned-role map get a card.
			if (info.Value.m_price == 0 ||
			    CSDataCenter.m_PKHallRoad.m_ownRoles.ContainsKey(info.Value.m_id))
			    AddRoleData ( info.Value );
		}
	}

	/// <summary>
	/// 增加卡片。
	/// </summary>
	/// <param name="roleinfo">Roleinfo.</param>
	private void AddRoleData(CSDatabase.RoleInfo roleinfo)
	{
		if (roleinfo == null)
			return;
		GameObject obj = GameObject.Instantiate (m_UIStoreHouseEatExpItem.gameObject ) as GameObject;
		if (obj != null) {

			obj.SetActive (true);
			CSUIStoreHouseEatExpItem uieatexpitem = obj.GetComponent<CSUIStoreHouseEatExpItem> ();
			if (uieatexpitem == null) {
				Destroy ( obj );
				return;
			}
			uieatexpitem.transform.parent = m_ContentPanret;
			uieatexpitem.transform.localScale =  Vector3.one;
			// Column is Count % 2 and row is Count / 2. For the fourth card (Count 3), x = -347 +
			// 419 = 72 and y = 171 - 165 = 6.
			uieatexpitem.transform.localPosition = m_ItemStartPosition + new Vector3(m_Items.Count % m_MaxXItemCount *m_ItemDeltaX , 0 )+new Vector3(0 , m_Items.Count/2 * m_ItemDeltaY );
			uieatexpitem.SetRole ( roleinfo );
			m_Items.Add ( uieatexpitem );
		
		}
	}

	
}
