/*
 * Shows the detail panel for one entry of the ranking list: the ranked player's icon, level, name,
 * item count and rank, six equipment widgets and a 3D model of the role. SetData reads the entry,
 * fills the labels and calls LoadRoleEquip to request that player's equipment. GetDetailOK,
 * subscribed while the object is enabled, receives the reply, fills any missing slot with the
 * role's default item, builds the widgets and hands an NpcInfo to CSGameManager together with
 * LoadBodyOK, which reveals the model panel. Parse, Release and Update let the player drag
 * horizontally to spin the model, and ClickClose fades the panel out before ClickCloseFinish hides
 * it and restores the model's rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceRank_RoleInfo : MonoBehaviour
{
	[SerializeField] UIPanel						m_Panel;
	[SerializeField] UIPanel						m_RolePanel;
	[SerializeField] Camera							m_Camera;
	/// <summary>
	/// Camera positions used when the UI root's manual height is 768; index 0 is used on opening
	/// and by ClickCameraMin, index 1 by ClickCameraMax.
	/// </summary>
	[SerializeField] Vector3[]						m_Camera768;
	/// <summary>
	/// Same two positions as m_Camera768, used for every other manual height.
	/// </summary>
	[SerializeField] Vector3[]						m_Camera640;
	
	[SerializeField] UISprite						m_RoleIcon;
	[SerializeField] UILabel						m_RoleName;
	[SerializeField] UILabel						m_RoleLv;
	[SerializeField] UILabel						m_ItemValue;
	[SerializeField] UISprite						m_CrownIcon;
	[SerializeField] UISprite						m_RankIcon;
	[SerializeField] UILabel						m_RankValue;	
	[SerializeField] CSItemObject					m_Item;
	public	   GameObject		m_ItemPrefab;
	/// <summary>
	/// One attach point per equipment slot, in the slot order used by m_Data.
	/// </summary>
	public 	   GameObject[]		m_ItemAttach = new GameObject[6];
	        		  /// <summary>
	        		  /// Widgets built under the matching m_ItemAttach entry; GetDetailOK passes
	        		  /// the current entry back to CloneAndSetObject on every reply.
	        		  /// </summary>
	        		  CSItemObject[] 	m_ItemObject = new CSItemObject[6];
	/// <summary>
	/// Ranking entry being shown; set by SetData and read by LoadRoleEquip, GetDetailOK and
	/// FakeData, so SetData has to run before any of them.
	/// </summary>
	private CSRank_PlayerData					m_PLayerData;	
	
	/// <summary>
	/// Equipment per slot in fixed order: 0 hair, 1 bikini, 2 gloves, 3 waist, 4 shoes, 5
	/// accessory.
	/// </summary>
	private CSRespondData.FriendEquip[]   m_Data = new CSRespondData.FriendEquip[6];	
	/// <summary>
	/// Filled only by FakeData, with the slots in the same fixed order.
	/// </summary>
	private CSFriendData                 m_FriendView = new CSFriendData();
	
	private Quaternion 					m_InitRoleRotation;
	/// <summary>
	/// Marker meaning "no press position recorded"; Release writes it back and Update skips
	/// rotation while it is present.
	/// </summary>
	private Vector3 					m_ParsePos = new Vector3( 2.1474836e+09f, 2.1474836e+09f, 2.1474836e+09f );
	/// <summary>
	/// True between Parse and Release; ClickCloseFinish also clears it.
	/// </summary>
	private bool						m_IsParse			= false;


	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means replies that arrive while the
		// panel is hidden are ignored.
		getRoleDetailS2C.onRespond += GetDetailOK;
	}
	
	void OnDisable()
	{
		getRoleDetailS2C.onRespond -= GetDetailOK;
	}
	
	void Start () 
	{
		// The rotation must be captured before ClickCloseFinish, because that method writes it
		// back onto the model.
		m_InitRoleRotation = CSCharManager.instance.m_Enemy.transform.localRotation;
		// Leaves the panel inactive on start-up, which also unsubscribes from the reply event
		// through OnDisable.
		ClickCloseFinish();		
	}
	
	public void Init()
	{
		ClickCloseFinish();
	}
	
	public void LoadRoleEquip(  )
	{		
		// Shows the wait indicator; GetDetailOK hides it again on both the error path and the
		// normal path.
		CSMessageWaitServer.s_instance.SetVisible( true );
		Hashtable htPara = new Hashtable();
		// With no connection, the request carries a fixed four-item equipment list under
		// "roleInfo"; with a connection the parameter table is null.
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList roleInfo = new ArrayList();
			Hashtable info = new Hashtable();
			info.Add("equipId","0101006");
			info.Add("quality", 1);
			info.Add("equipLv", 1);
			roleInfo.Add(info);
			info = new Hashtable();
			info.Add("equipId","0102020");
			info.Add("quality", 1);
			info.Add("equipLv", 1);
			roleInfo.Add(info);
			info = new Hashtable();
			info.Add("equipId","0103006");
			info.Add("quality", 1);
			info.Add("equipLv", 1);
			roleInfo.Add(info);
			info = new Hashtable();
			info.Add("equipId","0105006");
			info.Add("quality", 1);
			info.Add("equipLv", 1);
			roleInfo.Add(info);
			
			htPara.Add("roleInfo", roleInfo);
		}
		else
		{
			htPara = null;
		}
		
		getRoleDetailC2S.Send(m_PLayerData.m_UserUID, m_PLayerData.m_RoleID, htPara);
	}
	
	/// <summary>
	/// error 1001 closes the panel without touching the slots; any other code continues and reads
	/// result.
	/// </summary>
	public void GetDetailOK( int error, CSRespondData.FriendEquipData result )
	{		
		if( error == 1001 )
		{
			CSMessageWaitServer.s_instance.SetVisible( false );
			ClickClose();
			return;
		}
		
		// For each of the six slots the server's item is used, or, when it is null, a level 1,
		// quality 1 item with the role's default id.
		CSDatabase.RoleInfo roleInfo	= CSDatabase.instance.GetRoleInfoById(m_PLayerData.m_RoleID);
	    if (result.equipHair != null)
	    	m_Data[0] = result.equipHair;
	    else
	    	m_Data[0] = DefaultEquip(roleInfo.m_defaultHair);
	    if (result.equipBikini != null)
	    	m_Data[1] = result.equipBikini;
	     else
	    	m_Data[1] = DefaultEquip(roleInfo.m_defaultBikini);
	    if (result.equipGloves != null)
	    	m_Data[2] = result.equipGloves;
	    else
	    	m_Data[2] = DefaultEquip(roleInfo.m_defaultGloves);
	    if (result.equipWaist != null)
	    	m_Data[3] = result.equipWaist;
	    else
	    	m_Data[3] = DefaultEquip(roleInfo.m_defaultWaist);
	    if (result.equipShoes != null)
	    	m_Data[4] = result.equipShoes;
	    else
	    	m_Data[4] = DefaultEquip(roleInfo.m_defaultShoes);
	    if (result.equipAccessory != null)
	    	m_Data[5] = result.equipAccessory;
	    else
	    	m_Data[5] = DefaultEquip(roleInfo.m_defaultAccessory);
		
		for( int ind = 0; ind < 6; ind++ )
		{
			// Each slot widget is set from m_Data with the same index, so m_Data, m_ItemAttach and
			// m_ItemObject must stay in the same slot order.
			m_ItemObject[ind] = CSItemObject.CloneAndSetObject( m_ItemObject[ind], m_ItemPrefab, m_ItemAttach[ind], false );
			m_ItemObject[ind].SetEquitData( m_Data[ind].id, m_Data[ind].lv, m_Data[ind].quality, true );
			m_ItemObject[ind].SetFrame( m_Data[ind].quality );
			// The number of buff slots shown comes from the count of buffSlot on the slot's
			// equipment.
			m_ItemObject[ind].SetPlugBuff( m_Data[ind].buffSlot.Count );
		}

		CSDatabase.NpcInfo npcInfo = new CSDatabase.NpcInfo();
		
		CSDatabase.RoleInfo pRoleInfo = CSDatabase.instance.GetRoleInfoById( m_PLayerData.m_RoleID );	
		npcInfo.m_faceId 		= pRoleInfo.m_defaultFace;
		npcInfo.m_skinId 		= pRoleInfo.m_defaultSkin;
		npcInfo.m_breastId 		= pRoleInfo.m_defaultBreast;
		npcInfo.m_sound 		= pRoleInfo.m_sound;
		// The NPC takes the six equipped ids in slot order, together with face, skin, breast and
		// sound from the role's defaults.
		npcInfo.m_equipIn = new string[6];
		for( int ind = 0; ind < 6; ind++ )
		{
			npcInfo.m_equipIn[ind] = m_Data[ind].id;
		}	
		
		// The skill of each suit entry that has skill info is added as a buff; entries without
		// skill info are skipped.
		CSDatabase.SuitSkill suitSkill 	= CSDatabase.instance.GetSuitSkillByEquip( npcInfo.m_equipIn );
		if( suitSkill != null  )
		{
			foreach( CSDatabase.SuitInfo ele in suitSkill.Values )
			{
				if( ele.m_skillInfo == null )
					continue;
				
				npcInfo.m_skillBuff.Add( ele.m_skillInfo.m_id );
			}
		}
		
		// The role panel stays hidden until CSGameManager calls LoadBodyOK.
		CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
		CSGameManager.s_FightingNpcInfo = npcInfo;
		CSCharManager.instance.SetRoleLightActive( ROLE_LIGHT.EQUIP );
		
		CSMessageWaitServer.s_instance.SetVisible( false );
	}
	
	public void SetData( int ind )
	{		
		// ind indexes the ranking panel's m_RankItem array.
		m_PLayerData = CSInterfaceRank.s_instance.m_RankDataPanel.m_RankItem[ind].m_Data;
		m_Panel.gameObject.SetActive( true );
		CSUIsManager.s_PanelEffect( m_Panel, true );	
		// Kept hidden until the model body has loaded; LoadBodyOK shows it.
		m_RolePanel.gameObject.SetActive( false );
		m_RoleIcon.spriteName 	= "head_" + m_PLayerData.m_RoleID;
		m_RoleLv.text 			= m_PLayerData.m_HomeLv.ToString();
		m_RoleName.text 		= m_PLayerData.m_RoleName;
		m_ItemValue.text 		= Localization.Get( "RankHaveItemNumber" ) + " " + m_PLayerData.m_ItemValue.ToString();  
		
		m_Item.SetData( CSInterfaceRank.s_instance.m_RankDataPanel.m_RankInfo.m_RankInfo.m_CollectItemID, 0 );				
		// The rank display is only updated when a crown sprite is assigned.
		if( m_CrownIcon != null )
		{
			// Ranks above 3 show the number as text with both icons blanked, e.g. rank 5 shows
			// "5"; ranks up to 3 get the crown and rank sprites and an empty label.
			if( m_PLayerData.m_RoleRank > 3 )
			{
				m_CrownIcon.spriteName 	= "Null";
				m_RankIcon.spriteName  	= "Null";	
				m_RankValue.text		= m_PLayerData.m_RoleRank.ToString();
			}
			else
			{
				CSCommonFunctionScript.SetCrownIcon( m_CrownIcon, m_RankIcon, m_PLayerData.m_RoleRank );
				m_RankValue.text		= string.Empty;
			}			
		}
		
		// The camera starts at index 0 of the array for the current manual height, without a
		// tween.
		if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
		{
			m_Camera.transform.localPosition	= m_Camera768[0];	
		}
		else
		{
			m_Camera.transform.localPosition 	= m_Camera640[0];	
		}
		LoadRoleEquip();
	}	
	
	private void LoadBodyOK()
	{				
		m_RolePanel.gameObject.SetActive( true );
	}
	
	private void CameraMove( Vector3 Pos )
	{
		// Stopping any running tween on the camera first keeps quick repeated taps from leaving
		// two tweens fighting over its position.
		Holoville.HOTween.HOTween.Kill( m_Camera.transform );		
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.AutoKill(true);
		parms.Prop("localPosition", Pos);
		// Moves localPosition to Pos over 0.5 seconds, and the tween is discarded once it
		// finishes.
		Holoville.HOTween.HOTween.To(m_Camera.transform, 0.5f, parms);
	}
	
	public void ClickCameraMin()
	{		
		if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
		{
			CameraMove( m_Camera768[0] );
		}
		else
		{
			CameraMove( m_Camera640[0] );
		}
	}
	
	public void ClickCameraMax()
	{		
		if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
		{
			CameraMove( m_Camera768[1] );
		}
		else
		{
			CameraMove( m_Camera640[1] );
		}
	}
	
	public void ClickClose()
	{
		CSMessageItem.s_instance.OverItem( null );
		// ClickCloseFinish runs only after the closing effect has finished.
		CSUIsManager.s_PanelEffect( m_Panel, false, ClickCloseFinish );
	}
	
	public void ClickCloseFinish()
	{
		// Deactivating the object triggers OnDisable, which unsubscribes from replies.
		gameObject.SetActive( false );
		m_IsParse	= false;
		CSCharManager.instance.m_Enemy.transform.localRotation = m_InitRoleRotation;
	}
	
	public void Parse()
	{
		m_IsParse = true;
		// Stores where the press began; Update measures each drag step from this position.
		m_ParsePos = Input.mousePosition;
	}
	
	public void Release()
	{
		m_IsParse = false;
		m_ParsePos = new Vector3( 2.1474836e+09f, 2.1474836e+09f, 2.1474836e+09f );
	}
	
	/// <summary>
	/// Each frame the model is rotated about its local Y axis by the horizontal pointer movement
	/// since the previous rotation, e.g. x going from 300 to 280 gives +20 degrees, and then the
	/// new position is stored as the reference.
	/// </summary>
	void Update() 
	{
		if( m_IsParse )
		{
			if(  m_ParsePos != new Vector3( 2.1474836e+09f, 2.1474836e+09f, 2.1474836e+09f ) &&
				 m_ParsePos != Input.mousePosition			 )
			{
				float lfDeltaValue = m_ParsePos.x - Input.mousePosition.x;
				m_ParsePos = Input.mousePosition;
				CSCharManager.instance.m_Enemy.transform.Rotate( 0, lfDeltaValue, 0 );
			}	
		}
	}

	/// <summary>
	/// Builds the fallback item for an empty slot; only id, lv and quality are set.
	/// </summary>
	private CSRespondData.FriendEquip DefaultEquip(string id)
	{
		return new CSRespondData.FriendEquip()
		{
			id = id,
			lv = 1,
			quality = 1,
		};
	}
	
	/// <summary>
	/// Builds a random equipment set from the role's six default ids and stores it in m_FriendView
	/// in slot order.
	/// </summary>
	public void FakeData()
	{
		CSDatabase.RoleInfo roleInfo 	= CSDatabase.instance.GetRoleInfoById( m_PLayerData.m_RoleID );
		List<Hashtable> equip			= new List<Hashtable>();
		equip.Add(NewEquip(roleInfo.m_defaultHair));
        equip.Add(NewEquip(roleInfo.m_defaultBikini));
        equip.Add(NewEquip(roleInfo.m_defaultGloves));
        equip.Add(NewEquip(roleInfo.m_defaultWaist));
        equip.Add(NewEquip(roleInfo.m_defaultShoes));
        equip.Add(NewEquip(roleInfo.m_defaultAccessory));
		
		CSRespondData.FriendEquipData result = new CSRespondData.FriendEquipData();
        // Each item is placed by its inventory type from the database; a type that matches no case
        // leaves that field null, and the static ParseEquip then turns it into an empty entry.
        foreach (Hashtable item in equip)
        {
            CSRespondData.FriendEquip fe = ParseEquip(item, result.equip);
            CSDatabase.InventoryType type = CSDatabase.instance.GetInventoryTypeById(fe.id);
            switch (type)
            {
                case CSDatabase.InventoryType.Hair:
                    result.equipHair = fe;
                    break;
                case CSDatabase.InventoryType.Bikini:
                    result.equipBikini = fe;
                    break;
                case CSDatabase.InventoryType.Gloves:
                    result.equipGloves = fe;
                    break;
                case CSDatabase.InventoryType.Waist:
                    result.equipWaist = fe;
                    break;
                case CSDatabase.InventoryType.Shoes:
                    result.equipShoes = fe;
                    break;
                case CSDatabase.InventoryType.Accessory:
                    result.equipAccessory = fe;
                    break;
            }
        }

		m_FriendView.m_RoleIcon = m_PLayerData.m_RoleID;
		m_FriendView.m_Equip.Clear();
		m_FriendView.m_Equip.Add(ParseEquip(result.equipHair));
		m_FriendView.m_Equip.Add(ParseEquip(result.equipBikini));
		m_FriendView.m_Equip.Add(ParseEquip(result.equipGloves));
		m_FriendView.m_Equip.Add(ParseEquip(result.equipWaist));
		m_FriendView.m_Equip.Add(ParseEquip(result.equipShoes));
		m_FriendView.m_Equip.Add(ParseEquip(result.equipAccessory));
	}	
	
	/// <summary>
	/// A null input gives a CSFriendEquip with none of its fields set.
	/// </summary>
	private static CSFriendEquip ParseEquip(CSRespondData.FriendEquip EquipData)
    {
        CSFriendEquip equip = new CSFriendEquip();
        if (EquipData != null)
        {
            equip.m_ID = EquipData.id;
            equip.m_Quality = EquipData.quality;
            equip.m_Lv = EquipData.lv;
            equip.m_Slot = EquipData.slot;
            equip.m_Prop = EquipData.prop;
            equip.m_BuffProp = EquipData.buffProperty;
            equip.m_BuffSlot = EquipData.buffSlot;
        }
        return equip;
    }
		
	private Hashtable NewEquip(string id)
    {
        Hashtable equip = new Hashtable();
        equip.Add("id", id);
        // Random.Range with integer bounds excludes the upper bound, so lv and quality are each 1
        // or 2.
        equip.Add("lv", Random.Range(1, 3));
        equip.Add("quality", Random.Range(1, 3));
        ArrayList slots = new ArrayList();
        // Six empty slot strings and properties "1" to "5" all at 0; no "buff" or "buff_item" keys
        // are added, so ParseEquip skips those sections.
        for (int i = 0; i < 6; i++)
        {
            slots.Add(string.Empty);
        }
        equip.Add("slot", slots);

        Hashtable prop = new Hashtable();
        prop.Add("1", 0);
        prop.Add("2", 0);
        prop.Add("3", 0);
        prop.Add("4", 0);
        prop.Add("5", 0);
        equip.Add("prop", prop);
        return equip;
    }
	
	/// <summary>
	/// Reads one equipment table into a FriendEquip and appends the table to equip; a null table
	/// instead gives id "0", level 0 and quality 0 and is not appended.
	/// </summary>
	private CSRespondData.FriendEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        CSRespondData.FriendEquip fe = new CSRespondData.FriendEquip();
        if (ht != null)
        {
            // id, lv and quality are expected; int.Parse throws if lv or quality is not an integer
            // string.
            fe.id = ht["id"].ToString();
            fe.lv = int.Parse(ht["lv"].ToString());
            fe.quality = int.Parse(ht["quality"].ToString());

            if (ht.ContainsKey("slot"))
            {
                foreach (object slot in (ht["slot"] as ArrayList))
                {
                    fe.slot.Add(slot.ToString());
                }
            }


            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry prop in (ht["prop"] as Hashtable))
                {
                    fe.prop.Add(prop.Key.ToString(), float.Parse(prop.Value.ToString()));
                }
            }

            string key = "buff";
            // The "buff" entry is handled only when present and not empty as text, and it is then
            // read as a table of property keys to values.
            if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
            {
                foreach (DictionaryEntry buff in (ht[key] as Hashtable))
                {
                    int type = -1;
                    // When the key does not parse, TryParse writes 0 over the -1; a key that
                    // matches no case below is ignored.
                    int.TryParse(buff.Key.ToString(), out type);
                    switch ((eBuffProperty)type)
                    {
                        case eBuffProperty.jab:
                            // When a value does not parse as a float, TryParse stores 0 in the
                            // field.
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Jab);
                            break;
                        case eBuffProperty.hook:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Hook);
                            break;
                        case eBuffProperty.upper:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Upper);
                            break;
                        case eBuffProperty.spirit:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Spirit);
                            break;
                        case eBuffProperty.vigor:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Vigor);
                            break;
                        case eBuffProperty.defense_jab:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Defense_Jab);
                            break;
                        case eBuffProperty.defense_hook:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Defense_Hook);
                            break;
                        case eBuffProperty.defense_upper:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Defense_Upper);
                            break;
                        case eBuffProperty.speed_jab:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Speed_Jab);
                            break;
                        case eBuffProperty.speed_hook:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Speed_Hook);
                            break;
                        case eBuffProperty.speed_upper:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.Speed_Upper);
                            break;
                        case eBuffProperty.critLV:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.CritLV);
                            break;
                        case eBuffProperty.bloodReply:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.BloodReply);
                            break;
                        case eBuffProperty.critDamage:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.CritDamage);
                            break;
                        case eBuffProperty.bloodAddition:
                            float.TryParse(buff.Value.ToString(), out fe.buffProperty.BloodAddition);
                            break;
                    }
                }
            }


            key = "buff_item";
            // Each "buff_item" element is stored as a string, and its count later sets the
            // widget's buff slot count.
            if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
            {
                foreach (object buff in (ht[key] as ArrayList))
                {
                    fe.buffSlot.Add(buff.ToString());
                }
            }

            // The source table is kept in the caller's list; in FakeData that list is
            // result.equip.
            equip.Add(ht);
        }
        else
        {
            fe.id = "0";
            fe.lv = 0;
            fe.quality = 0;
        }
        return fe;
    }
}
