/*
 * Fills one row of a stat-change result list and plays a short pop animation on it. Initialization
 * stores the property code, writes the old and new values, and picks which label elements to show
 * from the code. It then calls EffectStart, whose tween chains into EffectFinish when it
 * completes. The effectCount argument staggers the rows, so rows filled with increasing counts pop
 * one after another.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSPlusBuffResultItem : MonoBehaviour 
{
	[SerializeField] private UISprite m_propIcon;
	[SerializeField] private UILabel m_propFront;
	[SerializeField] private UILabel m_propLast;
	[SerializeField] private UILabel m_originalValue;
	[SerializeField] private UILabel m_currentValue;

	/// <summary>
	/// Set by Initialization and public, so callers can read which property a filled row shows.
	/// </summary>
	public CSDatabase.PropertyCode m_Code;

	public void Initialization(int effectCount, CSDatabase.PropertyCode code, float original, float current)
	{
		// A row whose value did not change is hidden, but its texts, icon and tween below are
		// still set up.
		gameObject.SetActive(original != current);
		m_Code = code;
		m_originalValue.text = original.ToString();
		m_currentValue.text = current.ToString();

		// All three label elements are hidden first so a reused row keeps nothing from an earlier
		// code; a code with no case below ends up showing only the two value labels.
		m_propIcon.gameObject.SetActive(false);
		m_propFront.gameObject.SetActive(false);
		m_propLast.gameObject.SetActive(false);

		switch (code)
		{
		case CSDatabase.PropertyCode.Jab:
			m_propIcon.gameObject.SetActive(true);
			m_propIcon.spriteName = "UI_Value_Icon_01";
			break;
		case CSDatabase.PropertyCode.Hook:
			m_propIcon.gameObject.SetActive(true);
			m_propIcon.spriteName = "UI_Value_Icon_02";
			break;
		case CSDatabase.PropertyCode.Upper:
			m_propIcon.gameObject.SetActive(true);
			m_propIcon.spriteName = "UI_Value_Icon_03";
			break;
		case CSDatabase.PropertyCode.Spirit:
			m_propIcon.gameObject.SetActive(true);
			m_propIcon.spriteName = "UI_Value_Icon_04";
			break;
		case CSDatabase.PropertyCode.Vigor:
			m_propIcon.gameObject.SetActive(true);
			m_propIcon.spriteName = "UI_Value_Icon_05";
			break;
		case CSDatabase.PropertyCode.Defense_Jab:
			m_propIcon.gameObject.SetActive(true);
			// The defense icon is chosen from the new value against two global thresholds: at or
			// above the first gives the D_ sprite, strictly above the second gives R_, and
			// anything else gives A_. If the thresholds were 1.2 and 0.8, a value of 1.2 would
			// pick D_001, 1.0 would pick R_001 and 0.8 would pick A_001.
			if (current >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
				m_propIcon.spriteName = "D_001";
			else if (current > CSGlobalScript.s_NormalAndWeakAttributeValue)
				m_propIcon.spriteName = "R_001";
			else
				m_propIcon.spriteName = "A_001";
			break;
		case CSDatabase.PropertyCode.Defense_Hook:
			m_propIcon.gameObject.SetActive(true);
			if (current >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
				m_propIcon.spriteName = "D_002";
			else if (current > CSGlobalScript.s_NormalAndWeakAttributeValue)
				m_propIcon.spriteName = "R_002";
			else
				m_propIcon.spriteName = "A_002";
			break;
		case CSDatabase.PropertyCode.Defense_Upper:
			m_propIcon.gameObject.SetActive(true);
			if (current >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
				m_propIcon.spriteName = "D_003";
			else if (current > CSGlobalScript.s_NormalAndWeakAttributeValue)
				m_propIcon.spriteName = "R_003";
			else
				m_propIcon.spriteName = "A_003";
			break;
		// Speed, crit and blood codes use no icon; their name is built from two localized words
		// placed in the front and last labels.
		case CSDatabase.PropertyCode.Speed_Jab:
			m_propFront.gameObject.SetActive(true);
			m_propLast.gameObject.SetActive(true);
			m_propFront.text = Localization.Get("PlusBuff_Speed");
			m_propLast.text = Localization.Get("PlusBuff_Jab");
			break;
		case CSDatabase.PropertyCode.Speed_Hook:
			m_propFront.gameObject.SetActive(true);
			m_propLast.gameObject.SetActive(true);
			m_propFront.text = Localization.Get("PlusBuff_Speed");
			m_propLast.text = Localization.Get("PlusBuff_Hook");
			break;
		case CSDatabase.PropertyCode.Speed_Upper:
			m_propFront.gameObject.SetActive(true);
			m_propLast.gameObject.SetActive(true);
			m_propFront.text = Localization.Get("PlusBuff_Speed");
			m_propLast.text = Localization.Get("PlusBuff_Upper");
			break;
		case CSDatabase.PropertyCode.CritLV:
			m_propFront.gameObject.SetActive(true);
			m_propLast.gameObject.SetActive(true);
			m_propFront.text = Localization.Get("PlusBuff_Crit");
			m_propLast.text = Localization.Get("PlusBuff_Lv");
			break;
		case CSDatabase.PropertyCode.CritDamage:
			m_propFront.gameObject.SetActive(true);
			m_propLast.gameObject.SetActive(true);
			m_propFront.text = Localization.Get("PlusBuff_Crit");
			m_propLast.text = Localization.Get("PlusBuff_Damage");
			break;
		case CSDatabase.PropertyCode.BloodReply:
			m_propFront.gameObject.SetActive(true);
			m_propLast.gameObject.SetActive(true);
			m_propFront.text = Localization.Get("PlusBuff_Blood");
			m_propLast.text = Localization.Get("PlusBuff_Reply");
			break;
		case CSDatabase.PropertyCode.BloodAddition:
			m_propFront.gameObject.SetActive(true);
			m_propLast.gameObject.SetActive(true);
			m_propFront.text = Localization.Get("PlusBuff_Blood");
			m_propLast.text = Localization.Get("PlusBuff_Addition");
			break;
		}

		// Called last, so the tween starts only after the row's content is in place.
		EffectStart(effectCount);
	}

	/// <summary>
	/// Scales the row up to 1.25 times its size over 0.1 s after a wait of effectCount × 0.15 s. A
	/// count of 0 starts at once and a count of 3 waits 0.45 s. On completion EffectFinish shrinks
	/// the row back, and AutoKill lets HOTween discard the finished tween.
	/// </summary>
	private void EffectStart(int effectCount)
	{
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 1.25f)
			.Ease(EaseType.Linear).Delay(effectCount * 0.15f).OnComplete(() => {EffectFinish(effectCount);}).AutoKill());
	}

	private void EffectFinish(int effectCount)
	{
		// Returns the scale to exactly one over 0.15 s, and EaseOutBack overshoots slightly before
		// settling; effectCount is not used here.
		HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one)
				   .Ease(EaseType.EaseOutBack).AutoKill());
	}
}
