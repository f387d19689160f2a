/*
 * A rating prompt behind several gates. Start reads the saved state from the PlayerPrefs key
 * "FinishEvaluation". OnMessageDisplay shows the panel only when CheckCanShow passes. Each of the
 * three click handlers hides it, marks it finished and saves that, so later calls return early.
 */
using UnityEngine;

public class CSMessageEvaluation : MonoBehaviour {

  public static CSMessageEvaluation s_instance;

  bool m_FinishEvaluation;
  string m_Version;
  void Awake()
  {
    s_instance = this;
  }

  void Start() {
    gameObject.SetActive(false);
    // The stored value is comma-separated: a first field of "1" means finished, and an optional
    // second field is a version. A version different from the current one resets finished to
    // false.
    string Data = PlayerPrefs.GetString("FinishEvaluation", "0"); 
    string[] Args = Data.Split(new string[] { "," }, System.StringSplitOptions.None);
    if(Args.Length != 0)
      m_FinishEvaluation = Args[0] == "1";

    if (Args.Length > 1)
    {
      m_Version = Args[1];
      if (CSSceneManager.s_instance.m_Version.Equals(m_Version) == false)
        m_FinishEvaluation = false;
    }
  }

  /// <summary>
  /// Needs all of these: m_IsFive set, not finished, both URLs non-empty, no tutorial running,
  /// tutorial 21 finished, and no "InterfaceMessageUnlock" UI open.
  /// </summary>
  bool CheckCanShow()
  {
    if (CSSceneManager.s_instance.m_IsFive == false)
      return false;

    if (m_FinishEvaluation == true)
      return false;

    if (string.IsNullOrEmpty(CSSceneManager.s_instance.m_FiveStarUrl))
      return false;

    if (string.IsNullOrEmpty(CSSceneManager.s_instance.m_TucaoUrl))
      return false;

    if (CSTutorialManager.Instance.IsInTutorial() == true)
      return false;
    if (CSTutorialManager.Instance.CheckIsFinish(21) == false)
      return false;
    if (CSUIsManager.s_FindChildUI("InterfaceMessageUnlock") != null)
      return false;
    return true;
  }

  public void OnMessageDisplay() {
    if (CheckCanShow() == false)
      return;

    gameObject.SetActive(true);
    CSUIsManager.s_SetChildList(gameObject, true);
  }

  void Click_NoWay()
  {
    FinishEvaluation_Version();
  }

  void Click_Tucao() 
  {
    Debug.Log("open url:" + CSSceneManager.s_instance.m_TucaoUrl);
    Application.OpenURL(CSSceneManager.s_instance.m_TucaoUrl);
    FinishEvaluation_Version();
  }

  void Click_Move() {
    Debug.Log("open url:" + CSSceneManager.s_instance.m_FiveStarUrl);
    Application.OpenURL(CSSceneManager.s_instance.m_FiveStarUrl);
    FinishEvaluation_Version();
  }

  /// <summary>
  /// Saving "1" keeps the finished state across restarts.
  /// </summary>
  void FinishEvaluation_Version()
  {
    gameObject.SetActive(false);
    m_FinishEvaluation = true;
    PlayerPrefs.SetString("FinishEvaluation", "1");
  }
}
