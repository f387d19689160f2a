/*
 * Fills and toggles a character's profile panel on the selection screen. SetData copies a role
 * record into the labels, localizing the type and individuality keys, and picks the background
 * sprite from the role id. Show and ClickClose switch the panel on or off and swap which of the
 * open and close buttons is visible.
 */
using UnityEngine;

public class CSUISelectCharacterIntroduction : MonoBehaviour {
	[SerializeField] private GameObject		m_Panel;
	[SerializeField] private GameObject		m_OpenBtn;
	[SerializeField] private GameObject		m_CloseBtn;
	[SerializeField] private UISprite		m_BG;
	[SerializeField] private UILabel		m_Age;
	[SerializeField] private UILabel		m_Birth;
	[SerializeField] private UILabel		m_Blood;
	[SerializeField] private UILabel		m_Height;
	[SerializeField] private UILabel		m_Sizes;
	[SerializeField] private UILabel		m_Type;
	[SerializeField] private UILabel		m_Individuality;

	public void ClickClose () {
		m_OpenBtn.gameObject.SetActive (true);
		m_CloseBtn.gameObject.SetActive (false);
		m_Panel.SetActive (false);
	}

	public void Show () {
		m_OpenBtn.gameObject.SetActive (false);
		m_CloseBtn.gameObject.SetActive (true);
		m_Panel.SetActive (true);
	}

	public void SetData (CSDatabase.RoleInfo RoleInfo) {
		// The sprite name is built from the id; for example, id 3 gives "bar_3".
		m_BG.spriteName = "bar_" + RoleInfo.m_id;
		m_Age.text = RoleInfo.m_Age;
		m_Birth.text = RoleInfo.m_Birth;
		m_Blood.text = RoleInfo.m_Blood;
		m_Height.text = RoleInfo.m_Height;
		m_Sizes.text = RoleInfo.m_Sizes;
		m_Type.text = CSLocalization.Get(RoleInfo.m_Type);
		m_Individuality.text = CSLocalization.Get(RoleInfo.m_Individuality);
	}
}
