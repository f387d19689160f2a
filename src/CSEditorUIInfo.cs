/*
 * Fills and updates the editor's selection popups and mode controls. init first caches the
 * manager, data, character and camera singletons. It then clears every popup list, refills each
 * one from the editor data (action lists, or the keys of the equipment and body dictionaries) and
 * sorts it. Last, it sets each popup's shown value from the current NPC info through
 * SetPopupListValue. The other public methods use the references that init caches, so init has to
 * run before them. OnChangeMode and ClickActionType pass changes on to the camera and the
 * character.
 */
using UnityEngine;

public class CSEditorUIInfo : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so if several instances awaken, the last one wins.
	/// </summary>
	public static CSEditorUIInfo s_instance;

	private CSEditorManager m_CSEditorManager;

	private CSEditorData m_CSEditorData;

	private CSEditorCharacter m_CSEditorCharacter;

	private CSEditorCamera m_CSEditorCamera;

	/// <summary>
	/// Indexed by mode number. OnChangeMode activates only the entry whose index equals the mode
	/// and deactivates all the others.
	/// </summary>
	public GameObject[] m_ModeObject;

	public UILabel m_ActionType;

	public CSEditorPopupList m_PopupListActionFace;

	public CSEditorPopupList m_PopupListEmoticons;

	public CSEditorPopupList m_PopupListActionBody;

	public CSEditorPopupList m_PopupListHair;

	public CSEditorPopupList m_PopupListBikini;

	public CSEditorPopupList m_PopupListGlove;

	public CSEditorPopupList m_PopupListWaist;

	public CSEditorPopupList m_PopupListShoes;

	public CSEditorPopupList m_PopupListDecoration;

	public CSEditorPopupList m_PopupListHeadgear;

	public CSEditorPopupList m_PopupListFace;

	public CSEditorPopupList m_PopupListBreast;

	public CSEditorPopupList m_PopupListSkin;

	public CSEditorContainer m_Container;

	public GameObject m_ContainerRange;

	private void Awake()
	{
		s_instance = this;
	}

	public void init()
	{
		// These singletons must already be assigned when init runs. The cached fields are what the
		// later methods read.
		m_CSEditorManager = CSEditorManager.s_instance;
		m_CSEditorData = CSEditorData.s_instance;
		m_CSEditorCharacter = CSEditorCharacter.s_instance;
		m_CSEditorCamera = CSEditorCamera.s_instance;
		// Each list is cleared before refilling, so calling init again replaces the entries
		// instead of appending duplicates.
		m_PopupListActionFace.m_items.Clear();
		m_PopupListEmoticons.m_items.Clear();
		m_PopupListActionBody.m_items.Clear();
		m_PopupListHair.m_items.Clear();
		m_PopupListBikini.m_items.Clear();
		m_PopupListGlove.m_items.Clear();
		m_PopupListWaist.m_items.Clear();
		m_PopupListShoes.m_items.Clear();
		m_PopupListDecoration.m_items.Clear();
		m_PopupListHeadgear.m_items.Clear();
		m_PopupListFace.m_items.Clear();
		m_PopupListBreast.m_items.Clear();
		m_PopupListSkin.m_items.Clear();
		// The manager's editor version chooses the face action source. Only the non-Old branch
		// fills the emoticon list, so under Old that list stays empty after the clear above.
		if (CSEditorManager.s_instance.m_Editor_Version == Editor_Ver.Old)
		{
			foreach (CSEditorData_Action item in m_CSEditorData.ListActionFace)
			{
				m_PopupListActionFace.m_items.Add(item.m_Id);
			}
			m_PopupListActionFace.SortItemList();
		}
		else
		{
			foreach (CSEditorData_Action item2 in m_CSEditorData.ListActionFace_New)
			{
				m_PopupListActionFace.m_items.Add(item2.m_Id);
			}
			m_PopupListActionFace.SortItemList();
			foreach (CSEditorData_Action item3 in m_CSEditorData.ListEmoticons)
			{
				if (m_PopupListEmoticons == null)
				{
					return;
				}
				m_PopupListEmoticons.m_items.Add(item3.m_Id);
			}
			m_PopupListEmoticons.SortItemList();
		}
		// The body action list depends on the character's action type, not on the editor version.
		// ClickActionType repeats this same choice after toggling the type.
		if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old)
		{
			foreach (CSEditorData_Action item4 in m_CSEditorData.ListActionBody)
			{
				m_PopupListActionBody.m_items.Add(item4.m_Id);
			}
			m_PopupListActionBody.SortItemList();
		}
		else
		{
			foreach (CSEditorData_Action item5 in m_CSEditorData.ListActionBody_New)
			{
				m_PopupListActionBody.m_items.Add(item5.m_Id);
			}
			m_PopupListActionBody.SortItemList();
		}
		// These popups list dictionary keys, whose enumeration order is not a useful display
		// order, so SortItemList runs after each fill.
		foreach (string key in m_CSEditorData.m_equipHair.Keys)
		{
			m_PopupListHair.m_items.Add(key);
		}
		m_PopupListHair.SortItemList();
		foreach (string key2 in m_CSEditorData.m_equipBiki.Keys)
		{
			m_PopupListBikini.m_items.Add(key2);
		}
		m_PopupListBikini.SortItemList();
		foreach (string key3 in m_CSEditorData.m_equipGlov.Keys)
		{
			m_PopupListGlove.m_items.Add(key3);
		}
		m_PopupListGlove.SortItemList();
		foreach (string key4 in m_CSEditorData.m_equipWais.Keys)
		{
			m_PopupListWaist.m_items.Add(key4);
		}
		m_PopupListWaist.SortItemList();
		foreach (string key5 in m_CSEditorData.m_equipShoe.Keys)
		{
			m_PopupListShoes.m_items.Add(key5);
		}
		m_PopupListShoes.SortItemList();
		foreach (string key6 in m_CSEditorData.m_equipDeco.Keys)
		{
			m_PopupListDecoration.m_items.Add(key6);
		}
		m_PopupListDecoration.SortItemList();
		foreach (string key7 in m_CSEditorData.m_bodyFace.Keys)
		{
			m_PopupListFace.m_items.Add(key7);
		}
		m_PopupListFace.SortItemList();
		foreach (string key8 in m_CSEditorData.m_bodyColor.Keys)
		{
			m_PopupListSkin.m_items.Add(key8);
		}
		m_PopupListSkin.SortItemList();
		foreach (string key9 in m_CSEditorData.m_bodySize.Keys)
		{
			m_PopupListBreast.m_items.Add(key9);
		}
		m_PopupListBreast.SortItemList();
		foreach (string key10 in m_CSEditorData.m_equipHead.Keys)
		{
			m_PopupListHeadgear.m_items.Add(key10);
		}
		m_PopupListHeadgear.SortItemList();
		// Face and body actions get an empty id, so their popups show only the label. The other
		// parts show the ids stored on the NPC info.
		SetPopupListValue(EDITOR_PART.ACTION_FACE, string.Empty);
		SetPopupListValue(EDITOR_PART.EMOTICONS, m_CSEditorData.m_NpcInfo.m_EmoticonsClip);
		SetPopupListValue(EDITOR_PART.ACTION_BODY, string.Empty);
		SetPopupListValue(EDITOR_PART.HAIR, m_CSEditorData.m_NpcInfo.m_EquipHair);
		SetPopupListValue(EDITOR_PART.BIKINI, m_CSEditorData.m_NpcInfo.m_EquipBikini);
		SetPopupListValue(EDITOR_PART.GLOVE, m_CSEditorData.m_NpcInfo.m_EquipGlove);
		SetPopupListValue(EDITOR_PART.SHOES, m_CSEditorData.m_NpcInfo.m_EquipShose);
		SetPopupListValue(EDITOR_PART.WAIST, m_CSEditorData.m_NpcInfo.m_EquipWaist);
		SetPopupListValue(EDITOR_PART.DECORATION, m_CSEditorData.m_NpcInfo.m_EquipDecoraction);
		SetPopupListValue(EDITOR_PART.HEADGEAR, m_CSEditorData.m_NpcInfo.m_EquipHeadgear);
		SetPopupListValue(EDITOR_PART.FACE, m_CSEditorData.m_NpcInfo.m_BodyFace);
		SetPopupListValue(EDITOR_PART.SKIN, m_CSEditorData.m_NpcInfo.m_BodySkin);
		SetPopupListValue(EDITOR_PART.BREAST, m_CSEditorData.m_NpcInfo.m_BodyBreast);
		// Shows the enum name of the current action type, matching what ClickActionType writes.
		m_ActionType.text = m_CSEditorCharacter.m_ActionType.ToString();
	}

	public void OnChangeMode(int Mode)
	{
		// The same integer is both cast to the mode enum and used as an index into m_ModeObject,
		// so the two orders must match.
		m_CSEditorManager.m_Editor_Mode = (Editor_Mode)Mode;
		for (int i = 0; i < m_ModeObject.Length; i++)
		{
			m_ModeObject[i].SetActive(i == Mode);
		}
		m_CSEditorCamera.OnChangeMode(Mode);
		// Saved under the key "Mode" so it is kept between sessions.
		PlayerPrefs.SetInt("Mode", Mode);
	}

	public void OnChangeActionFace()
	{
	}

	public void OnChangeActionBody()
	{
	}

	/// <summary>
	/// Builds a BBCode-coloured display string: a black label, then the white id, then the blue
	/// name where one is known. Equipment parts go through GetValueOfData_Equip. Face, skin and
	/// breast use their own lookups, and the action parts show the raw id.
	/// </summary>
	public void SetPopupListValue(EDITOR_PART type, string id)
	{
		// The equipment lookup runs for every part type, but its result is only read by the
		// equipment cases below.
		CSEditorData_Equip cSEditorData_Equip = m_CSEditorData.OnGetEquip(type, id);
		switch (type)
		{
		case EDITOR_PART.BIKINI:
			m_PopupListBikini.m_value = GetValueOfData_Equip(cSEditorData_Equip, "衣服");
			m_PopupListBikini.State = 0;
			break;
		case EDITOR_PART.DECORATION:
			m_PopupListDecoration.m_value = GetValueOfData_Equip(cSEditorData_Equip, "裝飾");
			m_PopupListDecoration.State = 0;
			break;
		case EDITOR_PART.GLOVE:
			m_PopupListGlove.m_value = GetValueOfData_Equip(cSEditorData_Equip, "手套");
			m_PopupListGlove.State = 0;
			break;
		case EDITOR_PART.HAIR:
			m_PopupListHair.m_value = GetValueOfData_Equip(cSEditorData_Equip, "頭髮");
			m_PopupListHair.State = 0;
			break;
		case EDITOR_PART.WAIST:
			m_PopupListWaist.m_value = GetValueOfData_Equip(cSEditorData_Equip, "腰帶");
			m_PopupListWaist.State = 0;
			break;
		case EDITOR_PART.SHOES:
			m_PopupListShoes.m_value = GetValueOfData_Equip(cSEditorData_Equip, "鞋子");
			m_PopupListShoes.State = 0;
			break;
		case EDITOR_PART.HEADGEAR:
			m_PopupListHeadgear.m_value = GetValueOfData_Equip(cSEditorData_Equip, "頭套");
			break;
		case EDITOR_PART.FACE:
		{
			// Face, skin and breast take the record's m_Name directly, with no m_Language lookup
			// and no tab separator, unlike equipment.
			CSEditorData_Face cSEditorData_Face = m_CSEditorData.OnGetFace(id);
			m_PopupListFace.m_value = CSColor.GetBBCode(0, 0, 0) + "臉型" + CSColor.GetBBCode(Color.white) + cSEditorData_Face.m_Id + CSColor.GetBBCode(0, 0, 255) + cSEditorData_Face.m_Name;
			break;
		}
		case EDITOR_PART.SKIN:
		{
			CSEditorData_Color cSEditorData_Color = m_CSEditorData.OnGetColor(id);
			m_PopupListSkin.m_value = CSColor.GetBBCode(0, 0, 0) + "皮膚" + CSColor.GetBBCode(Color.white) + cSEditorData_Color.m_Id + CSColor.GetBBCode(0, 0, 255) + cSEditorData_Color.m_Name;
			break;
		}
		case EDITOR_PART.BREAST:
		{
			CSEditorData_Size cSEditorData_Size = m_CSEditorData.OnGetSize(id);
			m_PopupListBreast.m_value = CSColor.GetBBCode(0, 0, 0) + "胸圍" + CSColor.GetBBCode(Color.white) + cSEditorData_Size.m_Id + CSColor.GetBBCode(0, 0, 255) + cSEditorData_Size.m_Name;
			break;
		}
		case EDITOR_PART.ACTION_FACE:
			// Action ids are shown as given, with no data lookup, so an empty id leaves only the
			// label.
			m_PopupListActionFace.m_value = CSColor.GetBBCode(0, 0, 0) + "臉部動作" + CSColor.GetBBCode(Color.white) + id;
			break;
		case EDITOR_PART.EMOTICONS:
			// Guarded because the emoticon popup field may be unassigned.
			if (m_PopupListEmoticons != null)
			{
				m_PopupListEmoticons.m_value = CSColor.GetBBCode(0, 0, 0) + "表情符號" + CSColor.GetBBCode(Color.white) + id;
			}
			break;
		case EDITOR_PART.ACTION_BODY:
			m_PopupListActionBody.m_value = CSColor.GetBBCode(0, 0, 0) + "姿體動作" + CSColor.GetBBCode(Color.white) + id;
			break;
		}
	}

	/// <summary>
	/// Starts with the black label. With a null equip the result is just that label. Otherwise the
	/// white id is appended. The name is appended after a tab in blue, but only as its m_Language
	/// translation, and only when m_Name is a key there. If the name is missing from m_Language,
	/// the name part is left out.
	/// </summary>
	private string GetValueOfData_Equip(CSEditorData_Equip equip, string value)
	{
		string str = CSColor.GetBBCode(0, 0, 0) + value;
		if (equip != null)
		{
			str = str + CSColor.GetBBCode(Color.white) + equip.m_Id;
			if (m_CSEditorData.m_Language.ContainsKey(equip.m_Name))
			{
				str = str + "\t" + CSColor.GetBBCode(0, 0, 255) + m_CSEditorData.m_Language[equip.m_Name];
			}
		}
		return str;
	}

	public void ClickActionType()
	{
		// Steps the action type forward and wraps any value of 2 or more back to 0, so it
		// alternates: 0 becomes 1, and 1 becomes 2 and wraps to 0.
		int num = (int)(m_CSEditorCharacter.m_ActionType + 1);
		if (num >= 2)
		{
			num = 0;
		}
		// The field is written before OnChangeAction_Type is called and before the label and list
		// below are refreshed, so all of them see the new type.
		m_CSEditorCharacter.m_ActionType = (Editor_ActionType)num;
		m_CSEditorCharacter.OnChangeAction_Type(num);
		m_ActionType.text = m_CSEditorCharacter.m_ActionType.ToString();
		// The body action items are rebuilt to match the new type. The face action and emoticon
		// lists are left unchanged.
		m_PopupListActionBody.m_items.Clear();
		if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old)
		{
			foreach (CSEditorData_Action item in m_CSEditorData.ListActionBody)
			{
				m_PopupListActionBody.m_items.Add(item.m_Id);
			}
		}
		else
		{
			foreach (CSEditorData_Action item2 in m_CSEditorData.ListActionBody_New)
			{
				m_PopupListActionBody.m_items.Add(item2.m_Id);
			}
		}
	}
}
