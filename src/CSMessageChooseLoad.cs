/*
 * A reusable OK/Cancel prompt. OnMessageDisplay closes the news panel if there is one, shows the
 * text at the given depth (default 140), stores both callbacks and registers the panel with
 * CSUIsManager. Each button hides the panel before running its own callback.
 */
using UnityEngine;

public class CSMessageChooseLoad : MonoBehaviour {

  public static CSMessageChooseLoad s_instance;
  public UIPanel m_Panel;
  public UILabel m_Message;
  System.Action m_ClickOK;
  System.Action m_ClickCancel;
  /// <summary>
  /// Captured in Awake and restored when ChangeColor is false.
  /// </summary>
  Color m_InitColor;
  void Awake()
  {
    s_instance = this;
    m_InitColor = m_Message.color;
  }

  void Start () {
    gameObject.SetActive(false);
  }

  public void OnMessageDisplay(string str, System.Action clickOK, System.Action clickCancel, bool ChangeColor, int depth = 140) {
    if (CSLoginPanel_News.s_instance != null)
      CSLoginPanel_News.s_instance.Close();
    m_Panel.gameObject.SetActive(true);
    m_Panel.depth = depth;

    if (ChangeColor)
      m_Message.color = Color.white;
    else
      m_Message.color = m_InitColor;

    m_Message.text = str;
    m_ClickOK = clickOK;
    m_ClickCancel = clickCancel;


    CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
    CSUIsManager.s_SetChildList(m_Panel.gameObject, true);
  }

  void Close()
  {
    CloseFinish();
  }


  public void CloseFinish() {
    m_Panel.gameObject.SetActive(false);
    CSUIsManager.s_SetChildList(m_Panel.gameObject, false);
  }

  public void ClickOK() {
    // Close runs before the callback, so a callback that reopens this prompt is not hidden right
    // afterwards.
    Close();
    if(m_ClickOK != null)
      m_ClickOK();
  }

  public void ClickCancel() {
    Close();
    if(m_ClickCancel != null)
      m_ClickCancel();
  }
}
