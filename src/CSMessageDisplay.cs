/*
 * A timed toast: it shows text and hides itself through Invoke after the given seconds, 3 by
 * default.
 */
using UnityEngine;

public class CSMessageDisplay : MonoBehaviour {
  public static CSMessageDisplay s_instance;
  public UIPanel m_Panel;
  public UILabel m_Message;
  public UISprite m_BG;
  void Awake()
  {
    s_instance = this;
  }

  void Start () {
    gameObject.SetActive(false);
  }

  public void OnMessageDisplay(string str, float time = 3) {
    if (CSLoginPanel_News.s_instance != null)
      CSLoginPanel_News.s_instance.Close();
    // Cancels the pending hide of an earlier message, so that timer cannot close this one early.
    CancelInvoke();
    m_Panel.gameObject.SetActive(true);
    m_Message.text = str;
    // A time of -1 schedules the hide after float.MaxValue seconds, leaving the message up until
    // OnMessageHide is called.
    if (time == -1)
    {
      Invoke("OnMessageHide", float.MaxValue);
    }
    else
    {
      Invoke("OnMessageHide", time);
    }
  }

  public void OnMessageHide()
  {
    m_Panel.gameObject.SetActive(false);
    CancelInvoke();
  }

  public void ShowBG()
  {
    m_BG.gameObject.SetActive(true);
  }
}
