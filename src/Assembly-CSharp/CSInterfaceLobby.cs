/*
 * Controls the main lobby screen. Awake shows FBCanvas for accounts that are not OPEN_UDID, clears
 * the stored mode flags and may start the blueprint tutorial. Start loads the role and background
 * textures. The background callback then builds the rest: the basic info bar, notes, clouds and
 * the NPC. After a half-second delay it hides the loading screen and either continues the tutorial
 * or runs the queued unlock and evaluation prompts. Every frame, Update picks one of the two
 * purchase panels from the scene root's name and maps keys 1 and 2 to centering on lobby sections.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInterfaceLobby : MonoBehaviour {
	
	/// <summary>
	/// Update sets this when the lobby sits under one of two named scene roots. Nothing here sets
	/// it back to false.
	/// </summary>
	public bool MonoAPK;
	public GameObject NormalIAP;
	public GameObject MonoIAP;
	public static CSInterfaceLobby s_instance;
	#region UIs
	
	[SerializeField]UICenterOnChild[] m_CenterOnChild;
	[SerializeField]CSLobbyButton[] m_LobbyBtn;
	[SerializeField]GameObject m_SpecialBattlePanel;

	[SerializeField]CSTexture m_RoleInteractive;
	[SerializeField]CSTexture m_Background;


	[SerializeField]CSInterfaceNPC m_NpcMessage;
	[SerializeField]GameObject m_NPCPrefab;
	[SerializeField]GameObject m_NPCAttach;
	[SerializeField]GameObject m_CloudPrefab;
	[SerializeField]GameObject m_CloudAttach;
    [SerializeField] CSMap m_NPC;
	[SerializeField] GameObject m_ScrollView;
    
	
	public GameObject m_TutorialEffect;
    public GameObject FBCanvas;

	#endregion
	
	CSMapAI m_MapAI;
	CSItemPool m_CloudPool;
	int m_CloudCount = 3;
	
	//===================================
	void Awake(){
        if(CSDataManager.s_instance.GetCurrentType() != (int)CSAccount.eType.OPEN_UDID)
        {
            FBCanvas.SetActive(true);
        }

		// Clears the mode flags that the PVP, ASSASSIN and DUAL handlers set, so each entry into
		// the lobby starts with none set.
		PlayerPrefs.DeleteKey("PVP");
		PlayerPrefs.DeleteKey("ASSASSIN");
		PlayerPrefs.DeleteKey("DUAL");

		s_instance = this;
		DoTutorial();
	}

	public void PVP()
	{
		PlayerPrefs.SetInt("PVP", 1);
		Debug.Log("SetPVP//////////////////////////////////////////////////////////////////////");
	}

	public void ASSASSIN()
	{
		PlayerPrefs.SetInt("ASSASSIN", 1);
		Debug.Log("Set ASSASSIN//////////////////////////////////////////////////////////////////////");
	}

	public void DUAL()
	{
		PlayerPrefs.SetInt("DUAL", 1);
		Debug.Log("Set DUAL//////////////////////////////////////////////////////////////////////");
	}

	//----------------------------
	void OnDestroy(){
		s_instance = null;
    }
	
    
	//----------------------------
	void Start(){
		CSInterfaceMapGeneral.ClearTarget();
		m_NpcMessage.gameObject.SetActive(false);
		InitPool();
		m_RoleInteractive.SetTexture("NPC", "Texture/Character/"+CSDataCenter.m_PKRoleInfo.RoleID, 5 );
		// Textures load asynchronously. The rest of the lobby setup waits for
		// LoadBackgroundFinish.
		m_Background.SetTexture("Lobby_bg","Texture/BG", 0, LoadBackgroundFinish );
		CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
	}

    //===================================
    // Update is called once per frame
    public void Update()
    {
        // The name checked belongs to the great-grandparent, so whenever a parent exists this path
        // expects at least three ancestor levels.
        if(this.transform.parent != null)
        {
            //ui > lobby 的parent是否是 sceneManagerMon
            if (this.transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPK" || this.transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPKTest")
            {
                MonoAPK = true;
                if (MonoAPK)
                {
                    NormalIAP.SetActive(false);
                    MonoIAP.SetActive(true);
                }
                else
                {
                    NormalIAP.SetActive(true);
                    MonoIAP.SetActive(false);
                }
            }
            else
            {
                NormalIAP.SetActive(true);
                MonoIAP.SetActive(false);
            }
        }

        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            CenterOnChild(CSLobbyButton.LOBBYBUTTONTYPE.FRIEND);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            CenterOnChild(CSLobbyButton.LOBBYBUTTONTYPE.HALLROAD);
        }
    }
    //-----------------------------------------------

    void LoadBackgroundFinish () {
		// Reuses the basic info bar if it already exists, otherwise loads it. Either way OnInstObj
		// runs next, and it schedules HideLoading.
		if ( CSInterfaceBasicInfo.s_instance != null ){
			OnInstObj(null);
		} else {
			CSUIsManager.s_Load_BasicInfo( OnInstObj );
		}
		UpdateNote( CSLobbyButton.LOBBYBUTTONTYPE.SIGNIN_REWARD, CSDataCenter.s_instance.m_SignInCanGet );
		CSDataCenter.s_instance.UpdateMailIcon();
		CSDataCenter.s_instance.UpdateMissionIcon();
		ShowCloud();
		ShowNPC();
	}
	//-------------------------------------
	public void UpdateNote ( CSLobbyButton.LOBBYBUTTONTYPE BtnType, bool Flag ) {
		// Every button with a matching type gets the flag, so duplicate types are all updated.
		foreach( var x in m_LobbyBtn ){
			if ( x.m_LobbyButtonType == BtnType ){
				x.SetNoteActive( Flag );
			}
		}
	}
	//----------------------------------------
	public void CenterOnChild( CSLobbyButton.LOBBYBUTTONTYPE type ) {
		// Indexed by the enum's integer value, so the array order must match LOBBYBUTTONTYPE.
		// Enabling and then at once disabling the component lets it act once on enable without
		// staying active.
		if ( m_CenterOnChild[(int)type] != null ){
			m_CenterOnChild[(int)type].enabled = true;
			m_CenterOnChild[(int)type].enabled = false;
		}
	}
	//----------------------------
	void OnInstObj ( GameObject obj ) {
		// The passed object is ignored. The bar is reached through its static instance, which must
		// be set by now.
		CSInterfaceBasicInfo.s_instance.init(true);
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay( BASICINFO.ALL_HALLROAL );
		CSAudioManager.m_AudioManager.ChangeMusic(5,true);
		Invoke("HideLoading", 0.5f);
	}
	//----------------------------
	void HideLoading () {
		CSInterfaceBattleLoading.s_instance.SetVisible( false );
		// In a tutorial the scroll view is reset to the origin. Otherwise the queued unlock
		// callbacks and the evaluation message run.
		if ( CSTutorialManager.Instance.IsInTutorial() ){
			CSTutorialManager.Instance.DoTutorial();
			m_ScrollView.transform.position = Vector3.zero;
		} else {
			CSTutorialUnlock.s_ShowTutorialCallback();
			CSTutorialUnlock.s_DoWaitList();
			CSMessageEvaluation.s_instance.OnMessageDisplay();
		}
	}

	public void ClickShowSpecialBattlePanel(){
	}
	//============================================
	void DoTutorial () {
		// Returns if a tutorial is already running. While tutorial 20 is unfinished, owning a
		// Bikini-type blueprint starts KnowBlueprint, resets the scroll view and stops.
		if ( CSTutorialManager.Instance.IsInTutorial() ){
			return;
		}
		if ( !CSTutorialManager.Instance.CheckIsFinish(20) ){
			var List = CSDatabase.instance.FindOwnBlueprint(false);
			foreach( var x in List ){
				if ( x == CSDatabase.InventoryType.Bikini ){
					CSTutorialManager.Instance.ShowTutorial( TutorialType.KnowBlueprint );
					m_ScrollView.transform.position = Vector3.zero;
					return;
				}
			}
		}
		// Steps 10, 11 and 12 each pass either when finished or through their equipment lock
		// check. Only when all three pass and step 8 is unfinished is the lottery lock checked.
		if ( CSTutorialManager.Instance.CheckIsFinish(10) || CSDatabase.instance.GetLockResult( CSDatabase.LockType.EquipGloves ) ){
			if ( CSTutorialManager.Instance.CheckIsFinish(11) || CSDatabase.instance.GetLockResult( CSDatabase.LockType.EquipSuit ) ){
				if ( CSTutorialManager.Instance.CheckIsFinish(12) || CSDatabase.instance.GetLockResult( CSDatabase.LockType.EquipShoes ) ){
					if ( !CSTutorialManager.Instance.CheckIsFinish(8) ){
						CSDatabase.instance.GetLockResult( CSDatabase.LockType.Lottery );
					}
				}
			}
		}
	}
	//------------------------------------------
	public int GetPassState ( TutorialType Type ) {
		// Defaults to the plain hall-road interface. Returns the task variant only when the
		// mission targeted by this tutorial's unlock data is in the GetFinish state. The unlock
		// data lookup must return an object here.
		int Local = (int)INTERFACE_ENUM.HALLROAL;
		var CurrUnLockFinish = CSDatabase.instance.GetUnLockData( Type.ToString() );
		var MissionInfo = CSDatabase.instance.GetMissionInfoByTargetId( CurrUnLockFinish.m_Value );
		if ( MissionInfo != null){
			if ( MissionInfo.m_State == CSDatabase.MissionState.GetFinish){
				Local = (int)INTERFACE_ENUM.HALLROAL_TASK;
			}
		}
		return Local;
	}
	//------------------------------------------
	void InitPool () {
		m_CloudPool = this.gameObject.AddComponent<CSItemPool>();
		m_CloudPool.SetItemPrefab( m_CloudPrefab, false );
	}
	//---------------NPC雲---------------------
	void ShowCloud () {
		// Each call takes m_CloudCount more pooled clouds, three by default, and appends them to
		// the map's cloud list.
		for ( int i = 0 ; i < m_CloudCount ; i++ ) {
			var go = m_CloudPool.GetFreeItem();
			go.transform.parent = m_CloudAttach.transform;
			go.transform.localScale = Vector3.one;
			go.gameObject.SetActive(true);
			m_NPC.m_CloudData.Add(go);
		}
	}
	public void ShowNPC () {
		if ( CSDataCenter.s_instance.m_NpcData != null ) {
			// The NPC object is created once and reused; later calls only reactivate it and
			// refresh its data. With no NPC data the existing object is hidden, not destroyed.
			if ( m_MapAI == null ){
				var go = GameObject.Instantiate ( m_NPCPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
				go.transform.parent = m_NPCAttach.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.one;
				m_MapAI = go.GetComponent<CSMapAI>();
			}
			m_MapAI.gameObject.SetActive( true );
			m_MapAI.SetData( m_NPC.m_MoveRange,CSDataCenter.s_instance.m_NpcData.m_Role, CSDataCenter.s_instance.m_NpcData.m_IsDead, 5 );
		} else {
			if ( m_MapAI != null ){
				m_MapAI.gameObject.SetActive( false );
			}
		}
	}
	
	public void HideNPC () {
		// Expects ShowNPC to have created the NPC. After Destroy, Unity makes m_MapAI compare
		// equal to null, so a later ShowNPC creates a fresh one.
		Destroy( m_MapAI.gameObject );
		CSDataCenter.s_instance.ClearNPC();
	}
	
	
	public void ShowNpcMessage () {
		m_NpcMessage.SetData( CSDataCenter.s_instance.m_NpcData );
	}
}
