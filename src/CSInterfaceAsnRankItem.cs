/*
 * Fills one ranking row. SetData hides the row for null data. Otherwise it shows the role name, a
 * value text whose template depends on the panel's selected tab type, and a rank display that
 * differs for the top three, then makes sure the row is active. OpenRoleInfo passes this row's
 * index back to the panel so it can show that role's details.
 */
using System;
using UnityEngine;

public class CSInterfaceAsnRankItem : MonoBehaviour
{
	/// <summary>
	/// Must point at the owning panel, whose m_NowLabel is read in SetData and which handles
	/// OpenRoleInfo.
	/// </summary>
	public CSInterfaceAsnHeroRankPanel m_HeroRankPanel;

	public int m_Index;

	public CSAssassin_RankData m_Data;

	[SerializeField]
	private UILabel m_RoleName;

	[SerializeField]
	private UISprite m_BG;

	[SerializeField]
	private UISprite m_CrownIcon;

	[SerializeField]
	private UISprite m_RankIcon;

	[SerializeField]
	private UILabel m_RankValue;

	[SerializeField]
	private UISprite[] m_RankNumber;

	[SerializeField]
	private UILabel m_ItemValue;

	public void SetData(CSAssassin_RankData _Data = null)
	{
		if (_Data == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		this.m_Data = _Data;
		if (this.m_RoleName != null)
		{
			this.m_RoleName.text = this.m_Data.m_RoleName;
		}
		if (this.m_ItemValue != null)
		{
			this.m_ItemValue.text = Localization.Get("AsnRankItemDescript_" + this.m_HeroRankPanel.m_NowLabel.m_Type.ToString());
			this.m_ItemValue.text = this.m_ItemValue.text.Replace("##", this.m_Data.m_RankValue.ToString());
		}
		if (this.m_CrownIcon != null)
		{
			// Ranks above 3 get a grey bar, blank crown and rank icons, and the rank as plain
			// text. Ranks 1 to 3 get a yellow, blue or red bar and a crown instead of text.
			if (this.m_Data.m_RoleRank > 3)
			{
				if (this.m_BG != null)
				{
					this.m_BG.spriteName = "bigarrowbar_gery";
				}
				this.m_CrownIcon.spriteName = "Null";
				this.m_RankIcon.spriteName = "Null";
				this.m_RankValue.text = this.m_Data.m_RoleRank.ToString();
			}
			else
			{
				if (this.m_BG != null)
				{
					string spriteName = "bigarrowbar_gery";
					if (this.m_Data.m_RoleRank == 1)
					{
						spriteName = "bigarrowbar_yellow";
					}
					if (this.m_Data.m_RoleRank == 2)
					{
						spriteName = "bigarrowbar_blue";
					}
					if (this.m_Data.m_RoleRank == 3)
					{
						spriteName = "bigarrowbar_red";
					}
					this.m_BG.spriteName = spriteName;
				}
				CSCommonFunctionScript.SetCrownIcon(this.m_CrownIcon, this.m_RankIcon, this.m_Data.m_RoleRank);
				this.m_RankValue.text = string.Empty;
			}
		}
		// Number sprites are filled only when the row has any.
		if (this.m_RankNumber.Length > 0)
		{
			CSCommonFunctionScript.SetNumber(this.m_RankNumber, this.m_Data.m_RoleRank, "UI00_NumT2_", false);
		}
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		this.m_RankIcon.gameObject.SetActive(false);
		this.m_CrownIcon.gameObject.SetActive(false);
		this.m_RankValue.text = string.Empty;
		this.m_RoleName.text = string.Empty;
	}

	private void IconPress()
	{
	}

	private void IconRelease()
	{
	}

	public void OpenRoleInfo()
	{
		this.m_HeroRankPanel.OpenRankRoleInfo(this.m_Index);
	}
}
