/*
 * Shows the icon of the player's first equipped Nirvana skill, and leaves the sprite unchanged
 * when that skill's info is not found.
 */
using UnityEngine;

public class CSTutorialSkillIcon : MonoBehaviour {
	[SerializeField]
	private UISprite m_Sprite;

	void Start () {
		string skillID = CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
		CSDatabase.SkillInfo SkillInfo = CSDatabase.instance.GetSkillInfoById(skillID);
		if (SkillInfo != null) {
			m_Sprite.spriteName = SkillInfo.m_icon;
		}
	}
}
