/*
 * Restores AP either by using an owned AP item or by buying AP with virtual coin. OnMessageDisplay
 * fills the labels from CSDatabase and CSDataCenter and stores a callback. ClickUse and ClickBuy
 * show the wait panel and send a request. The response handlers, subscribed only while the object
 * is enabled, hide the wait panel and then apply or report the result. When the network is not
 * connected, both clicks build a local result table and pass it with the request instead of null.
 */
using UnityEngine;
using System.Collections;

public class CSMessageChooseAP1 : MonoBehaviour {

  /// <summary>
  /// Set in Awake; other code reaches this dialog through it.
  /// </summary>
  public static CSMessageChooseAP1 s_instance;
  public UIPanel m_Panel;
  public CSItemObject m_ItemObject;
  public UILabel m_BuyTimes;
  public UILabel m_ItemAmount;
  public UILabel m_BuyAdd;
  public UILabel m_ItemAdd;
  public UILabel m_BuyCost;
  CSDatabase.ItemInfo m_ItemInfo;
  /// <summary>
  /// Stored by OnMessageDisplay and run once, in RecoveryAPOK, after a successful purchase.
  /// </summary>
  System.Action m_UseCallback;

  string m_ColorItemAdd;
  string m_ColorItemAmount;
  string m_ColorBuyAdd;
  string m_ColorBuyAmount;
  void Awake()
  {
    s_instance = this;
  }

  /// <summary>
  /// Handlers are attached on enable and detached on disable, so a hidden dialog does not react to
  /// use or buy replies.
  /// </summary>
  void OnEnable()
  { 
    UseItemS2C.onRespond += UseItemResponse;
    BuyAPS2C.onRespond += RecoveryAPOK;
  }


  void OnDisable()
  {
    UseItemS2C.onRespond -= UseItemResponse;
    BuyAPS2C.onRespond -= RecoveryAPOK;
  }

  void Start () {
   
  }
  public void OnMessageDisplay(System.Action UseCallback) {
    gameObject.SetActive(true);
    CSUIsManager.s_SetChildList(gameObject, true);
    // No AP item hides the icon and leaves both the effect value and owned count at 0 in the
    // labels.
    m_ItemInfo = CSDatabase.instance.GetApIem();
    m_UseCallback = UseCallback;
    int ItemAdd = 0;
    int ItemAmount = 0;
    if (m_ItemInfo != null) {
      m_ItemObject.gameObject.SetActive(true);
      m_ItemObject.SetData(m_ItemInfo.m_id, 0, null, null, false, false, true);

      ItemAdd = m_ItemInfo.m_effectValue;
      ItemAmount = m_ItemInfo.Amount;
    }
    else {
      m_ItemObject.gameObject.SetActive(false);
    }

    string ItemLocal = "[FFB900]";

    string Message_RecoveryAP = Localization.Get("MessageApAdd");
    // "##" in the localized text is replaced by the colored number; an item effect of 50 gives
    // "[FFB900]50[-]".
    Message_RecoveryAP = Message_RecoveryAP.Replace("##", ItemLocal + ItemAdd.ToString() + "[-]");
    m_ItemAdd.text = m_ColorItemAdd + Message_RecoveryAP + "[-]";

    string Message_OwnAcccessoryCount = Localization.Get("OwnAcccessoryCount");
    Message_OwnAcccessoryCount = Message_OwnAcccessoryCount.Replace("##", ItemLocal + ItemAmount.ToString() + "[-]");
    m_ItemAmount.text = m_ColorItemAmount + Message_OwnAcccessoryCount + "[-]";

    CSDatabase.CSCostData BuyCostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true);
    m_BuyCost.text = BuyCostData.m_Cost.ToString();

    CSDatabase.CSCost BuyCost = CSDatabase.instance.GetCost(CSDatabase.CostType.BuyAP);

    Message_RecoveryAP = Localization.Get("MessageApAdd");
    Message_RecoveryAP = Message_RecoveryAP.Replace("##", ItemLocal + BuyCostData.m_Value.ToString() + "[-]");
    m_BuyAdd.text = m_ColorBuyAdd + Message_RecoveryAP + "[-]";

    string Message_Mes_APMax = "(" + Localization.Get("Mes_BuyTimes") + ")";
    // Remaining purchases are the VIP allowance minus the used count; an allowance of 10 with 3
    // used shows "7/10".
    int Times = CSDataCenter.s_instance.m_VIP.m_BuyApTimes - BuyCost.m_Times;
    Message_Mes_APMax = Message_Mes_APMax.Replace("##", ItemLocal + Times.ToString() + "/" + CSDataCenter.s_instance.m_VIP.m_BuyApTimes.ToString() + "[-]");
    m_BuyTimes.text = m_ColorBuyAmount + Message_Mes_APMax + "[-]";
  }
  void Close()
  {
    CloseFinish();
  }
  public void CloseFinish() {
   
  }
  public void ClickBuy()
  {
    CSDatabase.CSCostData CostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true);
    // Without enough virtual coin, this opens the IAP prompt and sends nothing.
    if (CSDataCenter.m_PKHallRoad.Coin_Virtual - CostData.m_Cost < 0)
    {
      CSUIsManager.s_Load_Ask_IAP(null);
      return;
    }

    CSDatabase.CSCost BuyCost = CSDatabase.instance.GetCost(CSDatabase.CostType.BuyAP);
    int Times = CSDataCenter.s_instance.m_VIP.m_BuyApTimes - BuyCost.m_Times;
    // Uses the same remaining-count formula as the label, so zero or fewer stops here with a
    // message.
    if (Times <= 0)
    {
      CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"));
      return;
    }

    // The wait panel stays up until RecoveryAPOK hides it.
    CSMessageWaitServer.s_instance.SetVisible(true);

    Hashtable parameter = null;
    // Offline path: builds a table shaped like a reply, with cost, AP gained, AP time in
    // milliseconds (APLastAddTime * 1000), the next cost looked up at used count + 1 in the
    // ChangeCoin table, and the incremented buy count.
    if (CSNetworkManager.s_NowNetwork.m_Connection == false)
    {
      parameter = new Hashtable();
      parameter.Add("res", "0");
      parameter.Add("coin", CostData.m_Cost);
      parameter.Add("ap", CostData.m_Value);
      parameter.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000L);

      CSDatabase.CSCostData ChangeCostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ChangeCoin, BuyCost.m_Times + 1, true);
      parameter.Add("next_coin", ChangeCostData.m_Cost);
      parameter.Add("buy_ap_times", BuyCost.m_Times + 1);
    }
    BuyAPC2S.Send(parameter);
  }

  void RecoveryAPOK(int Error, CSRespondData.BuyAP CostData)
  {
    CSMessageWaitServer.s_instance.SetVisible(false);
    // A non-zero error shows the text keyed "BuyAP_" plus the code and leaves local data
    // untouched.
    if (Error != 0)
    {
      CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyAP_" + Error.ToString()));
      return;
    }

    Close();

    // Applies the reply: adds AP, takes the new AP time and subtracts the coins. Storing
    // buy_ap_times below is what makes the next display compute the remaining purchases from the
    // new count.
    CSDataCenter.m_PKHallRoad.AP += CostData.ap;
    CSDataCenter.m_PKHallRoad.APLastAddTime = CostData.ap_time;
    CSDataCenter.m_PKHallRoad.Coin_Virtual -= CostData.coin;

    if (CSTalkingData.s_instance != null)
      CSTalkingData.s_instance.OnPurchase("BuyAP", CostData.coin, 1);

    CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyAP, CostData.buy_ap_times);

    string Message_Use = Localization.Get("Message_RecoveryAP");
    Message_Use = Message_Use.Replace("##", CSMessage.s_Color + CostData.ap.ToString() + "[-]");
    CSMessageDisplay.s_instance.OnMessageDisplay(Message_Use);

    // Cleared after running, so a later buy reply does not run it again.
    if (m_UseCallback != null)
    {
      m_UseCallback();
      m_UseCallback = null;
    }
  }

  public void ClickUse() {
    CSMessageWaitServer.s_instance.SetVisible(true);
    // When connected, the request is sent with null parameters; only the offline path supplies a
    // local result table.
    if (CSNetworkManager.s_NowNetwork.m_Connection == true)
    {
      Debug.Log("xxxxxxxxxxxxxxxxxxxxxxUSE");
      UseItemC2S.Send(m_ItemInfo.m_id, 1, "", null);
      return;
    }

    Hashtable parameter = new Hashtable();
    parameter.Add("res", 0);
    parameter.Add("id", m_ItemInfo.m_id);
    parameter.Add("amount", 1);

    UseItemC2S.Send(m_ItemInfo.m_id, 1, "", parameter);
  }

  void UseItemResponse(int error, Hashtable parameter)
  {
    CSMessageWaitServer.s_instance.SetVisible(false);
    // Codes 1002, 1003, 1015 and 1022 have localized texts, 0 closes, and any other code is shown
    // as its raw number in brackets.
    switch (error)
    {
      case 1002: case 1003: case 1015: case 1022:
        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UseItem_" + error.ToString()));
        break;
      default:
        CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]");
        break;
      case 0:
        Close();
        break;
    }
  }

  public void ClickCancel()
  {
    Close();
  }
}
