/*
 * Shows a detail popup for one logistics item and drives its star upgrade or crafting. The static
 * Show entry loads or reuses a single panel instance, and BringPanel fills it through RefreshInfo
 * and tweens it in; DropPanel tweens it out and destroys the object. OnUpgradeClick checks
 * fragments and asks for confirmation, then UpgradeStar_OK checks coins and sends a level-up
 * request for owned items or a make request otherwise. While the panel is enabled, the two
 * response handlers apply the result locally to the item, fragment and coin data and refresh this
 * panel and the item lists.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CSUIItemInfoPanel : MonoBehaviour {
	/// <summary>
	/// Set in Awake and again in the Show load callback, and cleared in OnDestroy only if it still
	/// points at this object, so after DropPanel destroys the panel the next Show loads a fresh
	/// one.
	/// </summary>
	public static CSUIItemInfoPanel		instance {get; private set;}
	
	[SerializeField] private UIPanel		m_panel = null;
	[SerializeField] private Transform		m_contents = null;
	
	[SerializeField] private UILabel		m_name = null;
	[SerializeField] private UILabel		m_equipedLimits = null;
	[SerializeField] private GameObject		m_equipedicon = null;
	
	[SerializeField] private UILabel		m_amount = null;
	[SerializeField] private UILabel		m_equipedLimitsIntroduction = null;
	[SerializeField] private UILabel		m_introduction = null;
	[SerializeField] private UILabel		m_function = null;
	[SerializeField] private Transform		m_FunctionDescription = null;
	[SerializeField] private UISprite		m_OwnFragmentCountBar = null;
	
	[SerializeField] private GameObject		m_FromWhereObject = null;
	[SerializeField] private UIPanel		m_FromWherePanel = null;
	[SerializeField] private UILabel		m_UpgradeOrMakeText = null;
	[SerializeField] private UIScrollView	m_ScrollView = null;
	
	[SerializeField] private CSItemObject	m_itemObject = null;
	
	[SerializeField] private CSFragmentFromWhereManager m_FragmentFromWhereManager = null;
	
	[SerializeField] protected UISprite[]	m_stars = null;	
	
	private CSDatabase.LogisticsInfo		m_itemInfo = null;
	private CSUILogisticsItem				m_UILogisticsItem = null;
	
	private Vector3							m_FunctionDescriptionStartPosition = Vector3.zero;
	/// <summary>
	/// Height the introduction label may take before the function block needs to move; RefreshInfo
	/// subtracts it from the label's printed height.
	/// </summary>
	private float							m_FunctionDescriptionBaseDelta = 22f;
	/// <summary>
	/// Full bar width read in Awake; RefreshInfo scales it by the owned-to-needed fragment ratio.
	/// </summary>
	private int								m_OwnBarMaxLength = 1;
	
	void Awake () {
		instance = this;
		
		// Both values are captured before any refresh moves or resizes these widgets, so every
		// later layout starts from the authored position and width.
		m_FunctionDescriptionStartPosition = m_FunctionDescription.localPosition;
		m_OwnBarMaxLength = (int)m_OwnFragmentCountBar.width;
		
		// The panel starts hidden; BringPanel activates it, which also triggers OnEnable.
		this.gameObject.SetActive(false);
	}
	
	void OnEnable () {
		// Handlers are attached only while the panel is active and removed in OnDisable, so a
		// hidden panel reacts to no responses and repeated show and hide never subscribes twice.
		MakeS2C.onRespond += MakeResponse;
		LevelUpEquipS2C.onRespond += UpgradeStarResponse;
	}
	
	void OnDisable () {
		MakeS2C.onRespond -= MakeResponse;
		LevelUpEquipS2C.onRespond -= UpgradeStarResponse;
	}
	
	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}
	
	// 更新信息
	private void RefreshInfo(CSDatabase.LogisticsInfo itemInfo, bool isfirstenter = true) {
		m_itemInfo = itemInfo;
		
		// 設置儀器名稱
		m_name.text = itemInfo.m_name;
		// 設置儀器圖片
		m_itemObject.SetData(m_itemInfo.m_id, 0);
		
		int starrank = 0;
		// Owned items show their current level and an upgrade label; unowned ones show a dark
		// icon, a make label and their initial level.
		if (itemInfo.m_currentOwn) {		
			m_itemObject.m_Pic.color = Color.white;
			m_UpgradeOrMakeText.text = Localization.Get("QualityUp");
			starrank = m_itemInfo.m_lv;
		} else {
			m_itemObject.m_Pic.color = Color.black;
			m_UpgradeOrMakeText.text = Localization.Get("Makeup");
			starrank = m_itemInfo.m_initLv;
		}
		// Shows the first starrank stars, e.g. starrank 3 activates indices 0 to 2 and hides the
		// rest.
		for (int i = 0; i < m_stars.Length; i++) {
			m_stars[i].gameObject.SetActive(starrank > i);
		}
		
		string str = Localization.Get("Role_Level_Limit");
		m_equipedLimitsIntroduction.text = str + ":" + itemInfo.m_equippedLevel.ToString();
		
		str = Localization.Get("LV_Req");
		m_equipedLimits.text = str + ":" + itemInfo.m_equippedLevel.ToString();
		
		CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(itemInfo.m_CombineFrom);
		if (fragmentInfo != null) {		
			float needPiece = 1;
			if (itemInfo.m_currentOwn) {
				int lv = itemInfo.m_lv;
				// Clamps the index so an item at the star cap reads the last-level entry, e.g.
				// with a cap of 5 a level of 5 reads index 4.
				if (lv >= CSGlobalScript.s_MaxStarCount)
					lv = CSGlobalScript.s_MaxStarCount - 1;
				
				needPiece = fragmentInfo.m_condition[lv];
			}
			else {
				needPiece = fragmentInfo.m_condition[0];
			}
			
			m_amount.text = fragmentInfo.Amount.ToString() + " / " + needPiece.ToString();
			
			// needPiece is a float, so this is a fractional ratio: 3 of 10 gives 0.3 and a bar 30%
			// of full width; below 0.1 the bar is hidden, and at 1 or more it is capped at full
			// width.
			float per = fragmentInfo.Amount / needPiece;
			if (per < 0.1f) {
				m_OwnFragmentCountBar.gameObject.SetActive(false);
			}
			else {
				if (per >= 1)
					per = 1;
				
				m_OwnFragmentCountBar.gameObject.SetActive(true);
				m_OwnFragmentCountBar.width = (int)(per * m_OwnBarMaxLength);
			}
			
			// At the star cap the requirement text and bar set above are replaced, since no
			// further upgrade is possible.
			if (itemInfo.m_lv >= CSGlobalScript.s_MaxStarCount) {
				m_amount.text = fragmentInfo.Amount.ToString() + " / -";
				m_OwnFragmentCountBar.gameObject.SetActive(false);
			}
		}
		else {
			m_OwnFragmentCountBar.gameObject.SetActive(false);
			m_amount.text = string.Empty;
		}
		
		m_introduction.text = itemInfo.m_description;
		// Moves the function block down by however much the description exceeds the base height,
		// e.g. a printed height of 52 lowers it by 30; shorter text moves it up.
		float deltady = m_introduction.printedSize.y - m_FunctionDescriptionBaseDelta;
		m_FunctionDescription.localPosition = new Vector3(m_FunctionDescriptionStartPosition.x, m_FunctionDescriptionStartPosition.y - deltady);
		
		m_function.text = CSDatabase.instance.GetLogisticDescription(itemInfo);
		
		// Callers pass false when refreshing after a response, so the source list is built only
		// when the panel is opened.
		if (isfirstenter && fragmentInfo != null) {
			m_FragmentFromWhereManager.SetData(fragmentInfo.m_id);
		}
	}
	
	// 彈出這個登面
	private void BringPanel(CSDatabase.LogisticsInfo itemInfo, bool equiped, CSUILogisticsItem UILogisticsItem) {
		this.gameObject.SetActive(true);
		
		m_UILogisticsItem = UILogisticsItem;
		
		// 顯示訊息
		RefreshInfo(itemInfo);
		
		// 設置理否裝備上的顯示狀態
		m_equipedicon.SetActive(false);
		
		// Each tween target is killed before a new tween starts, which also cancels a DropPanel
		// slide still running, so its OnComplete cannot destroy a panel that is being shown again.
		m_panel.alpha = 0;
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));
		
		m_contents.localPosition = new Vector3(400, 0, 0);
		HOTween.Kill(m_contents);
		// Contents slide in from x 400 to the origin; when they arrive the scroll view is nudged
		// up by one unit.
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack).AutoKill(true).OnComplete(()=>{				
			m_ScrollView.MoveRelative(Vector3.up);				
		}));
	}
	
	public void DropPanel() {
		HOTween.Kill(m_panel);
		// Fades out and slides the contents back to x 400, then destroys the whole object, after
		// which OnDestroy clears instance.
		HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));
		
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(400, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(()=>{
			Destroy(gameObject);
		}).AutoKill(true));
	}
	
	public void OnUseClick() {
		// Hands the item to the list's selection before closing; with no item reference the panel
		// only closes.
		if (m_UILogisticsItem != null) {
			CSUILogisticsItemList.instance.ChangeSelected(m_UILogisticsItem);
		}
		
		OnCloseClick();
	}
	
	public void OnSellClick() {
		string str = string.Format("[FF8F3F]{0}\n[6F6F3F]{1}?", m_itemInfo.m_name, Localization.Get("Are You Sure to Sell ?"));
		
		CSMessageChoose.s_instance.OnMessageDisplay(
			str, 
			()=>{
				
			}
		);
	}
	
	public void OnSourceClick() {
		// Toggles the source sub-panel: if visible it fades and slides to x 300 and is deactivated
		// when the slide ends; otherwise it is activated at x 300, its list scroll is reset, and
		// it fades in while sliding to x -230.
		if (m_FromWhereObject.activeSelf) {
			HOTween.Kill(m_FromWherePanel);
			HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));
			
			HOTween.Kill(m_FromWhereObject.transform);
			HOTween.To(m_FromWhereObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(300, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(()=>{
				m_FromWhereObject.SetActive(false);
			}).AutoKill(true));
		}
		else {
			m_FromWhereObject.SetActive(true);
			m_FromWherePanel.alpha = 0;
			HOTween.Kill(m_FromWherePanel);
			HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear).AutoKill(true));
			
			// Reset scroll view position
			m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
			
			m_FromWhereObject.transform.localPosition = new Vector3(300, 0, 0);
			HOTween.Kill(m_FromWhereObject.transform);
			HOTween.To(m_FromWhereObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-230, 0)).Ease(EaseType.EaseOutBack).AutoKill(true));
		}
	}
	
	/// <summary>
	/// Only decides which prompt to show; the coin check and the request happen in UpgradeStar_OK
	/// after the player confirms.
	/// </summary>
	public void OnUpgradeClick() {
		// 超過星數上限
		if (m_itemInfo.m_lv >= CSGlobalScript.s_MaxStarCount) {
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReachMaxStar"), 3);
		}
		else {
			CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
			// 需要的碎片訊息
			if (fragmentInfo == null) {
				// 沒有碎片訊息……該訊息掉不出來啊！
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
			}
			else {
				// 升星需求的碎片數量
				int needPiece = 1;
				int needPrice = 1;
				// Cost index follows the same clamp as RefreshInfo; unowned items use the first
				// entry.
				if (m_itemInfo.m_currentOwn) {
					int lv = m_itemInfo.m_lv;
					if (lv >= CSGlobalScript.s_MaxStarCount)
						lv = CSGlobalScript.s_MaxStarCount - 1;
					
					needPiece = fragmentInfo.m_condition[lv];
					needPrice = fragmentInfo.m_combineCostPrice[lv];
				}
				else {
					needPiece = fragmentInfo.m_condition[0];
					needPrice = fragmentInfo.m_combineCostPrice[0];
				}
				
				// 沒有裝備了，要走合成
				if (m_itemInfo.Amount <= 0 && fragmentInfo.Amount >= needPiece) {
					// Reached with no copy held and enough fragments, e.g. 10 fragments against a
					// need of 10; with 9 the not-enough message shows instead.
					string str2 = Localization.Get("MakeEquipment");
					// The "##" placeholder is replaced with the price wrapped in the shared color
					// prefix and the NGUI color-close tag "[-]".
					str2 = str2.Replace("##", CSMessage.s_Color + needPrice.ToString() + "[-]");
					
					CSMessageChoose.s_instance.OnMessageDisplay(str2,
						()=>{
							UpgradeStar_OK();
						}
					);
				}
				else {
					// 碎片數量不足
					if (fragmentInfo.Amount < needPiece) {
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
					}
					else {
						string str = Localization.Get("UpgradeStarRankCost");
						str = str.Replace("##", CSMessage.s_Color + needPrice.ToString() + "[-]");
						
						CSMessageChoose.s_instance.OnMessageDisplay(str,
							()=>{
								UpgradeStar_OK();
							}
						);
					}
				}
			}
		}
	}
	
	public void OnCloseClick() {
		DropPanel();
	}
	
	/// <summary>
	/// When no instance exists the panel is loaded by name and filled inside the load callback
	/// after its scale is set to one; otherwise the current instance is refilled.
	/// </summary>
	public static void Show(CSDatabase.LogisticsInfo info, bool hideUseButton, CSUILogisticsItem UILogisticsItem) {
		if (instance == null) {
			CSUIsManager.s_LoadChildUI("InterfaceItemInfo", (GameObject go)=>{
				go.transform.localScale = Vector3.one;
				
				instance = go.GetComponent<CSUIItemInfoPanel>();
				instance.BringPanel(info, hideUseButton, UILogisticsItem);
			});
		}
		else {
			instance.BringPanel(info, hideUseButton, UILogisticsItem);
		}
	}
	
	/// <summary>
	/// Recomputes the coin cost rather than reusing the prompt's value, and stops before sending
	/// anything if the general coin balance is lower.
	/// </summary>
	private void UpgradeStar_OK() {
		// 碎片資訊
		CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
		if (fragmentInfo == null) {
			return;
		}
		
		// 升階需求的金錢
		int money = 1;
		if (m_itemInfo.m_currentOwn) {
			int lv = m_itemInfo.m_lv;
			if (lv >= CSGlobalScript.s_MaxStarCount)
				lv = CSGlobalScript.s_MaxStarCount - 1;
			
			money = fragmentInfo.m_combineCostPrice[lv];
		}
		else {
			money = fragmentInfo.m_combineCostPrice[0];
		}
		
		// 金錢不足
		if (money > CSDataCenter.m_PKHallRoad.Coin_General) {
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
			return;
		}
		
		Hashtable hashParams = null;
		
		// Owned items go through the level-up request and others through the make request for the
		// fragment; hashParams stays null when connected and carries the extra fields only without
		// a network connection.
		if (m_itemInfo.m_currentOwn) {
			if (!CSNetworkManager.s_NowNetwork.m_Connection) {
				hashParams = new Hashtable();
				hashParams.Add("res", 0);		// clientMade
			}
			
			LevelUpEquipC2S.Send(m_itemInfo.m_id, hashParams);
		}
		else {
			if (!CSNetworkManager.s_NowNetwork.m_Connection) {
				hashParams = new Hashtable();
				hashParams.Add("res", 0);		// clientMade
				hashParams.Add("id", fragmentInfo.m_correspondingEquipment);
			}

			MakeC2S.Send(fragmentInfo.m_id, 1, hashParams);
		}
	}
	
	private void UpgradeStarResponse(int error) {
		// The waiting indicator is hidden first so it clears whatever the result.
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		// The default label placed before case 0 does not affect matching: 0 still reaches the
		// success branch, the listed codes get their own localized text, and any other code shows
		// its raw number.
		switch (error) {
		case 1002:
		case 1003:
		case 1005:
		case 1015:
		case 1016:
		case 1019:
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelUpEquip_" + error.ToString()), 3);
			break;
		default:
			CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3);
			break;
		case 0:
			if (m_itemInfo != null) {
				// 後端資料刪掉
				int needMoney = 0;
				CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
				
				if (fragmentInfo != null) {
					int needFragment = 1;
					if (m_itemInfo.m_currentOwn) {
						int lv = m_itemInfo.m_lv;
						if (lv >= CSGlobalScript.s_MaxStarCount)
							lv = CSGlobalScript.s_MaxStarCount - 1;
						
						needFragment = fragmentInfo.m_condition[lv];
						needMoney = fragmentInfo.m_combineCostPrice[lv];
					}
					
					// Local totals are reduced by the cost of the level held before the increment
					// below, e.g. an item at level 2 pays index 2 and then becomes level 3.
					fragmentInfo.Amount -= needFragment;
				}
				
				CSDataCenter.m_PKHallRoad.Coin_General -= needMoney;
				CSUIJumpOutNumberPanel.ShowGeneralCoin(-needMoney);
				
				// A success on an item with no copies turns it into one owned copy at level 1
				// instead of incrementing.
				if (m_itemInfo.Amount <= 0) {
					m_itemInfo.m_currentOwn = true;
					m_itemInfo.Amount = 1;
					m_itemInfo.m_lv = 1;
				}
				else {
					m_itemInfo.m_lv++;
				}
				
				// false keeps the source list as it is; the item list and equipped view are
				// refreshed too, since they show the same shared data.
				RefreshInfo(m_itemInfo, false);
				
				if (CSUILogisticsItemList.instance != null) {
					CSUILogisticsItemList.instance.RefreshInfo(CSUILogisticsItemList.instance.logisticsType);
				}
				// 如果是裝備，下面還要刷新我的裝備
				if (CSUILogisticsEquiped.instance != null) {
					CSUILogisticsEquiped.instance.RefreshInfo();
				}
			
				// 刷新下線上畫面
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UpgradeStarSuccess"), 3);
				CSCharManager.instance.SetLogistics_Player();
			}
			break;
		}	
	}	
	
	private void MakeResponse(int error, Hashtable parameter) {
		CSMessageWaitServer.s_instance.SetVisible(false);
		// Error text is looked up by the key "Make_" plus the code.
		if (error != 0) {
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error.ToString()), 3);
		}
		else {
			if (m_itemInfo == null) {
				return;
			}
			
			// 後端資料刪掉
			int needMoney = 0;
			CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
			
			if (fragmentInfo != null) {
				int needFragment = 1;
				if (m_itemInfo.m_currentOwn) {
					int lv = m_itemInfo.m_lv;
					if (lv >= CSGlobalScript.s_MaxStarCount)
						lv = CSGlobalScript.s_MaxStarCount - 1;
					
					needFragment = fragmentInfo.m_condition[lv];
					needMoney = fragmentInfo.m_combineCostPrice[lv];
				}
				else {
					needFragment = fragmentInfo.m_condition[0];
					needMoney = fragmentInfo.m_combineCostPrice[0];
				}
				
				fragmentInfo.Amount -= needFragment;
			}
			
			CSDataCenter.m_PKHallRoad.Coin_General -= needMoney;
			CSUIJumpOutNumberPanel.ShowGeneralCoin(-needMoney);
			
			if (m_itemInfo.Amount <= 0) {
				m_itemInfo.m_currentOwn = true;
				m_itemInfo.Amount = 1;
				m_itemInfo.m_lv = 1;
			}
			else {
				m_itemInfo.m_lv++;
			}
			// The response may carry a quality value, stored on the item before the record below
			// is written back.
			if (parameter != null && parameter.ContainsKey("quality")) {
				m_itemInfo.Quality = int.Parse(parameter["quality"].ToString());
			}	
			
			RefreshInfo(m_itemInfo, false);
			
			if (CSUILogisticsItemList.instance != null) {
				CSUILogisticsItemList.instance.RefreshInfo(CSUILogisticsItemList.instance.logisticsType);
			}
			
			// 更新資料
			CSRespondData.Equip equip = new CSRespondData.Equip();
			// The record carries the updated id, level and quality so the database's owned entry
			// matches what this panel now shows.
			equip.id = m_itemInfo.m_id;
			equip.lv = m_itemInfo.m_lv;
			equip.quality = m_itemInfo.Quality;
			CSDatabase.instance.SetLogisticsOwn(equip);
		}
	}
}
