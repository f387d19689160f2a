/*
 * A queue of drop notifications. AddItem updates item and coin data at once and appends the
 * reward. If nothing is playing, it shows the object and starts Play at index 0. Play shows the
 * reward at m_AccIndex, advances the index and runs the effect, whose end calls PlayEnd. PlayEnd
 * plays the next queued reward, or hides the object and clears the list. Three rewards added in
 * quick succession play as 0, 1, 2, and then the list is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSMessageItemAdd : MonoBehaviour {
  public static CSMessageItemAdd s_instance;
  [SerializeField] UIPanel m_Panel;
  [SerializeField] GameObject m_ItemPrefab;
  [SerializeField] GameObject m_ItemAttach;
  [SerializeField] UILabel m_Descripte;
  [SerializeField] CSPlayEffect m_Effect;
  CSItemObject m_ItemObject;
  public List<CSDatabase.RewardInfo> m_RewaedList = new List<CSDatabase.RewardInfo>();
  bool m_IsPlay;
  /// <summary>
  /// Index of the next reward to play; reset to 0 only when a new sequence starts.
  /// </summary>
  int m_AccIndex;
  void Awake()
  {
    s_instance = this;
  }

  void Start()
  {
    m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemAttach, false);
    gameObject.SetActive(false);
  }

  public void AddItem(CSRespondData.Reward Rewaed)
  {
    CSDatabase.instance.SetItemData(Rewaed.id, Rewaed.amount);
    CSDatabase.instance.SetCoinData(Rewaed.id, Rewaed.amount, "Add drop item");
    m_RewaedList.Add(CSDatabase.NewRewardInfo(Rewaed));
    if (m_IsPlay == false)
    {
      gameObject.SetActive(true);
      m_AccIndex = 0;
      Play();
    }
  }

  void Play()
  {
    CSDatabase.RewardInfo Rewaed = m_RewaedList[m_AccIndex];
    m_ItemObject.SetData(Rewaed.m_ID, 0, null, null, false, false, false);

    //Message
    string Descripte = Localization.Get("DropAddValue");
    CSDatabase.ItemInfo Item = CSDatabase.instance.GetItemInfoById(Rewaed.m_ID);
    // Without item info, "##" is removed; "@@" always becomes the amount.
    Descripte = (Item == null) ? Descripte.Replace("##", string.Empty) : Descripte.Replace("##", "[00FF00]<" + Item.m_name + ">[-]");
    Descripte = Descripte.Replace("@@", Rewaed.m_Amount.ToString());
    m_Descripte.text = Descripte;

    CSUIsManager.s_PanelEffect(m_Panel, true, null, true);

    
    m_AccIndex++;
    m_IsPlay = true;
    m_Effect.Play(PlayEnd, false, float.MaxValue, true);
  }

    void PlayEnd()
    {
      m_IsPlay = false;
      if (m_AccIndex < m_RewaedList.Count)
      {
        Play();
      }
      else
      {
        gameObject.SetActive(false);
        m_RewaedList.Clear();
      }
    }

    /// <summary>
    /// Stops at once; clearing the queue and the playing flag makes the next AddItem start a fresh
    /// sequence.
    /// </summary>
    public void DirectHide()
    {
      m_IsPlay = false;
      gameObject.SetActive(false);
      m_RewaedList.Clear();
    }
}
