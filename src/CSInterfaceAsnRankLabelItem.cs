/*
 * One rank category tab. SetData titles it from a localized key and shows it, and SwitchBg toggles
 * its selected look.
 */
using UnityEngine;

public class CSInterfaceAsnRankLabelItem : MonoBehaviour
{
	public int m_Index;

	public int m_Type;

	public UISprite m_Bg;

	public UILabel m_Title;

	private void Start()
	{
	}

	public void SetData(int _type)
	{
		this.m_Type = _type;
		// For example, type 2 reads key "AsnRankLabel_2"; the tab with index 0 starts highlighted.
		this.m_Title.text = Localization.Get("AsnRankLabel_" + _type.ToString());
		if (this.m_Index == 0)
		{
			this.m_Bg.spriteName = "greenglow_frame";
		}
		else
		{
			this.m_Bg.spriteName = "blueglow_frame";
		}
		base.gameObject.SetActive(true);
	}

	public void SwitchBg(bool _set)
	{
		if (_set)
		{
			this.m_Bg.spriteName = "greenglow_frame";
		}
		else
		{
			this.m_Bg.spriteName = "blueglow_frame";
		}
		// The button's normal sprite is updated too, so the button keeps the chosen frame when its
		// state changes.
		base.GetComponent<UIButton>().normalSprite = this.m_Bg.spriteName;
	}
}
