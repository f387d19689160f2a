/*
 * A reward popup that picks a layout by reward count: a single-item panel, a panel with 5 slots,
 * or one with 10 slots. ShowItemPanel can add the rewards to CSDatabase, fills the slots and
 * starts the layout's reveal effect. It keeps the close button hidden until that effect's end
 * calls PlayEnd. ClickCloseItemPanel runs the stored callback, then fades the panel out and
 * restores its initial depth.
 */
using UnityEngine;
using System.Collections;

public class CSMessageItemClick : MonoBehaviour {

  public static CSMessageItemClick s_instance;
  public UIPanel m_Panel;
  [SerializeField] GameObject m_ItemPrefab;
  [SerializeField] GameObject m_ItemButton;
  [SerializeField] GameObject m_ItemPanel;
  [SerializeField] GameObject m_ItemAttach;
  [SerializeField] CSPlayEffect m_ItemEffect;
  CSItemObject m_Item;

  [SerializeField] GameObject m_MultiItemPanel;
  [SerializeField] GameObject[] m_MultiItemAttach = new GameObject[5];
  /// <summary>
  /// The multi layout has 5 slots and the max layout (below) has 10; the loops stop at these
  /// lengths.
  /// </summary>
  CSItemObject[] m_MultiItem = new CSItemObject[5];
  [SerializeField] CSPlayEffect m_MultiItemEffect;
  
  [SerializeField] GameObject m_MaxItemPanel;
  [SerializeField] GameObject[] m_MaxItemAttach = new GameObject[10];
  CSItemObject[] m_MaxItem = new CSItemObject[10];
  [SerializeField] CSPlayEffect m_MaxItemEffect;

  [SerializeField] CSPlayEffect m_Effect;

  [SerializeField] UILabel m_Note;

  System.Action m_CloseCallback;
  /// <summary>
  /// Captured in Awake and restored in Close, so a custom depth lasts for one display only.
  /// </summary>
  int m_InitDepth;
  
  void Awake()
  {
    s_instance = this;
    m_InitDepth = m_Panel.depth;
  }

  void Start () {
    CloseFinish();
  }

  void OnDestroy()
  {
    // Hides the item tooltip when this object is destroyed, but not while the application is
    // quitting.
    if (CSGameApplication.isQuitting == false)
      CSMessageItem.s_instance.OnMessageHide();
  }

  public void SetText(string Text)
  {
    m_Note.text = Text;
  }

  public void ShowItemPanel(System.Collections.ArrayList Data, System.Action CloseCallback = null ,int Depth = int.MaxValue, bool IsAddItem = true)
  {
    m_Note.text = string.Empty;

    // An empty list returns before anything is shown or stored.
    if (Data.Count == 0)
      return;

    m_Panel.gameObject.SetActive(true);
    CSUIsManager.s_SetChildList(gameObject, true);
    m_CloseCallback = CloseCallback;
    if (Depth != int.MaxValue)
      m_Panel.depth = Depth;

    m_ItemButton.gameObject.SetActive(false);

    // 1 reward uses the single panel, 2 to 5 use the multi panel, and 6 or more use the max panel
    // with the button lower, at -220.
    if (Data.Count == 1)
    {
      m_ItemPanel.SetActive(true);
      m_MultiItemPanel.SetActive(false);
      m_MaxItemPanel.SetActive(false);
      m_ItemButton.transform.localPosition = new Vector3(0, -110, 0);
      CSDatabase.RewardInfo Info = Data[0] as CSDatabase.RewardInfo;

      // With IsAddItem false, rewards are only shown and item data is left unchanged.
      if (IsAddItem)
        CSDatabase.instance.SetItemData(Info.m_ID, Info.m_Amount);

      m_Item = CSItemObject.CloneAndSetObject(m_Item, m_ItemPrefab, m_ItemAttach, false);
      SetItemData(Info, m_Item);

      m_ItemEffect.Play(PlayEnd, false, float.MaxValue, false);
    }
    else if (Data.Count <= 5)
    {
      m_ItemPanel.SetActive(false);
      m_MultiItemPanel.SetActive(true);
      m_MaxItemPanel.SetActive(false);
      m_ItemButton.transform.localPosition = new Vector3(0, -110, 0);

      if (IsAddItem)
      {
        for (int i = 0; i < Data.Count; ++i)
        {
          CSDatabase.RewardInfo Info = Data[i] as CSDatabase.RewardInfo;

          CSDatabase.instance.SetItemData(Info.m_ID, Info.m_Amount);
        }
      }

      for (int i = 0; i < Data.Count && i < m_MultiItem.Length; ++i)
      {
        CSDatabase.RewardInfo Info = Data[i] as CSDatabase.RewardInfo;

        m_MultiItem[i] = CSItemObject.CloneAndSetObject(m_MultiItem[i], m_ItemPrefab, m_MultiItemAttach[i], false);
        SetItemData(Info, m_MultiItem[i]);
      }

      // The effect length grows with the count: count × per-item delay + one item's time. 4 items
      // with a delay of 0.2 and a one time of 1 give 1.8.
      float EndTime = Data.Count * m_MultiItemEffect.m_DelayTime + m_MultiItemEffect.m_OneTime;
      m_MultiItemEffect.Play(PlayEnd, false, EndTime, false);
    }
    else
    {
      m_ItemPanel.SetActive(false);
      m_MultiItemPanel.SetActive(false);
      m_MaxItemPanel.SetActive(true);
      m_ItemButton.transform.localPosition = new Vector3(0, -220, 0);

      // Every reward is added, but only the first 10 get a slot; 12 rewards add 12 and show 10.
      if (IsAddItem)
      {
        for (int i = 0; i < Data.Count; ++i)
        {
          CSDatabase.RewardInfo Info = Data[i] as CSDatabase.RewardInfo;

          CSDatabase.instance.SetItemData(Info.m_ID, Info.m_Amount);
        }
      }

      for (int i = 0; i < Data.Count && i < m_MaxItem.Length; ++i)
      {
        CSDatabase.RewardInfo Info = Data[i] as CSDatabase.RewardInfo;
        m_MaxItem[i] = CSItemObject.CloneAndSetObject(m_MaxItem[i], m_ItemPrefab, m_MaxItemAttach[i], false);
        SetItemData(Info, m_MaxItem[i]);
      }

      float EndTime = Data.Count * m_MaxItemEffect.m_DelayTime + m_MaxItemEffect.m_OneTime;
      m_MaxItemEffect.Play(PlayEnd, false, EndTime, false);
    }

    m_Effect.Play(null, false, float.MaxValue, false);
    CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
  }

  void SetItemData(CSDatabase.RewardInfo Info, CSItemObject ItemObject)
  {
    ItemObject.m_ShowInit = true;
    ItemObject.NotShowEquipAmount();
    // Wires CSMessageItem.OverItem in, so hovering a reward shows its tooltip.
    ItemObject.ShowNewJigsawNumber(Info, true, CSMessageItem.s_instance.OverItem);
    // The amount label is forced on for these four coin IDs.
    if (Info.m_ID == "vcoin"
      || Info.m_ID == "gcoin"
      || Info.m_ID == "pcoin"
      || Info.m_ID == "ecoin")
      ItemObject.m_Amount.gameObject.SetActive(true);
  }

  void PlayEnd()
  {
    m_ItemButton.gameObject.SetActive(true);
  }

  public void ClickCloseItemPanel()
  {
    // The callback runs before the fade-out starts.
    if (m_CloseCallback != null)
      m_CloseCallback();

    Close();
  }

  void Close()
  {
    // CloseFinish deactivates and unregisters the panel when the fade ends; the depth is reset
    // immediately.
    CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    m_Panel.depth = m_InitDepth;
  }

  public void CloseFinish()
  {
    m_Panel.gameObject.SetActive(false);
    CSUIsManager.s_SetChildList(gameObject, false);
  }
}
