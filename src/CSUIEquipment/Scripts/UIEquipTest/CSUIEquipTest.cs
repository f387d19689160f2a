/*
 * Root overlay for the equipment detail views, with a click mask that fades to partial alpha
 * behind them. BringPanel activates the overlay and brings the illustration panel for the given
 * item. DropPanel drops the summary, illustration and component panels, fades the mask to zero and
 * deactivates the overlay when the fade completes.
 */
using UnityEngine;
using static CSDatabase;
using Holoville.HOTween;

public class CSUIEquipTest : MonoBehaviour {

	public UISprite m_clickMask;

	public Transform m_contents;

	public static CSUIEquipTest instance { get; private set; }
	
	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	/// <summary>
	/// Ises the bring.
	/// </summary>
	/// <returns><c>true</c>, if bring was ised, <c>false</c> otherwise.</returns>
	public bool isBring()
	{
		return gameObject.activeSelf;
	}
	
	/// <summary>
	/// Brings the panel.
	/// </summary>
	public void BringPanel(InventoryInfo info)
	{	
		if(!isBring())
		{
			gameObject.SetActive(true);

			CSUIEquipIllustration.instance.BringPanel(info);

			m_clickMask.alpha = 0;
			// Kills any running mask tween first, so a close fade still in progress cannot
			// complete later and deactivate the reopened overlay.
			HOTween.Kill(m_clickMask);
			HOTween.To(m_clickMask,0.5f, new TweenParms().Prop("alpha",0.4705882f).Ease(EaseType.Linear).AutoKill(true));		
		}
	}
	
	/// <summary>
	/// Drops the panel.
	/// </summary>
	public void DropPanel()
	{
		if(isBring())
		{	
			CSUIEquipSummary.instance.DropPanel();
			CSUIEquipIllustration.instance.DropPanel();
			CSUIEquipComponent.instance.DropPanel();
			
			// A running entrance fade is killed too, so it cannot fight the fade-out.
			HOTween.Kill(m_clickMask);
			HOTween.To(m_clickMask,0.5f, new TweenParms().Prop("alpha",0).Ease(EaseType.Linear).OnComplete(()=>
                                                                                                               {
				gameObject.SetActive(false);
			}).AutoKill(true));
		}
	}
}
