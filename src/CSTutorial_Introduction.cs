/*
 * Plays the opening introduction: each serialized dialogue item in turn, then dream data loading
 * and entry into the fighting interface. Items call ShowNext when they finish, and m_AccIndex
 * tracks which one comes next. After the last item, a loading screen appears and chained callbacks
 * run data initialization, basic-info loading and the fighting UI load.
 */
using UnityEngine;

public class CSTutorial_Introduction : MonoBehaviour
{
    [SerializeField]
    private CSTutorial_IntroductionItem[] m_ItemScript = null;
    [SerializeField]
    private float m_FateTime = 0.5f;
    [SerializeField]
    private float m_TextSpeed = 20.0f;
    private int m_AccIndex = 0;

    void Start()
    {
		CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleButton, null, true, 0);

        CSSceneManager.s_instance.gameObject.AddComponent<CSTutorialDream>();
        CSInterfaceBattleLoading.s_instance.SetVisible(false, string.Empty, false);

        // Direct mode makes the first item fade its cover out and end at once, which advances to
        // the second item with a normal fade-in.
        ShowNext(true);
    }

    void OnDestroy()
    {
        if (CSGameApplication.isQuitting == false)
            CSRoleAudio.s_instance.Stop();
    }

    public void ShowNext(bool IsDirect)
    {
        // m_AccIndex is one-based. With 3 items, calls 1 to 3 show items 0 to 2 and the fourth
        // call ends the introduction.
        ++m_AccIndex;
        if (m_AccIndex <= m_ItemScript.Length)
        {
            m_ItemScript[m_AccIndex - 1].Show("1100001", IsDirect, m_FateTime, m_TextSpeed);
        }
        else
        {
            ShowEnd();
        }
    }

    private void ShowEnd()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(true, string.Empty, false);
        // Invoked by method name after 0.2 seconds, so renaming InitDreamData would quietly stop
        // the chain.
        Invoke("InitDreamData", 0.2f);
    }

    private void InitDreamData()
    {
        CSTutorialDream.s_instance.InitData(InitDataFinish);
    }

    private void InitDataFinish()
    {
        CSUIsManager.s_Load_BasicInfo(OnInstObj);
    }

    private void OnInstObj(GameObject obj)
    {
		CSTutorialManager.Instance.Click (float.MaxValue);

        CSUIsManager.s_LoadMainUI("InterfaceFighting", "InterfaceMapGeneral", null);
    }
}
