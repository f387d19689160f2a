/*
 * Shows a sliding panel that lists the accessory items and accessory fragments of one required
 * quality, so the player can insert one into a slot of the selected equipment. Show loads or
 * reuses the single instance, and BringPanel stores the slot and quality, then RefreshInfo
 * rebuilds and sorts the list. Picking an entry calls ChangeSelectedEntry, which fills the detail
 * view and previews the insert on CSUIEquipInfoPanel. The button either asks to insert, which
 * sends EquipInsertPartsC2S and waits for InsertResponse, or toggles the combine panel for a
 * fragment. DropPanel undoes the preview and destroys the panel after it slides out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CSUIEquipAccessoriesPanel : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_panel;
	[SerializeField]
	private Transform		m_contents;
	[SerializeField]
	private Transform		m_ContentParent;
	[SerializeField]
	private GameObject		m_DetailDataObjects;
	[SerializeField]
	private CSUIAccessoryListEntry	m_ContentItemPrefab;
	[SerializeField]
	private UILabel			m_ItemName;
	[SerializeField]
	private CSItemObject	m_ItemIcon;
	[SerializeField]
	private UILabel			m_ItemOwnCount;
	[SerializeField]
	private GameObject		m_EquipOrMakeButton;
	[SerializeField]
	private UILabel			m_EquipOrMakeButtonText;
	[SerializeField]
	private CSUIAttributeValueItem[]	m_UIAttributeValueItems;
	[SerializeField]
	private UIScrollView	m_ScrollView;
	[SerializeField]
	private UILabel	m_ItemDesText;
	[SerializeField]
	private GameObject	m_NoItemText;



	/// <summary>
	/// Entries in display order after RefreshInfo sorts them; an entry's index also sets its grid
	/// cell.
	/// </summary>
	private List<CSUIAccessoryListEntry> m_ConetentItems = new List<CSUIAccessoryListEntry>();
	/// <summary>
	/// Entries form a three-column grid from this start point. Index 4 lands in column 1, row 1, at
	/// (-121+121, 121-121) = (0,0); index 5 lands at (121,0).
	/// </summary>
	private Vector3 m_ContentStartPosition = new Vector3(-121,121);
	private float	m_ContentDeltaX = 121;
	private float	m_ContentDeltaY = -121;

	/// <summary>
	/// Set in Awake and in Show's load callback, and cleared in OnDestroy only if it still points
	/// to this object.
	/// </summary>
	public static CSUIEquipAccessoriesPanel		instance
	{
		get;
		private set;
	}


	void Awake()
	{
		instance = this;
		// Starts hidden; BringPanel turns it on again.
		gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		// The insert reply is handled only while the panel is active, since the handler is removed
		// in OnDisable.
		EquipInsertPartsS2C.onRespond += InsertResponse;
	}
	void OnDisable()
	{
		EquipInsertPartsS2C.onRespond -= InsertResponse;
	}
	void OnDestroy()
	{
		m_NowSelected			= null;
		m_NowSelecetedEquipment	= null;
		for(int i0=0; i0 < m_ConetentItems.Count ;i0++)
		{
			if (m_ConetentItems[i0] == null)
			{
				continue;
			}
			GameObject.Destroy(m_ConetentItems[i0].gameObject);
			m_ConetentItems[i0] = null;
		}
		m_ConetentItems.Clear();
		m_ConetentItems = null;


		// Clears the static reference only if it is this panel, so a newer instance keeps its own.
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Only components of exactly this quality are listed.
	/// </summary>
	int m_RequireQuality = 1;
	/// <summary>
	/// Holds an item id or a fragment id, depending on which kind of entry was picked last.
	/// </summary>
	string m_NowSelectedId = string.Empty;
	/// <summary>
	/// Index into both the equipment's Slot list and CSUIEquipInfoPanel.m_componentSlots.
	/// </summary>
	int m_SlotIndex;
	public void ChangeEquipSlotIndex(int index, int quality)
	{
		// Calls RefreshInfo on the slot at the old index before it is overwritten, because after
		// the assignment that slot can no longer be reached through m_SlotIndex.
		CSUIEquipInfoPanel.instance.m_componentSlots[m_SlotIndex].RefreshInfo();
		m_SlotIndex = index;
		m_RequireQuality = quality;
		// Rebuilds the list for the same equipment, now filtered by the new quality.
		RefreshInfo(m_NowSelecetedEquipment);
	}

	CSUIAccessoryListEntry m_NowSelected = null;
	CSDatabase.InventoryInfo m_NowSelecetedEquipment = null;
	public void ChangeSelectedEntry(CSUIAccessoryListEntry entrydata)
	{
		m_DetailDataObjects.SetActive(true);


		if (m_NowSelected != null)
		{
			m_NowSelected.Unselect();
		}
		m_NowSelected = entrydata;
		m_NowSelected.Select();

		CSDatabase.ItemInfo		itemInfo		= m_NowSelected.itemInfo;
		CSDatabase.FragmentInfo	fragmentInfo	= m_NowSelected.fragmentInfo;
		// A null itemInfo marks a fragment entry; the details then show the equipment it combines
		// into, but the stored id stays the fragment's.
		if (itemInfo == null)
		{
			itemInfo	= CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
			m_NowSelectedId = fragmentInfo.m_id;
		}
		else
		{
			m_NowSelectedId = itemInfo.m_id;
		}
		m_ItemIcon.SetData(itemInfo.m_id);
		m_ItemName.text		= itemInfo.m_name;
		// Only an owned item can be inserted. Any other entry, including a fragment, is treated as
		// something to combine.
		if (m_NowSelected.itemInfo != null && m_NowSelected.itemInfo.Amount > 0)
		{// 當選擇項目為道具時
			
			m_EquipOrMakeButton.SetActive(true);
			m_EquipOrMakeButtonText.text = Localization.Get("InsertIn");

			string ownCountString = Localization.Get("OwnAcccessoryCount");
			// The localized text holds a "##" placeholder that is replaced by the owned amount.
			ownCountString = ownCountString.Replace("##", itemInfo.Amount.ToString());
			m_ItemOwnCount.text = ownCountString;
		}
		else
		{// 當選擇項目為合成碎片時
			m_ItemName.text = m_ItemName.text + "(" + Localization.Get("Fragment") +")";
			m_ItemOwnCount.text = string.Empty;

			m_EquipOrMakeButton.SetActive(true);
			m_EquipOrMakeButtonText.text = Localization.Get("Combine");

			CSDatabase.FragmentInfo fragmentInfo2 = CSDatabase.instance.GetFragmentInfoById(fragmentInfo.m_id);
			if (fragmentInfo2 != null)
			{
                string ownCountString = Localization.Get("OwnAcccessoryCount2");
                // Shows progress as owned/required, for example "3/10" when 3 fragments are held
                // and m_condition[0] is 10.
                ownCountString = ownCountString.Replace("##", fragmentInfo2.Amount.ToString() + "/" + fragmentInfo2.m_condition[0].ToString());
                m_ItemOwnCount.text = ownCountString;
			}
		}

		// Attribute widgets are filled in this fixed order, and only nonzero values take a widget.
		// With Hook=5 and Vigor=2, widget 0 shows Hook and widget 1 shows Vigor.
		int attrIndex = 0;
		CSPropertyValue propValue = CSDataCenter.GetComponentPropertyValue(itemInfo.m_id);
		if(propValue != null)
		{
			if(propValue.Jab != 0)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Jab, propValue.Jab);
				attrIndex++;
			}
			if(propValue.Hook != 0)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Hook, propValue.Hook);
				attrIndex++;
			}
			if(propValue.Upper != 0)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Upper, propValue.Upper);
				attrIndex++;
			}
			if(propValue.Vigor != 0)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Vigor, propValue.Vigor);
				attrIndex++;
			}
			if(propValue.Spirit != 0)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Spirit, propValue.Spirit);
				attrIndex++;
			}
			if(propValue.Defense_Jab != 0)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Jab, propValue.Defense_Jab);
				attrIndex++;
			}
			if(propValue.Defense_Hook != 0 && attrIndex < m_UIAttributeValueItems.Length)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Hook, propValue.Defense_Hook);
				attrIndex++;
			}
			if(propValue.Defense_Upper != 0 && attrIndex < m_UIAttributeValueItems.Length)
			{
				m_UIAttributeValueItems[attrIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Upper, propValue.Defense_Upper);
				attrIndex++;
			}
		}

		// The text description is shown only when the component has no nonzero attribute.
		if (attrIndex <= 0)
		{
			m_ItemDesText.text = itemInfo.m_description;
		}
		else
		{
			m_ItemDesText.text = string.Empty;
		}
		// Widgets past the last filled one are hidden and cleared, so values from an earlier
		// selection do not stay on screen.
		for(int i = attrIndex; i < m_UIAttributeValueItems.Length; i++)
		{
			m_UIAttributeValueItems[i].m_Icon.gameObject.SetActive(false);
			m_UIAttributeValueItems[i].m_PropertyValue.text = string.Empty;
		}

		if(CSUIEquipInfoPanel.instance != null)
		{
			CSUIEquipInfoPanel.instance.m_componentSlots[m_SlotIndex].m_Selected.SetActive(true);
			// Puts the chosen component into the slot's display as a preview; nothing is sent to
			// the server here.
			CSUIEquipInfoPanel.instance.m_componentSlots[m_SlotIndex].InitForTempInsert(itemInfo.m_id);

			#region Temp additional attr

			// Builds a copy of the selected equipment with only the current slot replaced, so its
			// stats can be computed as if the insert had happened.
			CSDatabase.InventoryInfo data = new CSDatabase.InventoryInfo();
			data.m_id = m_NowSelecetedEquipment.m_id;
			data.Slot = new List<string>();
			for(int i=0; i< m_NowSelecetedEquipment.Slot.Count; i++)
			{
				if(i == m_SlotIndex)
				{
					data.Slot.Add(itemInfo.m_id);
				}
				else
				{
					data.Slot.Add(m_NowSelecetedEquipment.Slot[i]);
				}
			}

			data.m_lv						= m_NowSelecetedEquipment.m_lv;
			
			data.m_prop						= m_NowSelecetedEquipment.m_prop;
			data.m_EquipBaseProperty		= m_NowSelecetedEquipment.m_EquipBaseProperty;
			data.m_icon						= m_NowSelecetedEquipment.m_icon;
			data.m_levelAddition				= m_NowSelecetedEquipment.m_levelAddition;
			data.Quality						= m_NowSelecetedEquipment.Quality;
			data.m_type						= m_NowSelecetedEquipment.m_type;
			data.m_dataType					= m_NowSelecetedEquipment.m_dataType;
			
			// The current equipment's eight stats are summed, then compared with the same sum for
			// the copy.
			CSPropertyValue oldProp = CSDataCenter.GetEquipmentPropertyValue(m_NowSelecetedEquipment.m_id);
			float oldTotal = oldProp.Jab
				+ oldProp.Hook
					+ oldProp.Upper
					+ oldProp.Vigor
					+ oldProp.Spirit
					+ oldProp.Defense_Jab
					+ oldProp.Defense_Hook
					+ oldProp.Defense_Upper;

			CSPropertyValue newProp = CSDataCenter.CalculateEquipmentPropertyValue(data);
			// The difference is cut to an int, not rounded. Old 50.0 and new 57.8 give (int)7.8 =
			// 7, shown as "+7".
			int newTotal = (int)(newProp.Jab
				+ newProp.Hook
					+ newProp.Upper
					+ newProp.Vigor
					+ newProp.Spirit
					+ newProp.Defense_Jab
					+ newProp.Defense_Hook
					+ newProp.Defense_Upper - oldTotal);

			// A zero or negative change leaves the preview label empty.
			if (newTotal > 0)
			{

				CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text = "+" + newTotal;

			}
			else
			{
				CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text = string.Empty;
			}

			#endregion
		}

		
	}
	private void DestroyEntries()
	{
		foreach (CSUIAccessoryListEntry entry in m_ConetentItems)
		{
			GameObject.Destroy(entry.gameObject);
		}
		m_ConetentItems.Clear();
		// Asks Unity to release assets that the destroyed entries no longer use.
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Rebuilds every entry from the item and fragment tables, sorts them and lays them out again.
	/// Unless not_setdefaultentry is true, it also clicks a default entry.
	/// </summary>
	private void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo, bool not_setdefaultentry = false)
	{
		DestroyEntries();
		m_ItemDesText.text = string.Empty;
		m_NowSelecetedEquipment = inventoryInfo;

		CSDatabase.ItemTable itemTable = CSDatabase.instance.GetItemTable();
		if (itemTable == null)
		{
			return;
		}
		foreach (KeyValuePair<string, CSDatabase.ItemInfo> ii in itemTable)
		{
			if (CSDatabase.instance.GetDataTypeById(ii.Value.m_id) != CSDatabase.DataType.Item)
			{
				continue;
			}
			CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(ii.Value.m_id);
			// Lists only component items that are owned (Amount > 0) and match the required
			// quality.
			if (itemInfo == null || itemInfo.m_effectCode != CSDatabase.ItemEffectCode.Components || itemInfo.Amount <= 0 || ii.Value.Quality != m_RequireQuality)
			{
				continue;
			}
			GameObject go = GameObject.Instantiate(m_ContentItemPrefab.gameObject) as GameObject;
			if (go == null)
			{
				continue;
			}
			CSUIAccessoryListEntry entry = go.GetComponent<CSUIAccessoryListEntry>();
			if(entry == null)
			{
				GameObject.Destroy(go);
				continue;
			}
			entry.transform.parent = m_ContentParent;
			entry.transform.localScale = Vector3.one;
			// Places each entry by the current list count; the final layout pass after sorting
			// places them again.
			entry.transform.localPosition = new Vector3(m_ContentStartPosition.x + m_ConetentItems.Count % 3 * m_ContentDeltaX, m_ContentStartPosition.y + m_ConetentItems.Count / 3 * m_ContentDeltaY);
			entry.Init(itemInfo);
			m_ConetentItems.Add(entry);

		}

		CSDatabase.FragmentTable fragmentTable = CSDatabase.instance.GetFragmentTable();
		if (fragmentTable == null)
		{
			return;
		}
		foreach (KeyValuePair<string, CSDatabase.FragmentInfo> ii in fragmentTable)
		{
			// Fragments are reached through the equipment they combine into. The fragment shown is
			// the one that equipment's m_CombineFrom names.
			if (CSDatabase.instance.GetDataTypeById(ii.Value.m_correspondingEquipment) != CSDatabase.DataType.Item)
			{
				continue;
			}
			CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(ii.Value.m_correspondingEquipment);
			if (itemInfo == null || itemInfo.m_effectCode != CSDatabase.ItemEffectCode.Components)
			{
				continue;
			}

			CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(itemInfo.m_CombineFrom);
			
			// A fragment is listed if at least one is held, even when there are too few to
			// combine.
			if (fragmentInfo == null || fragmentInfo.Amount <= 0 || itemInfo.Quality != m_RequireQuality)
			{
				continue;
			}
			GameObject go = GameObject.Instantiate(m_ContentItemPrefab.gameObject) as GameObject;
			if (go == null)
			{
				continue;
			}
			CSUIAccessoryListEntry entry = go.GetComponent<CSUIAccessoryListEntry>();
			if (entry == null)
			{
				GameObject.Destroy(go);
				continue;
			}
			entry.transform.parent = m_ContentParent;
			entry.transform.localScale = Vector3.one;
			entry.transform.localPosition = new Vector3(m_ContentStartPosition.x + m_ConetentItems.Count % 3 * m_ContentDeltaX, m_ContentStartPosition.y + m_ConetentItems.Count / 3 * m_ContentDeltaY);
			entry.Init(fragmentInfo);
            m_ConetentItems.Add(entry);
		}

		if (m_ConetentItems.Count <= 0)
		{
			m_NoItemText.SetActive(true);
		}
		else
		{
			m_NoItemText.SetActive(false);
		}

		// The details stay hidden until an entry is clicked, either by the default selection below
		// or by the player.
		m_DetailDataObjects.SetActive(false);


		bool isfirstInsert = false;
        List<CSUIAccessoryListEntry> newcontent = new List<CSUIAccessoryListEntry>();
        // Sorts in three passes: owned items, then fragments that have enough to combine, then all
        // the rest. Each pass walks backward, so removing index i leaves the lower indices
        // unchanged. This also reverses the table order within each group.
        for (int i = m_ConetentItems.Count - 1; i >= 0; i--)
        {
			if (m_ConetentItems[i].itemInfo != null && m_ConetentItems[i].itemInfo.Amount > 0)
            {
				newcontent.Add(m_ConetentItems[i]);
				if (!isfirstInsert)
				{
					isfirstInsert = true;
					if (!not_setdefaultentry)
					{
						// The first owned item found is auto-clicked unless the caller asked not
						// to.
						m_ConetentItems[i].OnEntryClick();
					}
				}
				m_ConetentItems.Remove(m_ConetentItems[i]);
            }
        }
        for (int i = m_ConetentItems.Count - 1; i >= 0; i--)
        {
			if (m_ConetentItems[i].fragmentInfo != null && m_ConetentItems[i].fragmentInfo.Amount >= m_ConetentItems[i].fragmentInfo.m_condition[0])
			{
				newcontent.Add(m_ConetentItems[i]);
                if (!isfirstInsert)
                {
					isfirstInsert = true;
                    // If no owned item exists, the first fragment that can be combined is
                    // auto-clicked. This pass does not check not_setdefaultentry.
                    m_ConetentItems[i].OnEntryClick();
                }
				m_ConetentItems.Remove(m_ConetentItems[i]);
			}
        }
        for (int i = m_ConetentItems.Count - 1; i >= 0; i--)
        {
			newcontent.Add(m_ConetentItems[i]);
			m_ConetentItems.Remove(m_ConetentItems[i]);
        }

        m_ConetentItems = newcontent;
		newcontent = null;

        for (int t = 0; t < m_ConetentItems.Count; t++)
        {
            // Lays out the sorted list again, for example entry 3 goes to column 0, row 1 at
            // (-121, 0).
            m_ConetentItems[t].transform.localPosition = new Vector3(m_ContentStartPosition.x + t % 3 * m_ContentDeltaX, m_ContentStartPosition.y + t / 3 * m_ContentDeltaY);
        }
        m_ScrollView.ResetPosition();
	}
	public void RefreshEntries(bool not_setdefaultentry = false)
	{
		// Copied before RefreshInfo runs, so the earlier choice is the one looked up afterward.
		string nowSelectedId = m_NowSelectedId;
		RefreshInfo(m_NowSelecetedEquipment, not_setdefaultentry);
		CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(nowSelectedId);
		// When a fragment no longer meets its combine count but the item it makes is now owned,
		// the selection moves to that item. With 0 of 10 fragments left and 1 item owned, the item
		// gets picked.
		if (fragmentInfo != null && fragmentInfo.Amount < fragmentInfo.m_condition[0])
		{
			CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
			if (itemInfo != null && itemInfo.Amount > 0)
			{
				m_NowSelectedId = itemInfo.m_id;
			}
		}

		// Clicks the first entry whose item or fragment id matches the kept selection. If none
		// matches, the default selection from RefreshInfo stays.
		for (int t = 0; t < m_ConetentItems.Count; t++)
        {
			CSUIAccessoryListEntry it = m_ConetentItems[t];
			if (it.itemInfo != null && it.itemInfo.m_id.Equals(m_NowSelectedId))
			{
				it.OnEntryClick();
				break;
			}
			if (it.fragmentInfo != null && it.fragmentInfo.m_id.Equals(m_NowSelectedId))
			{
				it.OnEntryClick();
				break;
            }
        }
	}

	#region Panel Manipulate

	private void BringPanel(CSDatabase.InventoryInfo inventoryInfo, int slotindex, int quality)
	{
		gameObject.SetActive(true);
		m_SlotIndex = slotindex;
		m_RequireQuality = quality;
		RefreshInfo(inventoryInfo);

		// Starts fully transparent and fades in over 0.5 seconds. Killing earlier tweens first
		// stops a running DropPanel tween, whose completion would destroy the panel.
		m_panel.alpha = 0;
		Holoville.HOTween.HOTween.Kill(m_panel);
		Holoville.HOTween.HOTween.To(m_panel, 0.5f,
			new Holoville.HOTween.TweenParms()
			.Prop("alpha", 1f, false)
			.Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill(true)
		);

		// The content slides from x=270 to x=-695 with an exponential ease.
		m_contents.localPosition = new Vector3(270, 0, 0);
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.5f,
			new Holoville.HOTween.TweenParms()
			.Prop("localPosition", new Vector3(-695, 0, 0), false)
			.Ease(Holoville.HOTween.EaseType.EaseOutExpo)
			.OnComplete(delegate()
			{
				//開始輔助教學條件
				m_ScrollView.MoveRelative(Vector3.up);
				CSTutorialManager.Instance.DoTutorial();
			})
			.AutoKill(true)
		);
	}
	public void DropPanel()
	{
		// Removes every slot's preview and selection marker and clears the preview value before
		// the panel animates out.
		CSUIEquipDetailPanel.Hide();
		if (CSUIEquipInfoPanel.instance != null)
		{
			CSUIEquipInfoPanel.instance.HideFromWhereData();

			for (int i = 0; i < CSUIEquipInfoPanel.instance.m_componentSlots.Length; i++)
			{
				CSUIEquipInfoPanel.instance.m_componentSlots[i].RefreshInfo();
				CSUIEquipInfoPanel.instance.m_componentSlots[i].m_Selected.SetActive(false);
			}

			CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text = string.Empty;
		}


		Holoville.HOTween.HOTween.Kill(m_panel);
		Holoville.HOTween.HOTween.To(m_panel, 0.5f,
			new Holoville.HOTween.TweenParms()
			.Prop("alpha", 0, false)
			.Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill(true)
		);
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To
		(
			m_contents,
			0.5f,
			new Holoville.HOTween.TweenParms()
			.Prop("localPosition", new Vector3(270, 0, 0), false)
			.Ease(Holoville.HOTween.EaseType.EaseOutExpo)
			.OnComplete(
				delegate()
				{
					// Destroying the panel runs OnDestroy, which clears the instance, so the next
					// Show loads the panel again.
					GameObject.Destroy(gameObject);
				}
				)
			.AutoKill(true)
		);
	}
	
	public static void Show(CSDatabase.InventoryInfo info, int slotindex, int quality)
	{
		if (instance == null)
		{
			// On first use the panel is loaded asynchronously, and BringPanel runs only inside the
			// load callback.
			CSUIsManager.s_LoadChildUI(	"InterfaceEquipAccessoriesPanel",
				(GameObject obj) =>
				{
					GameObject newpanel = obj;
					newpanel.transform.localScale = Vector3.one;
					instance = newpanel.GetComponent<CSUIEquipAccessoriesPanel>();
					instance.BringPanel(info, slotindex,quality);
				});
		}
		else
		{
			instance.BringPanel(info, slotindex,quality);
		}
		

	}
	#endregion



	#region Button

	public void OnEquipOrCombineButtonClick()
	{
		// Owned items ask for confirmation before inserting. For anything else the button opens
		// the combine panel, or closes it if it is already open.
		if (m_NowSelected.itemInfo != null && m_NowSelected.itemInfo.Amount > 0)
		{
			//點擊按鈕結束輔助教學條件
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial();
			string inssertInAsk = Localization.Get("InsertInAskInfo");
			// The item name is wrapped in CSMessage.s_Color and the "[-]" closing tag before it is
			// placed into the question.
			inssertInAsk = inssertInAsk.Replace("##", CSMessage.s_Color + m_NowSelected.itemInfo.m_name.ToString() + "[-]");
			CSMessageChoose.s_instance.OnMessageDisplay(inssertInAsk, OKLetsInsertAceessory);
		}
		else
		{
			if (CSUIEquipAccessoryCombinePanel.isShow)
			{
				CSUIEquipAccessoryCombinePanel.instance.DropPanel();
			}
			else
			{
				CSUIEquipAccessoryCombinePanel.Show(m_NowSelected.fragmentInfo);
			}
		}
		
	}

	private void OKLetsInsertAceessory()
	{
		//結束輔助教學條件
		CSTutorialManager.Instance.TutorialEnd();
		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial();
		if (m_NowSelecetedEquipment != null)
		{
			// The waiting overlay stays up until InsertResponse hides it.
			CSMessageWaitServer.s_instance.SetVisible(true);

			string itemid = string.Empty;


			if (m_NowSelected.itemInfo == null)
			{
                itemid = m_NowSelected.fragmentInfo.m_correspondingEquipment;
			}
			else
			{
                itemid = m_NowSelected.itemInfo.m_id;
			}


			System.Collections.Hashtable sfsObj = null;
			// A prepared response table with "res" set to Success is passed only when there is no
			// connection; otherwise null is passed.
			if (CSNetworkManager.s_NowNetwork.m_Connection == false)
			{
				sfsObj = new System.Collections.Hashtable();
				sfsObj.Add("res", (int)CS_Protocol_Base.ProtocolResponeStatusCode.Success);
			}
			EquipInsertPartsC2S.Send(m_SlotIndex, m_NowSelecetedEquipment.m_id, itemid, sfsObj);
		}
	}

	
	
	private void InsertResponse(int error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (error == 0)
		{
			// On success the local data is updated directly: one item is used, and the equipment's
			// slot now holds the item id.
			m_NowSelected.itemInfo.Amount--;

			m_NowSelecetedEquipment.Slot[m_SlotIndex] = m_NowSelected.itemInfo.m_id;

            if (CSUIEquipInfoPanel.instance != null)
            {
                CSUIEquipInfoPanel.instance.PlayInsertAnimation(m_SlotIndex);
            }

            if (CSUIRoleAttribute.instance != null)
			{
				CSUIRoleAttribute.instance.RefreshInfo();
			}

			if (CSUIInventory.instance != null)
			{
				CSUIInventory.instance.RefreshEquipInfo();
			}
            // The id is cleared, so a later RefreshEntries does not try to reselect this item.
            m_NowSelectedId = string.Empty;
			
            DropPanel();
		}
        else if (error == 1002 ||
                    error == 1003 ||
                        error == 1005 ||
                            error == 1015 )
		{
			// These known error codes map to the localization keys "EquipInsertParts_" plus the
			// code. Any other code is shown as a raw number.
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipInsertParts_" + error), 3.0f);
        }
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3.0f);
		}
	}
	#endregion

	/// <summary>
	/// Puts an entry that is an owned item ahead of others. It returns -1 whenever entry1 is owned,
	/// even when entry2 is owned too, and 0 when neither is owned.
	/// </summary>
	public class CanBeInsertItem : IComparer<CSUIAccessoryListEntry>
	{
		
		public int Compare(CSUIAccessoryListEntry entry1, CSUIAccessoryListEntry entry2)
		{
			if (entry1.itemInfo != null && entry1.itemInfo.Amount > 0)
			{
				return -1;
			}
			else if (entry2.itemInfo != null && entry2.itemInfo.Amount > 0)
			{
				return 1;
			}

			return 0;
		}
	}
}
