/*
 * Slides an equipment description panel in from the right with a fade, and out again, filled from
 * a database inventory record. Awake registers this object as the static instance, stores its
 * resting position and hides it, so the panel stays invisible until BringPanel is called.
 * DropPanel reverses both tweens and deactivates the object only when the slide-out finishes.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSUIEquipIllustration : MonoBehaviour
{
	public static CSUIEquipIllustration instance { get; private set; }

	private void Awake()
	{
		CSUIEquipIllustration.instance = this;
		this.m_orgPos = base.transform.localPosition;
		base.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		// Clears the static reference only if it still points here, so a panel that registered
		// later is not unset.
		if (CSUIEquipIllustration.instance == this)
		{
			CSUIEquipIllustration.instance = null;
		}
	}

	private void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo)
	{
		// A null record leaves the panel showing its previous contents.
		if (inventoryInfo == null)
		{
			return;
		}
		this.m_inventoryInfo = inventoryInfo;
		this.m_introduction.text = this.m_inventoryInfo.m_description;
		this.m_attribution.text = string.Empty;
		// For a suit item, all three part labels turn gray and the one matching this item's type
		// turns green; any other type leaves all three gray. Items outside a suit clear the
		// addition and part label texts instead.
		if (!string.IsNullOrEmpty(this.m_inventoryInfo.m_suitId))
		{
			this.m_bikini.color = Color.gray;
			this.m_gloves.color = Color.gray;
			this.m_shoes.color = Color.gray;
			CSDatabase.InventoryType type = this.m_inventoryInfo.m_type;
			if (type != CSDatabase.InventoryType.Bikini)
			{
				if (type != CSDatabase.InventoryType.Gloves)
				{
					if (type == CSDatabase.InventoryType.Shoes)
					{
						this.m_shoes.color = Color.green;
					}
				}
				else
				{
					this.m_gloves.color = Color.green;
				}
			}
			else
			{
				this.m_bikini.color = Color.green;
			}
		}
		else
		{
			this.m_addition.text = string.Empty;
			this.m_bikini.text = string.Empty;
			this.m_gloves.text = string.Empty;
			this.m_shoes.text = string.Empty;
		}
	}

	public bool isBring()
	{
		// Stays true while the panel slides out, until the tween's completion deactivates it.
		return base.gameObject.activeSelf;
	}

	public void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
	{
		// The object is activated before its contents and tweens are set up. Alpha starts at 0 and
		// the position 400 units right of its resting spot, and both return over half a second.
		base.gameObject.SetActive(true);
		this.RefreshInfo(inventoryInfo);
		this.m_panel.alpha = 0f;
		HOTween.To(this.m_panel, 0.5f, new TweenParms().Prop("alpha", 1, false).Ease(EaseType.Linear).AutoKill(true));
		base.transform.localPosition = new Vector3(this.m_orgPos.x + 400f, this.m_orgPos.y, this.m_orgPos.z);
		HOTween.To(base.transform, 0.5f, new TweenParms().Prop("localPosition", this.m_orgPos, false).Ease(EaseType.EaseInOutBack).AutoKill(true));
	}

	public void DropPanel()
	{
		HOTween.To(this.m_panel, 0.5f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
		HOTween.To(base.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(this.m_orgPos.x + 400f, this.m_orgPos.y, this.m_orgPos.z), false).Ease(EaseType.EaseInOutBack).OnComplete(delegate
		{
			base.gameObject.SetActive(false);
		}).AutoKill(true));
	}

	public void OnCloseClick()
	{
		// Closing goes through CSUIEquipTest's DropPanel, not this panel's own.
		CSUIEquipTest.instance.DropPanel();
	}

	public UIPanel m_panel;

	public UILabel m_introduction;

	public UILabel m_attribution;

	public UILabel m_addition;

	public UILabel m_bikini;

	public UILabel m_gloves;

	public UILabel m_shoes;

	private CSDatabase.InventoryInfo m_inventoryInfo;

	/// <summary>
	/// Resting local position captured in Awake; both tweens move to or from 400 units right of it.
	/// </summary>
	private Vector3 m_orgPos;
}
