/*
 * A storehouse row that feeds experience items to one role, showing each gain in the UI before
 * anything is sent. SetRole loads the role's level and experience and draws the bar. Each tap or
 * held press calls OnClickEat, which raises both the panel-wide count and this row's count, works
 * out the new level and remaining experience, and animates the bar with HOTween tweens kept in
 * m_Tweeners. EatExpToRole then submits the row's count through CSUIItemInfo. UseItemCallback
 * restores the starting values on failure, redraws through SetRole and runs the stored callback.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class CSUIStoreHouseEatExpItem : MonoBehaviour
{
	public CSUIStoreHouseEatExpPanel m_UIStoreHouseEatExpPanel;
	public UISprite m_RoleIcon;				//角色图标
	public UISprite m_RoleBG;				//角色背景
	public UISprite m_ExpBar;				//经验条
	public Transform m_ExpBG;				//经验背景条
	public UILabel m_ExpNowValue;			//现有经验值
	public UILabel m_CharacterLevel;		//角色等级
	public UILabel m_EatCount;				//食用的果实
	public UISprite m_RoleCircle;			//经验光环
	public GameObject m_AddExp;
	
	private CSDatabase.RoleInfo m_RoleInfo;			//存储常驻精灵的数据索引
	private PacketRoleInfo m_PacketRoleInfo;		//存储服务器配表数据
	private int m_CharacterRealLevel;				//精灵实际等级（每经过各个动画时段）
	private int m_CharacterRealExp;					//精灵实际经验值（同上）

	private bool m_IsPressing = false;
	private float m_PressTimer1 = 0f;
	private float m_PressTimer2 = 0f;
	
	private int m_EatCountValue = 0;
	/// <summary>
	/// Snapshot of level and experience taken in SetRole, put back by UseItemCallback when using
	/// the item fails.
	/// </summary>
	private int m_InitLv;
	private int m_InitExp;
	/// <summary>
	/// Bar width in pixels when full, so a ratio of 0.5 gives a width of 128.
	/// </summary>
	private float m_ExpBarTotalLength = 256f;
	private List<Tweener> m_Tweeners = new List<Tweener>();
	
	System.Action	m_DoEatCallBack;
	
	public int EatCountValue
	{
		set{ m_EatCountValue = value; }
	}
	
	void Awake()
	{
		m_ExpBar.gameObject.SetActive(false);
		m_EatCount.text = string.Empty;
		m_ExpNowValue.text = string.Empty;
		m_RoleCircle.gameObject.SetActive(false);
		m_AddExp.SetActive(false);
	}
	
	/// <summary>
	/// Hold-to-repeat: after the press has lasted 1 second, one eat fires every 0.2 seconds.
	/// Subtracting 0.2 instead of zeroing keeps the leftover frame time, so the rate stays steady.
	/// </summary>
	void Update()
	{
		if(m_IsPressing == false)
		{
			return;
		}
		m_PressTimer1 += Time.deltaTime;
		if(m_PressTimer1 >= 1f)
		{
			m_PressTimer2 += Time.deltaTime;
			if(m_PressTimer2 >= 0.2f)
			{
				m_PressTimer2 -= 0.2f;
				
				OnClickEat();
			}
		}
	}
	
	void OnDestroy()
	{
		for(int i = 0; i < m_Tweeners.Count; ++i)
		{
			if(m_Tweeners[i] != null)
			{
				m_Tweeners[i].Kill();
			}
		}
		m_Tweeners.Clear();
		if(m_Tweeners != null)
		{
			m_Tweeners = null;
		}
		
		m_RoleInfo = null;
		m_PacketRoleInfo = null;
	}
	
	/// <summary>
	/// The first eat happens at once on press. Releasing resets both timers, so the next hold waits
	/// the full second again.
	/// </summary>
	void OnPress(bool isPress)
	{
		if( isPress )
		{
			OnClickEat();
			m_IsPressing = true;
		}
		else
		{
			m_IsPressing = false;
			m_PressTimer1 = 0f;
			m_PressTimer2 = 0f;
		}
	}
	
	/// <summary>
	/// A null role leaves m_RoleInfo null, which turns OnClickEat into a no-op.
	/// </summary>
	public void SetRole( CSDatabase.RoleInfo roledata)
	{
		m_RoleInfo = roledata;
		if (roledata == null)
			return;
		
		m_RoleIcon.spriteName = "head_" + roledata.m_id;
		m_RoleBG.spriteName = "bar_" + roledata.m_id;
		
		m_PacketRoleInfo = CSDataCenter.s_instance.GetRoleById( roledata.m_id);
		if( m_PacketRoleInfo == null)
			return;
		
		m_InitLv = m_PacketRoleInfo.LV;
		m_InitExp = m_PacketRoleInfo.Exp;
		
		int nowLvExpMaxValue = CSDatabase.instance.GetRoleExp( m_PacketRoleInfo.LV);
		
		m_ExpNowValue.text = m_PacketRoleInfo.Exp.ToString() + "/" + nowLvExpMaxValue.ToString();
		m_CharacterLevel.text = Localization.Get("LvText") + ":" + m_PacketRoleInfo.LV.ToString();
		
		m_CharacterRealLevel = m_PacketRoleInfo.LV;
		m_CharacterRealExp = m_PacketRoleInfo.Exp;
		
		// Example: 50 of 200 experience gives a ratio of 0.25 and a width of 64. Zero experience
		// hides the bar instead.
		float ratio = m_PacketRoleInfo.Exp / (float)nowLvExpMaxValue;
		if (ratio <= 0)
		{
			m_ExpBar.gameObject.SetActive(false);
			return;
		}
		if( ratio >= 1)
			ratio = 1f;
		m_ExpBar.gameObject.SetActive(true);
		m_ExpBar.width =(int)(ratio*m_ExpBarTotalLength);

	}
	
	public void OnClickEat()
	{
		if( m_PacketRoleInfo == null || m_RoleInfo == null)
			return;
		// Stops when there is no item, none is left, or the eats across all rows of the panel have
		// reached the item's amount. A held press ends too.
		if( m_UIStoreHouseEatExpPanel.UsingItem == null || m_UIStoreHouseEatExpPanel.UsingItem.Amount <= 0 || m_UIStoreHouseEatExpPanel.EatCount >= m_UIStoreHouseEatExpPanel.UsingItem.Amount)
		{
			m_IsPressing = false;
			m_UIStoreHouseEatExpPanel.DropPanel();
		}
		else
		{
			// At or above the cap level in CSDataCenter.m_PKHallRoad.LV, a full bar refuses
			// further eats and shows a message.
			if( m_PacketRoleInfo.LV >= CSDataCenter.m_PKHallRoad.LV)
			{
				int lvMaxExp = CSDatabase.instance.GetRoleExp( m_PacketRoleInfo.LV);
				if( m_PacketRoleInfo.Exp >= lvMaxExp)
				{
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ExpIsMax"),3f);
					return;
				}
			}
			CSDataCenter.s_instance.AddRoleInteractiveData( CSRoleInteractiveType.Stockroom, 1, CSRoleInteractiveLoc.Null);
			
			if( CSUIItemInfo.instance != null)
			{
				CSUIItemInfo.instance.m_HaveAction = true;
			}
			
			++m_UIStoreHouseEatExpPanel.EatCount;
			++m_EatCountValue;
			m_EatCount.text = "x" + m_EatCountValue.ToString();
			
			m_ExpBar.transform.localPosition = m_ExpBG.transform.localPosition;
			m_ExpBar.gameObject.SetActive(true);
			m_AddExp.SetActive(true);
			m_RoleCircle.transform.localPosition = Vector3.zero;
			m_RoleCircle.gameObject.SetActive(true);
			m_ExpNowValue.gameObject.SetActive(false);
			
			// Stops animations still running from the previous eat, so a quick repeat starts over
			// from the real values.
			for(int i = 0; i < m_Tweeners.Count; ++i)
			{
				m_Tweeners[i].Kill();
			}
			m_Tweeners.Clear();
			
			// Completion callbacks of the killed tweens may never have run, so the packet is first
			// set to the level and experience from the last calculation.
			m_PacketRoleInfo.Exp = m_CharacterRealExp;
			m_PacketRoleInfo.LV = m_CharacterRealLevel;
			m_CharacterLevel.text = Localization.Get("LvText") + ":" + m_PacketRoleInfo.LV.ToString();
			int maxexp = CSDatabase.instance.GetRoleExp(m_PacketRoleInfo.LV);
			
			m_ExpNowValue.text = m_PacketRoleInfo.Exp.ToString() + "/" + maxexp.ToString();
			
			float ratio = m_CharacterRealExp / (float)maxexp;
			if( ratio > 0)
			{
				if( ratio >= 1f)
					ratio = 1f;
				m_ExpBar.width = (int)(ratio*m_ExpBarTotalLength);
			}

			Tweener _tweener = null;
			int value = m_PacketRoleInfo.Exp + m_UIStoreHouseEatExpPanel.UsingItem.m_effectValue;
			// Level-up path, taken only while below the cap level.
			if( value >= maxexp && m_PacketRoleInfo.LV < CSDataCenter.m_PKHallRoad.LV)
			{
				
				int _lvupcount = 1;
				int _remainexp = value - maxexp;
				// Example: level 3 with max 100, experience 80 and item 150 gives a remainder of
				// 130. If level 4 needs 120, the remainder becomes 10 and the count 2. If level 5
				// needs 150, the loop stops at level 5 with 10 experience. Reaching the cap fills
				// the bar to that level's max.
				for( int i = m_PacketRoleInfo.LV + 1; ; ++i)
				{
					
					maxexp = CSDatabase.instance.GetRoleExp(i);
					if( _remainexp < maxexp)
						break;
					else
					{
						if( i >= CSDataCenter.m_PKHallRoad.LV)
						{
							_remainexp = maxexp;
							break;
						}
						_remainexp -= maxexp;
						++_lvupcount;
					}
				}
				
				// One 0.1-second fill per level gained, staggered by i*0.1 so they play in turn.
				// Each fill resets the width to 1 and shows the level it reached.
				for( int i = 0; i < _lvupcount; ++i)
				{
					int _tolevel = m_PacketRoleInfo.LV + i + 1;
					_tweener = HOTween.To( m_ExpBar, 0.1f, new TweenParms().Prop("width",(int)m_ExpBarTotalLength, false).Ease(EaseType.Linear).Delay(i * 0.1f).OnComplete( 
						() => {
							m_ExpBar.width = 1;	
							
							m_CharacterLevel.text = Localization.Get("LvText") + ":" + _tolevel.ToString();
							
						}).AutoKill(true));
					m_Tweeners.Add(_tweener);
				}
				
				ratio = _remainexp / (float)maxexp;
				// The final tween starts after all fills plus 0.03 seconds. Its completion writes
				// the new level and experience into the packet.
				_tweener = HOTween.To( m_ExpBar, 0.2f, new TweenParms().Prop("width",(int)(ratio*m_ExpBarTotalLength), false).Ease(EaseType.Linear).Delay(_lvupcount * 0.1f + 0.03f).OnComplete( 
					() => {
						m_ExpNowValue.gameObject.SetActive(true);
						m_AddExp.SetActive(false);
						
						m_PacketRoleInfo.LV += _lvupcount;
						m_CharacterLevel.text = Localization.Get("LvText") + ":" + m_PacketRoleInfo.LV.ToString();
						m_PacketRoleInfo.Exp = _remainexp;
						
						m_RoleCircle.gameObject.SetActive(false);
						m_RoleCircle.transform.localPosition = Vector3.zero;
						m_ExpBar.transform.localPosition = m_ExpBG.transform.localPosition;

					}).AutoKill(true));
				m_Tweeners.Add(_tweener);
				m_ExpNowValue.text = _remainexp.ToString() + "/" + maxexp.ToString();
				
				// The real fields hold the outcome now, so the next eat builds on it even if the
				// animations are cut short.
				m_CharacterRealLevel = m_PacketRoleInfo.LV + _lvupcount;
				m_CharacterRealExp = _remainexp;
			}
			else
			{
				m_ExpBar.gameObject.SetActive(true);
				// Without a level-up, experience is clamped to the current level's max, giving a
				// full bar.
				if( value >= maxexp)
					value = maxexp;
				ratio = value / (float)maxexp;
				
				_tweener = HOTween.To( m_ExpBar, 0.2f, new TweenParms().Prop("width",(int)(ratio*m_ExpBarTotalLength), false).Ease(EaseType.Linear).OnComplete(
					() => {
						m_ExpNowValue.gameObject.SetActive(true);
						m_AddExp.SetActive(false);
						
						m_PacketRoleInfo.Exp = value;
						
						m_RoleCircle.gameObject.SetActive(false);
						m_ExpBar.transform.localPosition = m_ExpBG.transform.localPosition;
					}).AutoKill(true));
				
				m_Tweeners.Add(_tweener);
				m_ExpNowValue.text = value.ToString() + "/" + maxexp.ToString();
				
				m_CharacterRealExp = value;
			}
		}
	}
	
	/// <summary>
	/// If nothing was eaten, the callback runs at once. The parameter table is built only when
	/// there is no connection, and carries the item, the count and the role's current state.
	/// </summary>
	public void EatExpToRole(System.Action DoEatCallBack)
	{
		m_DoEatCallBack = DoEatCallBack;
		if (m_EatCountValue > 0)
		{
			if( CSUIItemInfo.instance != null)
			{
				Hashtable _parameters = null;
				if( CSNetworkManager.s_NowNetwork.m_Connection == false)
				{
					_parameters = new Hashtable();
					_parameters.Add("res",0);
					_parameters.Add("id",m_UIStoreHouseEatExpPanel.UsingItem.m_id);
					_parameters.Add("amount",m_EatCountValue);
					_parameters.Add("role_id",m_PacketRoleInfo.RoleID);
					_parameters.Add("role_lv",m_PacketRoleInfo.LV);
					_parameters.Add("role_exp",m_PacketRoleInfo.Exp);
				}
				// The static callback is set before UseItem so the result comes back to this row.
				// UseItemCallback clears it afterwards.
				CSUIItemInfo.s_UseItemCallback = UseItemCallback;
				CSUIItemInfo.instance.UseItem( m_UIStoreHouseEatExpPanel.UsingItem.m_id, m_EatCountValue, m_PacketRoleInfo.RoleID, _parameters);
			}
		}
		else
			m_DoEatCallBack();
	}
	
	/// <summary>
	/// Clears the count in every case. SetRole then redraws from the packet and takes a new
	/// snapshot of the starting values.
	/// </summary>
	void UseItemCallback( bool IsSuccess)
	{			
		m_EatCountValue = 0;
		m_EatCount.text = string.Empty;
		if( IsSuccess == false)
		{
			m_PacketRoleInfo.LV = m_InitLv;
			m_PacketRoleInfo.Exp = m_InitExp;
		}
		this.SetRole( m_RoleInfo);
		
		CSUIItemInfo.s_UseItemCallback = null;
		m_DoEatCallBack();
	}
}
