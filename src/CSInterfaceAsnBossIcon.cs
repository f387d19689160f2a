/*
 * Sets a boss portrait, plus a border whose colour follows the NPC's frame grade.
 */
using UnityEngine;

public class CSInterfaceAsnBossIcon : MonoBehaviour
{
	public UISprite m_Icon;

	public UISprite m_Border;

	private void Start()
	{
	}

	public void SetData(CSDatabase.NpcInfo _npc)
	{
		// With no head icon, neither the icon nor the border is changed.
		if (!string.IsNullOrEmpty(_npc.m_headIcon))
		{
			CSCommonFunctionScript.SetSpriteIconAuto(this.m_Icon, _npc.m_headIcon);
            // Codes "0" to "6" pick a frame suffix, so "4" gives "item_frame_Purple"; any other
            // code falls back to Gray, the same as "0".
            string text = "item_frame_";
            if (_npc.m_headFrame == "0") {
                text += "Gray";
            }
            else if (_npc.m_headFrame == "1") {
                text += "witer";
            }
            else if (_npc.m_headFrame == "2") {
                text += "green";
            }
            else if (_npc.m_headFrame == "3") {
                text += "blue";
            }
            else if (_npc.m_headFrame == "4") {
                text += "Purple";
            }
            else if (_npc.m_headFrame == "5") {
                text += "gold";
            }
            else if (_npc.m_headFrame == "6") {
                text += "red";
            }
            else {
                text += "Gray";
            }
			this.m_Border.spriteName = text;
		}
	}
}
