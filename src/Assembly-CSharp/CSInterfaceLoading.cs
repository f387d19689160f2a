/*
 * Full-screen loading panel that stores itself as the static instance and starts hidden. Each time
 * it is made visible it picks a random background, a random loading message with its picture, and
 * a random role whose two portraits fill the large and small textures.
 */
using UnityEngine;

public class CSInterfaceLoading : MonoBehaviour {

	public static CSInterfaceLoading s_instance;
	//======================================================
	#region UIS OBJ 

	[SerializeField] GameObject m_Panel;
	[SerializeField] Texture[] m_TextureBgList;
	[SerializeField] UITexture m_TextureBg;

	[SerializeField] CSTexture m_TextureMax;
	[SerializeField] CSTexture m_TextureMin;
	[SerializeField] CSTexture m_TextureContent;
	[SerializeField] UILabel m_MessageLabel;

	#endregion
	//======================================================

	//======================================================
	#region 

	void Awake () {
		s_instance = this;
		SetVisible(false);
	}
	//----------------------------------------------------
	public bool GetVisible () {
		return m_Panel.activeSelf;
	}
	//----------------------------------------------------
	public void SetVisible ( bool IsVisible ) {
		m_Panel.SetActive( IsVisible );
		if ( IsVisible ){
			// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
			// Length-1.
			m_TextureBg.mainTexture = m_TextureBgList[UnityEngine.Random.Range(0, m_TextureBgList.Length)];
			var MessageInfo = CSDatabase.instance.GetRandomMessageInfo( CSDatabase.MessageInfoType.Loading );
			Debug.Log("XXXXXXXXXXXXXXXXXXX");
			// The message or the role can be missing. In that case the label and textures keep
			// whatever they showed last time.
			if ( MessageInfo != null ){
				m_MessageLabel.text = MessageInfo.m_content;
				m_TextureContent.SetTexture( MessageInfo.m_picture, "Texture/Loading", -1, null );
			}
			Debug.Log("ZZZZZZZZZZZZZZZZZZZZZ");
			var RoleInfo = CSDatabase.instance.GetRandomRole();
			if ( RoleInfo != null ){
				m_TextureMax.SetTexture("UI_RoleQ", "Texture/Character/"+RoleInfo.m_id, -1, null );
				m_TextureMin.SetTexture("NPC", "Texture/Character/"+RoleInfo.m_id, -1, null );
			}
		}
	}

	#endregion
	//======================================================

}
