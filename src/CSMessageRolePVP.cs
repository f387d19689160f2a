/*
 * Shows a positioned player info panel in one of two modes. OnMessageDisplay shows a PvP player's
 * rank, wins, six equipped items and attributes. OnMessageDisplayAttribute hides the equipment
 * area, shows the attribute background and fills the attributes from a given property value. Both
 * modes fill the shared header through InitRoleIcon and place the panel through UpdatePos.
 */
using UnityEngine;
using System;

public class CSMessageRolePVP : MonoBehaviour 
{
	static public CSMessageRolePVP s_instance;

	public UIPanel		m_Panel;
	public UISprite		m_PlayerIcon;
	public UISprite     m_PlayerBG;
	public UILabel		m_PlayerName;
	public UILabel		m_PlayerLv;
	public UILabel		m_Rank;
	public UILabel		m_Win;
	public GameObject	m_Equip;
	public GameObject	m_PropertyValue;
	public CSUIAttributeValueItem[] m_AttributeValueItem;
	public UISprite     m_PropertiesBG;

	/// <summary>
	/// Holds one item view per slot and keeps them between displays. Each view is passed back to
	/// CloneAndSetObject, and the view it returns is stored.
	/// </summary>
	CSItemObject[]		m_ItemObject = new CSItemObject[6];
	public GameObject[]	m_ItemAttach = new GameObject[6];
	public GameObject	m_ItemPrefab;
	
	void Awake()
    {
    	s_instance = this;	
    }

	// Use this for initialization
	void Start () 
	{
		OnMessageHide();
    }
	
	void InitRoleIcon( string RoleID, int RoleLv, string RoleName )
	{
		// Both sprite names are built from the role ID with the head_ and bar_ prefixes, so
		// matching sprites must exist.
		m_PlayerIcon.spriteName = "head_" + RoleID;
        m_PlayerBG.spriteName = "bar_"+RoleID;
		m_PlayerLv.text =  Localization.Get("LvText") + ":" + RoleLv.ToString();
		m_PlayerName.text = RoleName;
	}

    public void OnMessageDisplay( CSPVP_PlayerData PlayerData, Vector3 Pos, bool IsMousePos )
    {
        m_Panel.gameObject.SetActive(true);
		
		InitRoleIcon( PlayerData.m_RoleID, PlayerData.m_RoleLv, PlayerData.m_RoleName );
		m_Rank.text = PlayerData.m_RoleRank.ToString();
		m_Win.text = PlayerData.m_Win.ToString();

		m_Equip.SetActive(true);
		m_PropertyValue.SetActive(true);
		m_PropertiesBG.gameObject.SetActive(false);
		//物品生成
		for( int _AccIndex = 0; _AccIndex < 6; _AccIndex ++ )
		{
			// PlayerData.m_Equip needs at least six entries.
			CSPVP_PlayerEquip _PlayerEquip = PlayerData.m_Equip[_AccIndex];
			m_ItemObject[_AccIndex] = CSItemObject.CloneAndSetObject(m_ItemObject[_AccIndex], m_ItemPrefab, m_ItemAttach[_AccIndex]);
			m_ItemObject[_AccIndex].SetEquitData( _PlayerEquip.m_ID, _PlayerEquip.m_Lv, _PlayerEquip.m_Quality, true );
			//设置物品框
			m_ItemObject[_AccIndex].SetFrame(_PlayerEquip.m_Quality, null);
			m_ItemObject[_AccIndex].SetPlugBuff( _PlayerEquip.m_BuffSlot.Count );
		}

		//装备属性
		CSUIAttributeValueItem.SetIconData( m_AttributeValueItem, PlayerData.m_PropertyValue );

		UpdatePos( Pos, IsMousePos );
    }

	/// <summary>
    /// 属性tip显示(谁的属性)显示数据，位置
    /// </summary>
    /// <param name="PlayerData">谁的属性</param>
    /// <param name="Pos">位置信息</param>
    /// <param name="IsMousePos">是否是绝对坐标</param>
    public void OnMessageDisplayAttribute( PacketRoleInfo PlayerData, Vector3 Pos, bool IsMousePos, CSPropertyValue PropertyValue )
    {
        m_Panel.gameObject.SetActive(true);
		
		// The displayed name comes from the role table, looked up by role ID, not from the packet.
		CSDatabase.RoleInfo _roleInfo = CSDatabase.instance.GetRoleInfoById(PlayerData.RoleID);
		InitRoleIcon( PlayerData.RoleID, PlayerData.LV, _roleInfo.m_name );

		m_Equip.SetActive(false);
		m_PropertyValue.SetActive(true);
		m_PropertiesBG.gameObject.SetActive(true);
		//装备属性
		CSUIAttributeValueItem.SetIconData( m_AttributeValueItem, PropertyValue );

		UpdatePos( Pos, IsMousePos );
    }
	
	void UpdatePos( Vector3 Pos, bool IsMousePos)
	{		
		// In mouse mode Pos is an offset from the cursor. With an adjustment of 2, Pos (20, 10)
		// and the mouse at (300, 200), the screen point is (310, 205), which the UI camera
		// converts to world space. The halved Pos.z serves as the distance from the camera in that
		// conversion.
		if( IsMousePos == true )
		{
			Pos /= CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
			Pos += Input.mousePosition;
			Pos = UICamera.mainCamera.ScreenToWorldPoint(Pos);
			m_Panel.transform.position = Pos;
		}
		else
		{
			// Otherwise Pos is used directly as the panel's local position.
			m_Panel.transform.localPosition = Pos;
		}
	}

	public void OnMessageHide()
	{
        m_Panel.gameObject.SetActive(false);
	}	
}
