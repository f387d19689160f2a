/*
 * Shows a detail panel for one inventory item and can equip that item's whole suit. Show either
 * loads the panel prefab or reuses the live instance, and BringPanel then fills it through
 * RefreshInfo and animates it in. RefreshInfo lays out several blocks from top to bottom: the
 * level requirement and description, the per-level growth rows, the stat formula rows, the
 * extra-stat rows and the suit parts. EquipAllOwnSuit queues the owned suit parts in
 * m_WaitWearEquips. WearWaitSuit sends one equip request at a time, and OnSetupEquipRespond
 * applies each response and calls WearWaitSuit again until the queue is empty. While this chain
 * runs, the inventory's own response handler is detached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSUIEquipDetailPanel : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake and again in Show's load callback, and cleared in OnDestroy only if it
	/// still points to this object. isShow therefore stays true during the fade-out, until the
	/// object is destroyed.
	/// </summary>
	static public CSUIEquipDetailPanel instance { get; private set; }
	static public bool isShow { get { return instance != null; } }

	[SerializeField]
	private UIPanel m_panel = null;
	[SerializeField]
	private UIScrollView m_scrollview = null;
	[SerializeField]
	private Transform m_contents = null;
	[SerializeField]
	private UILabel m_equipedLimits = null;
	[SerializeField]
	private UILabel m_introduction = null;
	[SerializeField]
	private UILabel m_suitDescription = null;
	[SerializeField]
	private UISprite[] m_partIcons = null;
	[SerializeField]
	private Transform m_propertyInfos = null;
	[SerializeField]
	private Transform m_suitInfos = null;
	[SerializeField]
	private GameObject m_WearSuitButton = null;
	/// <summary>
	/// The item last passed to RefreshInfo; EquipAllOwnSuit reads its suit id.
	/// </summary>
	private CSDatabase.InventoryInfo m_inventoryInfo;
	/// <summary>
	/// Parent objects of the part icons, cached in Awake; RefreshInfo hides the unused suit slots
	/// through them.
	/// </summary>
	private GameObject[] m_partIconParent;
	/// <summary>
	/// The three start positions are captured once in Awake, so each refresh offsets from the
	/// prefab layout instead of adding to the previous offset.
	/// </summary>
	private Vector3 m_propertyInfoStartPosition;
	private Vector3 m_suitInfoStartPosition;

	private Vector3 m_suitButtonStartPosition;
	/// <summary>
	/// Base heights subtracted from printed label heights. For example, an introduction printed 62
	/// units tall gives 62 - 22 = 40, so the property block moves 40 units down.
	/// </summary>
	private float m_propertyInfoBaseDelta = 22f;
	private float m_suitButtonBaseDelta = 30f;
	/// <summary>
	/// Ids still waiting to be equipped; WearWaitSuit removes them from the front, one per request.
	/// </summary>
	private List<string> m_WaitWearEquips = new List<string>();
	/// <summary>
	/// Id of the item whose equip request is in flight; the response handler and the final suit
	/// message both read it.
	/// </summary>
	private string m_NowWearingSuit = string.Empty;
	/// <summary>
	/// Result chosen in EquipAllOwnSuit; when the queue empties, it selects which message
	/// WearWaitSuit shows.
	/// </summary>
	public enum WearSuitInfo : int
	{
		SUCCESS				= 0,
		SOME_CANNOT_WEAR	= 1,
		ALL_CANNOT_WEAR		= 2,
		SUCCESS_WEAR_OWNED	= 3,
	}
	private WearSuitInfo m_WearSuitInfo;
	/// <summary>
	/// Pools of spawned rows. Rows are looked up by index, and RefreshInfo and OnDestroy destroy
	/// them.
	/// </summary>
	private List<CSUIAttributeValueItem> m_AttributeItems = new List<CSUIAttributeValueItem>();
	private List<CSUIEquipDetailAttributeContent> m_ContentItems = new List<CSUIEquipDetailAttributeContent>();
	private List<CSUIEquipDetailAttributeContent2> m_ContentItem2s = new List<CSUIEquipDetailAttributeContent2>();

	[SerializeField]
	private Transform m_PropertyTransform;
	[SerializeField]
	private GameObject m_SplitLine;
	[SerializeField]
	private CSUIAttributeValueItem m_AttributeItem;
	[SerializeField]
	private CSUIEquipDetailAttributeContent m_ContenItem;
	[SerializeField]
	private CSUIEquipDetailAttributeContent2 m_ContenItem2;
	/// <summary>
	/// Vertical step for each growth and formula row; each extra-stat row takes twice
	/// m_DeltaProperty2Each, which is 60 units.
	/// </summary>
	private float m_DeltaPropertyEach = 50f;
	private float m_DeltaProperty2Each = 30f;
	[SerializeField]
	private Transform m_Formula;
	/// <summary>
	/// BBCode of the introduction label's designer color, read in Awake. The label is then set to
	/// white, so its color comes only from this prefix in the text.
	/// </summary>
	private string m_InitColor;
	[SerializeField]
	private CSUIEquipDetailSuitScript[] m_Suits;

	void Awake()
	{
		instance = this;

		m_partIconParent = new GameObject[m_partIcons.Length];
		for (int i = 0; i < m_partIcons.Length; ++i)
		{
			m_partIconParent[i] = m_partIcons[i].transform.parent.gameObject;
		}
		m_propertyInfoStartPosition = m_propertyInfos.localPosition;
		m_suitInfoStartPosition = m_suitInfos.localPosition;
		m_suitButtonStartPosition = m_WearSuitButton.transform.localPosition;
		// The three templates are hidden, so every clone must be activated explicitly after
		// Instantiate.
		m_AttributeItem.gameObject.SetActive(false);
		m_ContenItem.gameObject.SetActive(false);
		m_ContenItem2.gameObject.SetActive(false);
		// The panel stays inactive until BringPanel turns it on.
		gameObject.SetActive(false);
		m_InitColor = CSColor.GetBBCode(m_introduction.color);
		m_introduction.color = UnityEngine.Color.white;
	}

	void OnEnable()
	{
		// Equip responses are handled only while the panel is enabled. Destroying it in DropPanel
		// triggers OnDisable, which removes the handler.
		SetupEquipS2C.onRespond += OnSetupEquipRespond;
	}

	void OnDisable()
	{
		SetupEquipS2C.onRespond -= OnSetupEquipRespond;
	}

	void OnDestroy()
	{
		// Row cleanup is skipped while the application is quitting.
		if (!CSGameApplication.isQuitting)
		{
			m_WaitWearEquips.Clear();
			m_WaitWearEquips = null;
			for (int i = 0; i < m_AttributeItems.Count; ++i)
			{
				GameObject.Destroy(m_AttributeItems[i].gameObject);
				m_AttributeItems[i] = null;
			}
			m_AttributeItems.Clear();
			m_AttributeItems = null;

			for (int i = 0; i < m_ContentItems.Count; ++i)
			{
				GameObject.Destroy(m_ContentItems[i].gameObject);
				m_ContentItems[i] = null;
			}
			m_ContentItems.Clear();
			m_ContentItems = null;
			for (int i = 0; i < m_ContentItem2s.Count; ++i)
			{
				GameObject.Destroy(m_ContentItem2s[i].gameObject);
				m_ContentItem2s[i] = null;
			}
			m_ContentItem2s.Clear();
			m_ContentItem2s = null;
		}
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Rebuilds every block for the given item. It first destroys all pooled rows, then
	/// recalculates each block's position from the printed label heights and the number of rows
	/// shown.
	/// </summary>
	public void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo)
	{
		//Clear
		for (int i = 0; i < m_AttributeItems.Count; ++i)
		{
			GameObject.Destroy(m_AttributeItems[i].gameObject);
			m_AttributeItems[i] = null;
		}
		m_AttributeItems.Clear();
		for (int i = 0; i < m_ContentItems.Count; ++i)
		{
			GameObject.Destroy(m_ContentItems[i].gameObject);
			m_ContentItems[i] = null;
		}
		m_ContentItems.Clear();
		for (int i = 0; i < m_ContentItem2s.Count; ++i)
		{
			GameObject.Destroy(m_ContentItem2s[i].gameObject);
		}
		m_ContentItem2s.Clear();

		m_inventoryInfo = inventoryInfo;

		// Picks one color when the role level reaches m_equippedLevel and another when it does
		// not. The format places the color first, then the label, then the required level.
		string limitedStageColor = CSDataCenter.m_PKRoleInfo.LV >= inventoryInfo.m_equippedLevel ? CSColor.GetBBCode(0, 60, 0) : CSColor.GetBBCode(255, 60, 153);
		string limitedStepText = Localization.Get("Boxer LV Req:");
		m_equipedLimits.text = string.Format("{1}{2}{0}", inventoryInfo.m_equippedLevel, limitedStageColor, limitedStepText);
		m_introduction.text = m_InitColor + m_inventoryInfo.m_description;
		Vector3 _noattributemultidelta = Vector3.up * 10;
		
		//Adjust position
		float itemDelta = m_introduction.printedSize.y - m_propertyInfoBaseDelta;
		m_propertyInfos.localPosition = new Vector3(m_propertyInfoStartPosition.x, m_propertyInfoStartPosition.y - itemDelta);

		// Growth row index: an owned item uses its current level and an unowned one its initial
		// level, minus one, clamped at 0. For example, m_lv 3 gives row 2, and m_initLv 0 gives
		// -1, which becomes 0.
		int lv = 0;
		if (!inventoryInfo.m_currentOwn)
		{
			lv = inventoryInfo.m_initLv - 1;
		}
		else
		{
			lv = inventoryInfo.m_lv - 1;
		}
		if (lv < 0)
		{
			lv = 0;
		}
		
		//Each property
		int index1 = 0;
		// Holds the growth value of all eight stats, including values below 1, so the formula rows
		// can show them even when no growth row is listed.
		float[] grows = new float[8];
		for (int i = 0; i < grows.Length; ++i)
		{
			grows[i] = 0f;
		}
		for (int i = 0; i < inventoryInfo.m_levelAddition[lv].Count; ++i)
		{
			// Only growth values of at least 1 get a visible row; a value of 0.5 is stored in
			// grows but not listed.
			if (inventoryInfo.m_levelAddition[lv][i] >= 1f)
			{
				CSUIAttributeValueItem valueitem = null;
				if (index1 < m_AttributeItems.Count)
				{
					valueitem = m_AttributeItems[index1];
				}
				else
				{
					GameObject newObj = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
					newObj.SetActive(true);
					newObj.transform.parent = m_PropertyTransform;
					newObj.transform.localScale = Vector3.one;
					valueitem = newObj.GetComponent<CSUIAttributeValueItem>();
					if(valueitem == null)
					{
						GameObject.Destroy(newObj);
						// Skips the clone without advancing index1, so the next row takes the same
						// position.
						continue;
					}
					m_AttributeItems.Add(valueitem);
				}
				// Rows stack 50 units apart; the third listed row (index1 2) sits 100 units down.
				valueitem.transform.localPosition = Vector3.down * m_DeltaPropertyEach * index1;
				switch (i)
				{
					case 0:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Jab);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_Jab"),inventoryInfo.m_levelAddition[lv][i]);
						break;
					case 1:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Hook);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_Hook"),inventoryInfo.m_levelAddition[lv][i]);
						break;
					case 2:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Upper);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_UpperCut"),inventoryInfo.m_levelAddition[lv][i]);
						break;
					case 3:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Spirit);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_Spirit"),inventoryInfo.m_levelAddition[lv][i]);
						break;
					case 4:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Vigor);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_Vigor"),inventoryInfo.m_levelAddition[lv][i]);
						break;
					case 5:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Defense_Jab);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Jab_Grow_Defense"),inventoryInfo.m_levelAddition[lv][i]);
						break;
					case 6:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Defense_Hook);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Hook_Grow_Defense"),inventoryInfo.m_levelAddition[lv][i]);
						break;
					case 7:
						valueitem.ShowIcon(CSDatabase.PropertyCode.Defense_Upper);
						valueitem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("UpperCut_Grow_Defense"),inventoryInfo.m_levelAddition[lv][i]);
						break;
				}
				
				grows[i] = inventoryInfo.m_levelAddition[lv][i];
				valueitem.m_PropertyValue.color = UnityEngine.Color.white;
				++index1;
			}
			else
			{
				grows[i] = inventoryInfo.m_levelAddition[lv][i];
			}
		}
		
		// With no growth rows, the split line is hidden and the shared offset rises from 10 to 35
		// units up, pulling the later blocks higher.
		if (index1 <= 0)
		{
			m_SplitLine.SetActive(false);
			_noattributemultidelta = Vector3.up * 35f;
		}
		else
		{
			m_SplitLine.SetActive(true);
			m_SplitLine.transform.localPosition = _noattributemultidelta + Vector3.down * m_DeltaPropertyEach * index1;
		}

		// The formula header sits half a row below the last growth row.
		m_Formula.localPosition = _noattributemultidelta + Vector3.down * m_DeltaPropertyEach * (index1 + 0.5f);

		// pv holds the base properties plus m_prop, wPV sums the items in the non-empty Slot ids,
		// and _accv is the total that CSDataCenter reports. Each formula row reads total = base x
		// growth + slotted + buff.
		CSPropertyValue pv = new CSPropertyValue();
		pv.Add(inventoryInfo.m_EquipBaseProperty);
		CSPropertyValue tPV = new CSPropertyValue();
		tPV.AddAttribute(inventoryInfo.m_prop);
		CSPropertyValue wPV = new CSPropertyValue();
		foreach (string id in inventoryInfo.Slot)
		{
			if (!string.IsNullOrEmpty(id))
				CSDataCenter.AddPropertyValue(wPV, id);
		}
		pv.Add(tPV);
		
		CSPropertyValue _accv = CSDataCenter.GetEquipmentPropertyValue(inventoryInfo.m_id, 0);

		// Each call skips a stat whose total is zero. index1 continues from the growth-row count,
		// so these rows stack under the growth rows.
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Jab, _noattributemultidelta, "JabAttackPower", grows[0], (int)_accv.Jab, (int)pv.Jab, (int)wPV.Jab, (int)inventoryInfo.m_BuffProperty.Jab);
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Hook, _noattributemultidelta, "HookAttackPower", grows[1], (int)_accv.Hook, (int)pv.Hook, (int)wPV.Hook, (int)inventoryInfo.m_BuffProperty.Hook);
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Upper, _noattributemultidelta, "UpperCutAttackPower", grows[2], (int)_accv.Upper, (int)pv.Upper, (int)wPV.Upper, (int)inventoryInfo.m_BuffProperty.Upper);
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Spirit, _noattributemultidelta, "SpiritPower", grows[3], (int)_accv.Spirit, (int)pv.Spirit, (int)wPV.Spirit, (int)inventoryInfo.m_BuffProperty.Spirit);
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Vigor, _noattributemultidelta, "VigorPower", grows[4], (int)_accv.Vigor, (int)pv.Vigor, (int)wPV.Vigor, (int)inventoryInfo.m_BuffProperty.Vigor);
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Defense_Jab, _noattributemultidelta, "DefendJabPower", grows[5], (int)_accv.Defense_Jab, (int)pv.Defense_Jab, (int)wPV.Defense_Jab, (int)inventoryInfo.m_BuffProperty.Defense_Jab);
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Defense_Hook, _noattributemultidelta, "DefendHookPower", grows[6], (int)_accv.Defense_Hook, (int)pv.Defense_Hook, (int)wPV.Defense_Hook, (int)inventoryInfo.m_BuffProperty.Defense_Hook);
		index1 = NewEquipDetailAttributeContent(index1, CSDatabase.PropertyCode.Defense_Upper, _noattributemultidelta, "DefendUpperCutPower", grows[7], (int)_accv.Defense_Upper, (int)pv.Defense_Upper, (int)wPV.Defense_Upper, (int)inventoryInfo.m_BuffProperty.Defense_Upper);

		for (int i = index1; i < m_ContentItems.Count; ++i)
		{
			m_ContentItems[i].gameObject.SetActive(false);
		}

		// Extra stats are shown as value times multiplier inside the localized text; for example,
		// CritLV 10 × 0.5 puts 5 in place of "##".
		int index2 = 0;
		//CritLV
		index2 = NewEquipDetailAttributeContent2(index2, index1, _noattributemultidelta, (int)_accv.CritLV, (int)inventoryInfo.m_BuffProperty.CritLV, "CriticalLevel", "AddPercentage", 0.5f);
		//Critdamage
		index2 = NewEquipDetailAttributeContent2(index2, index1, _noattributemultidelta, (int)_accv.CritDamage, (int)inventoryInfo.m_BuffProperty.CritDamage, "CriticalDamageLevel", "AddDamagePercentage", 0.25f);
		//recover
		index2 = NewEquipDetailAttributeContent2(index2, index1, _noattributemultidelta, (int)_accv.BloodReply, (int)inventoryInfo.m_BuffProperty.BloodReply, "RecoverLevel", "RecoverPerSecond", 0.02f);

		// Height taken by the rows above the suit block. For example, index1 5 and index2 1 give
		// 50 × 6 + 60 = 360.
		float propertyDelta = m_DeltaPropertyEach * (index1 + 1) + m_DeltaProperty2Each * 2 * index2;
		//Set SuitInfo
		int index3 = 0;
		CSDatabase.SuitInfo suitInfo = CSDatabase.instance.GetSuitInfoById(m_inventoryInfo.m_suitId);
		if (suitInfo != null)
		{
			m_suitInfos.localPosition = _noattributemultidelta + new Vector3(m_suitInfoStartPosition.x, m_suitInfoStartPosition.y - itemDelta - propertyDelta);
			m_suitInfos.gameObject.SetActive(true);
			if (suitInfo.m_skillInfo != null)
			{
				m_suitDescription.text = suitInfo.m_skillInfo.m_description;
			}
			else
			{
				m_suitDescription.text = string.Empty;
			}

			// The wear button moves down by however much the suit description is taller than 30
			// units.
			float suitDescriptionDelta = m_suitDescription.printedSize.y - m_suitButtonBaseDelta;
			m_WearSuitButton.transform.localPosition = new Vector3(m_suitButtonStartPosition.x, m_suitButtonStartPosition.y - suitDescriptionDelta);

			// Parts fill the icon slots compactly through index3, so a part not found leaves no
			// gap. Owned parts get a white icon and a quality frame; unowned parts get a black
			// icon and the gray frame.
			for (int i = 0; i < m_partIcons.Length; ++i)
			{
				CSDatabase.InventoryInfo partInfo = CSDatabase.instance.GetInventoryInfoById(suitInfo.m_equip[i]);
				if (partInfo != null)
				{
					m_Suits[index3].InventoryId = partInfo.m_id;
					m_Suits[index3].m_Frame.gameObject.SetActive(true);
					m_partIconParent[index3].SetActive(true);
					CSCommonFunctionScript.SetSpriteIconAuto(m_partIcons[index3], partInfo.m_icon);
					if (partInfo.m_currentOwn)
					{
						m_partIcons[index3].color = Color.white;
						m_Suits[index3].m_Frame.spriteName = CSDatabase.instance.GetFrameName(partInfo.Quality,partInfo);
					}
					else
					{
						m_partIcons[index3].color = Color.black;
						m_Suits[index3].m_Frame.spriteName = "item_frame_Gray";
					}
					++index3;
				}
			}
		}
		else
		{
			m_suitInfos.localPosition = Vector3.zero;
			m_suitInfos.gameObject.SetActive(false);
			m_WearSuitButton.transform.localPosition = Vector3.zero;
			m_suitDescription.text = string.Empty;
		}
		//Delete
		for (; index3 < m_partIcons.Length; ++index3)
		{
			m_partIconParent[index3].SetActive(false);
			m_Suits[index3].m_Frame.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills one formula row and returns the next row index, or the same index if the total is
	/// zero. For example, value 120, base 50, growth 2 and slotted 20 show "120 = 50 x 2 + 20",
	/// with the green buff term added when CSPlusBuffPanel.CanShow is true.
	/// </summary>
	int NewEquipDetailAttributeContent(int _index, CSDatabase.PropertyCode PropertyCode, Vector3 _noattributemultidelta, string text, float _grows, int value, int baseValue, int nowaccValue, int buffValue)
	{
		if (value == 0)
			return _index;

		CSUIEquipDetailAttributeContent _content;
		if (_index < m_ContentItems.Count)
		{
			_content = m_ContentItems[_index];
		}
		else
		{
			GameObject newObj = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
			newObj.SetActive(true);
			newObj.transform.parent = m_PropertyTransform;
			newObj.transform.localScale = Vector3.one;
			// Position is set only when the row is created; a reused row keeps its earlier
			// position.
			newObj.transform.localPosition = _noattributemultidelta + Vector3.down * m_DeltaPropertyEach * (_index + 1.5f);
			_content = newObj.GetComponent<CSUIEquipDetailAttributeContent>();
			m_ContentItems.Add(_content);
		}

		_content.ShowIcon(PropertyCode);

		
		_content.m_PropertyName.text = Localization.Get(text);
		string valueText = "[FFFFFF]" + value.ToString();
		valueText = valueText + " = " + baseValue.ToString() + " x [FFC800]" + _grows.ToString()+"[-]" ;
		valueText = valueText + " + " + nowaccValue.ToString();
		if (CSPlusBuffPanel.CanShow)
			valueText = valueText + " + [00FF00]" + buffValue.ToString() + "[-]";
		_content.m_PropertyValue.color = UnityEngine.Color.white;
		_content.m_PropertyValue.text = valueText;
		++_index;

		return _index;
	}

	/// <summary>
	/// Fills one extra-stat row below the formula rows and returns the next index2. A zero value
	/// adds no row.
	/// </summary>
	int NewEquipDetailAttributeContent2(int _index2, int _index, Vector3 _noattributemultidelta, int value, int buffValue, string text1, string text2, float multi)
	{
		if (value == 0)
			return _index2;

		CSUIEquipDetailAttributeContent2 _content;
		if (_index2 < m_ContentItem2s.Count)
		{
			_content = m_ContentItem2s[_index2];
		}
		else
		{
			GameObject newObj = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
			newObj.SetActive(true);
			newObj.transform.parent = m_PropertyTransform;
			newObj.transform.localScale = Vector3.one;
			// Placed below the formula rows, then 60 units per earlier extra row.
			newObj.transform.localPosition = _noattributemultidelta + Vector3.down * m_DeltaPropertyEach * (_index + 1.5f) + Vector3.down * m_DeltaProperty2Each * 2 * _index2;
			_content = newObj.GetComponent<CSUIEquipDetailAttributeContent2>();
			m_ContentItem2s.Add(_content);
		}

		_content.m_PropertyName.text = Localization.Get(text1);

		string valueText = Localization.Get(text2);
		valueText = valueText.Replace("##", (value * multi).ToString());
		
		_content.m_PropertyValue.text = valueText;
		++_index2;

		return _index2;
	}

	/// <summary>
	/// Activates the panel, rebuilds it, then over 0.5 s fades alpha from 0 to 1 and slides the
	/// contents from x 270 to -690.
	/// </summary>
	void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
	{
		gameObject.SetActive(true);

		RefreshInfo(inventoryInfo);

		//Panel Fade in
		m_panel.alpha = 0;
		// Killing existing tweens first stops a running DropPanel tween, whose completion would
		// otherwise destroy the panel that was just shown.
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms()
		           .Prop("alpha", 1f)
		           .Ease(EaseType.Linear)
		           .AutoKill(true));

		//Contents Move In
		m_contents.localPosition = new Vector3(270,0,0);
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms()
		           .Prop("localPosition", new Vector3(-690,0,0))
		           .Ease(EaseType.EaseInOutBack)
		           .OnComplete(() =>{m_scrollview.MoveRelative(Vector3.up);})
		           .AutoKill(true));
	}

	/// <summary>
	/// The reverse of BringPanel: a fade to 0 and a slide back to x 270. Destroying the object on
	/// completion is what finally clears instance.
	/// </summary>
	void DropPanel()
	{
		//Panel Fade out
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms()
		           .Prop("alpha", 0)
		           .Ease(EaseType.Linear)
		           .AutoKill(true));

		//Contents Move Out
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms()
		           .Prop("localPosition", new Vector3(270,0,0))
		           .Ease(EaseType.EaseInOutBack)
		           .OnComplete(() => {Destroy(gameObject);})
		           .AutoKill(true));
	}

	/// <summary>
	/// Does nothing when no panel exists.
	/// </summary>
	static public void Hide()
	{
		if (instance != null)
		{
			instance.DropPanel();
		}
	}

	/// <summary>
	/// When no instance exists, loads the "InterfaceEquipDetail" UI and, in the callback, sets
	/// instance and shows the item; otherwise it refreshes the existing panel.
	/// </summary>
	static public void Show(CSDatabase.InventoryInfo info)
	{
		if (instance == null)
		{
			CSUIsManager.s_LoadChildUI("InterfaceEquipDetail",delegate(GameObject go) {
				go.transform.localScale = Vector3.one;
				CSUIEquipDetailPanel.instance = go.GetComponent<CSUIEquipDetailPanel>();
				instance.BringPanel(info);
			});
		}
		else
		{
			instance.BringPanel(info);
		}
	}


	/// <summary>
	/// Queues every owned suit part that the role's level allows. A missing or unowned part sets
	/// SUCCESS_WEAR_OWNED, and the level check below can override that result. For example, 4 owned
	/// parts with 1 above the role's level give SOME_CANNOT_WEAR and 3 queued ids.
	/// </summary>
	public void EquipAllOwnSuit()
	{
		CSDatabase.SuitInfo suitInfo = CSDatabase.instance.GetSuitInfoById(m_inventoryInfo.m_suitId);

		if (suitInfo == null)
		{
			return;
		}

		m_WaitWearEquips.Clear();
		m_WearSuitInfo = WearSuitInfo.SUCCESS;

		int nSuit = 0;
		int nCanNotWear = 0;
		for (int i = 0; i < suitInfo.m_equip.Length; ++i)
		{
			CSDatabase.InventoryInfo partInfo = CSDatabase.instance.GetInventoryInfoById(suitInfo.m_equip[i]);

			if (partInfo == null || !partInfo.m_currentOwn)
			{
				m_WearSuitInfo = WearSuitInfo.SUCCESS_WEAR_OWNED;
				continue;
			}
			++nSuit;
			if (CSDataCenter.m_PKRoleInfo.LV < partInfo.m_equippedLevel)
			{
				++nCanNotWear;
			}
			else
			{
				m_WaitWearEquips.Add(partInfo.m_id);
			}
		}

		// If no part of the suit is owned, only a message is shown and no request is sent.
		if (nSuit <= 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("DonotHaveAnySuit"), 3f);
			return;
		}

		if (nCanNotWear > 0)
		{
			if (nCanNotWear >= nSuit)
				m_WearSuitInfo = WearSuitInfo.ALL_CANNOT_WEAR;
			else
				m_WearSuitInfo = WearSuitInfo.SOME_CANNOT_WEAR;
		}
		// The wait indicator is hidden when the queue empties or a request fails.
		CSMessageWaitServer.s_instance.SetVisible(true);
		m_NowWearingSuit = string.Empty;
		// Detaches the inventory's handler so it does not react to each step of the chain. It is
		// re-attached when the queue empties or on an error response.
		SetupEquipS2C.onRespond -= CSUIInventory.instance.OnSetupEquipRespond;
		WearWaitSuit();
	}

	/// <summary>
	/// Sends the request for the next queued item, or finishes the chain when none remain.
	/// Finishing refreshes the inventory and role views and shows the message for m_WearSuitInfo,
	/// using the suit of the last item requested.
	/// </summary>
	void WearWaitSuit()
	{
		if (m_WaitWearEquips.Count <= 0)
		{
			SetupEquipS2C.onRespond += CSUIInventory.instance.OnSetupEquipRespond;
			CSUIInventory.instance.RefreshEquipInfo();
			CSUIRoleAttribute.instance.RefreshInfo();
			CSUIRoleEquiped.instance.RefreshInfo();
			CSMessageWaitServer.s_instance.SetVisible(false);
			CSDatabase.InventoryInfo currentInfo = CSDatabase.instance.GetInventoryInfoById(m_NowWearingSuit);

			if (currentInfo == null)
			{
				return;
			}

			CSDatabase.SuitInfo suitInfo = CSDatabase.instance.GetSuitInfoById(currentInfo.m_suitId);

			if (suitInfo != null)
			{
				switch (m_WearSuitInfo)
				{
				case WearSuitInfo.SUCCESS:
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AlreadyWear") + suitInfo.m_name, 3f);
					break;
				case WearSuitInfo.SOME_CANNOT_WEAR:
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RoleLevelTooLowCanNotWearSomeSuits"), 3f);
					break;
				case WearSuitInfo.ALL_CANNOT_WEAR:
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RoleLevelTooLowCanNotWearSuits"), 3f);
					break;
				case WearSuitInfo.SUCCESS_WEAR_OWNED:
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("WearOwnSuit"), 3f);
					break;
				}
			}
			return;
		}

		// Dequeues the next id. An item already in its EquipIn slot is skipped by recursing
		// straight to the next one. Slots are: Hair 0, Bikini 1, Gloves 2, Waist 3, Shoes 4,
		// Accessory 5; any other type keeps slot 0.
		m_NowWearingSuit = m_WaitWearEquips[0];
		m_WaitWearEquips.RemoveAt(0);
		CSDatabase.InventoryType type =	CSDatabase.instance.GetInventoryTypeById(m_NowWearingSuit);
		int slot = 0;
		switch (type)
		{
		case CSDatabase.InventoryType.Hair:
			if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[0]))
			{
				WearWaitSuit();
				return;
			}
			else
			{
				slot = 0;
			}
			break;
		case CSDatabase.InventoryType.Bikini:
			if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[1]))
			{
				WearWaitSuit();
				return;
			}
			else
			{
				slot = 1;
			}
			break;
		case CSDatabase.InventoryType.Gloves:
			if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[2]))
			{
				WearWaitSuit();
				return;
			}
			else
			{
				slot = 2;
			}
			break;
		case CSDatabase.InventoryType.Shoes:
			if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[4]))
			{
				WearWaitSuit();
				return;
			}
			else
			{
				slot = 4;
			}
			break;
		case CSDatabase.InventoryType.Waist:
			if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[3]))
			{
				WearWaitSuit();
				return;
			}
			else
			{
				slot = 3;
			}
			break;
		case CSDatabase.InventoryType.Accessory:
			if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[5]))
			{
				WearWaitSuit();
				return;
			}
			else
			{
				slot = 5;
			}
			break;
		}

		// Without a network connection, a table holding res 0 is passed to Send; with a connection
		// it passes null.
		Hashtable pseudo = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			pseudo = new Hashtable();
			pseudo.Add("res", 0);
		}
		SetupEquipC2S.Send(m_NowWearingSuit, slot,CSDataCenter.m_PKRoleInfo.RoleID,pseudo); 
	}

	/// <summary>
	/// Handles one equip response. On an error, it hides the wait indicator, shows a message chosen
	/// by the code, re-attaches the inventory handler, refreshes views and ends the chain; the
	/// leftover queue is cleared by the next EquipAllOwnSuit.
	/// </summary>
	void OnSetupEquipRespond(int error)
	{
		if (error != 0)
		{
			CSMessageWaitServer.s_instance.SetVisible(false);
			switch (error)
			{
			case 1002:
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1002"), 3);
				break;
			case 1003:
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1003"), 3);
				break;
			case 1004:
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
				break;
			case 1005:
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1005"), 3);
				break;
			case 1015:
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1015"), 3);
				break;
			default:
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
				break;
			}
			SetupEquipS2C.onRespond += CSUIInventory.instance.OnSetupEquipRespond;
			CSUIInventory.instance.RefreshEquipInfo();
			CSUIRoleAttribute.instance.RefreshInfo();
			return;
		}

		CSDatabase.InventoryInfo info = CSDatabase.instance.GetInventoryInfoById(m_NowWearingSuit);
		if (info == null)
		{
			CSMessageWaitServer.s_instance.SetVisible(false);
			return;
		}
		
		// Stores the id in the type's EquipIn slot. Only the last item of the chain goes through
		// SetEquipIn; earlier ones write the array directly.
		switch (info.m_type)
		{
		case CSDatabase.InventoryType.Bikini:
			if (m_WaitWearEquips.Count <= 0)
			{
				CSDataCenter.m_PKRoleInfo.SetEquipIn(1, info.m_id);
			}
			else
			{
				CSDataCenter.m_PKRoleInfo.EquipIn[1] = info.m_id;
			}
			break;
		case CSDatabase.InventoryType.Gloves:
			if (m_WaitWearEquips.Count <= 0)
			{
				CSDataCenter.m_PKRoleInfo.SetEquipIn(2, info.m_id);
			}
			else
			{
				CSDataCenter.m_PKRoleInfo.EquipIn[2] = info.m_id;
			}
			break;
		case CSDatabase.InventoryType.Hair:
			if (m_WaitWearEquips.Count <= 0)
			{
				CSDataCenter.m_PKRoleInfo.SetEquipIn(0, info.m_id);
			}
			else
			{
				CSDataCenter.m_PKRoleInfo.EquipIn[0] = info.m_id;
			}
			break;
		case CSDatabase.InventoryType.Shoes:
			if (m_WaitWearEquips.Count <= 0)
			{
				CSDataCenter.m_PKRoleInfo.SetEquipIn(4, info.m_id);
			}
			else
			{
				CSDataCenter.m_PKRoleInfo.EquipIn[4] = info.m_id;
			}
			break;
		case CSDatabase.InventoryType.Waist:
			if (m_WaitWearEquips.Count <= 0)
			{
				CSDataCenter.m_PKRoleInfo.SetEquipIn(3, info.m_id);
			}
			else
			{
				CSDataCenter.m_PKRoleInfo.EquipIn[3] = info.m_id;
			}
			break;
		case CSDatabase.InventoryType.Accessory:
			if (m_WaitWearEquips.Count <= 0)
			{
				CSDataCenter.m_PKRoleInfo.SetEquipIn(5, info.m_id);
			}
			else
			{
				CSDataCenter.m_PKRoleInfo.EquipIn[5] = info.m_id;
			}
			break;
		}
		// Rebuilds the player body from the updated equipment, and its callback moves the chain to
		// the next queued item.
		CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo,delegate() {
			WearWaitSuit();
		});
	}
}
