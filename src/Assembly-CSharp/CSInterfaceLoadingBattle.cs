/*
 * Battle loading screen created on demand. Show stores a callback statically and asks the UI
 * manager to load the prefab. Start picks a random role and loads its portrait. When the texture
 * is ready, one random panel layout is shown with the role's name, and half a second later the
 * stored callback runs once and is cleared. Hide destroys the object and clears the static
 * instance.
 */
using UnityEngine;

public class CSInterfaceLoadingBattle : MonoBehaviour {

	public static CSInterfaceLoadingBattle s_instance;
	//======================================================
	#region READONLY
	#endregion
	//======================================================
	#region PRIVATE READONLY
	#endregion
	//======================================================

	//======================================================
	#region PUBLIC
	#endregion
	//======================================================
	#region PRIVATE

	//======================================================
	#region UIS OBJ 
	
	[SerializeField] GameObject[] m_Panel;
	[SerializeField] CSTexture m_Texture;
	[SerializeField] UILabel m_NameLabel;
	#endregion
	//======================================================

	static System.Action s_Callback;
	CSDatabase.RoleInfo m_RoleInfo;
	#endregion
	//======================================================


	//======================================================
	#region MONO FUNCTION

	public static void Show ( System.Action Callback ) {
		s_Callback = Callback;
		CSUIsManager.s_LoadChildUI( "InterfaceLoadingBattle", null );
	}

	//----------------------------------------------------
	void Awake () {
		s_instance = this;
	}
	//----------------------------------------------------
	void Start () {
		m_RoleInfo = CSDatabase.instance.GetRandomRole();
		m_NameLabel.text = string.Empty;
		if ( m_RoleInfo != null ){
			// With no role, LoadTextureOK never runs, so the stored callback is never invoked.
			m_Texture.SetTexture( "Role_Q", "Texture/Character/"+m_RoleInfo.m_id, -1, LoadTextureOK );
		}
	}
	//------------------------------------------------
	void LoadTextureOK () {
		foreach( var panel in m_Panel ){
			panel.SetActive(false);
		}
		m_Panel[UnityEngine.Random.Range(0, m_Panel.Length)].SetActive(true);
		var RoleSettingsData = CSRoleSettingData.GetRoleDataByID( m_RoleInfo.m_id );
		if ( RoleSettingsData != null ){
			m_NameLabel.color = RoleSettingsData.m_RoleColor;
		}
		m_NameLabel.text = m_RoleInfo.m_name;
		// Invoked by method name, so renaming ShowFinish breaks this call without a compile error.
		Invoke("ShowFinish", 0.5f );
	}

	//-----------------------------
	void ShowFinish (   ) {
		if ( s_Callback != null ){
			s_Callback();
			s_Callback = null;
		}
	}

	//----------------------------------------------------
	public void Hide () {
		Destroy( this.gameObject );
		CSUIsManager.s_SetChildList( this.gameObject, false );
		s_instance = null;
	}
	#endregion
	//======================================================
}
