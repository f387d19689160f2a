/*
 * A single-button message panel: OnMessageDisplay shows text with an optional OK callback, color
 * and depth, and ClickOK hides it and then runs the callback.
 */
using UnityEngine;

public class CSMessageClick : MonoBehaviour {

  public static CSMessageClick s_instance;
  public UIPanel m_Panel;
  public UILabel m_Message;
  /// <summary>
  /// Depth from the scene, restored whenever no depth is passed.
  /// </summary>
  int m_InitDepth;
  System.Action m_ClickOK;
  Color m_InitColor;
  void Awake()
  {
    s_instance = this;
    m_InitDepth = m_Panel.depth;
    m_InitColor = m_Message.color;
  }

  void Start () {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// A Depth of int.MaxValue means "use the initial depth", so a custom depth from one call does
  /// not carry over to the next.
  /// </summary>
  public void OnMessageDisplay(string str, System.Action clickOK = null, bool ChangeColor = true, int Depth = int.MaxValue) {
    if (CSLoginPanel_News.s_instance != null)
      CSLoginPanel_News.s_instance.Close();
    m_Panel.gameObject.SetActive(true);
    // Alpha is reset to 1 so a panel faded earlier shows fully.
    m_Panel.alpha = 1;

    if (ChangeColor)
      m_Message.color = Color.white;
    else
      m_Message.color = m_InitColor;

    m_Message.text = str;
    m_ClickOK = clickOK;
    if (Depth != int.MaxValue)
      m_Panel.depth = Depth;
    else
      m_Panel.depth = m_InitDepth;
    CSUIsManager.s_SetChildList(m_Panel.gameObject, true);
  }

  public void ClickOK() {
    Close();
    if(m_ClickOK != null)
      m_ClickOK();
  }

  void Close() {
    CloseFinish();
  }

  public void CloseFinish() {
    m_Panel.gameObject.SetActive(false);
    CSUIsManager.s_SetChildList(m_Panel.gameObject, false);
  }
}
