/*
 * Controls the in-battle pause panel. While paused it holds the time scale at zero, and its
 * buttons resume, leave the battle, switch the command mode or toggle control prompts. SetEnable
 * opens and closes the panel and syncs the checkboxes with CSCommandManager's shared state.
 * Several handlers also advance the BattleButton tutorial when it is running.
 */
using UnityEngine;

public class CSInterfaceGamePause : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ChangeCommand;
    [SerializeField]
    private UISprite m_BgUseGesture;
    [SerializeField]
    private UISprite m_IconUseGesture;
    [SerializeField]
    private UISprite m_BgUseRocker;
    [SerializeField]
    private UISprite m_IconUseRocker;
    [SerializeField]
    private UISprite m_BgUseButton;
    [SerializeField]
    private UISprite m_IconUseButton;
    [SerializeField]
    private UISprite m_BgUseCatPaw;
    [SerializeField]
    private UISprite m_IconUseCatPaw;
    [SerializeField]
    private UISprite m_BgShowPrompt;
    [SerializeField]
    private UISprite m_IconShowPrompt;
    [SerializeField]
    private UISprite m_BgHidePrompt;
    [SerializeField]
    private UISprite m_IconHidePrompt;

    bool m_IsPause = false;

    /// <summary>
    /// Each frame re-applies a time scale of zero if something else restored it during the pause.
    /// When not paused, an active panel deactivates itself, which also stops these checks.
    /// </summary>
    private void Update()
    {
        if (m_IsPause)
        {
            if (Time.timeScale != 0)
            {
                CSSceneManager.s_instance.TimeScaleController(0);
            }
        }
        else
        {
            if (gameObject.activeSelf)gameObject.SetActive(false);
        }
    }
    public void SetEnable(bool isEnable)
    {
        m_IsPause = isEnable;
        gameObject.SetActive(isEnable);
        // Checkboxes are rebuilt from the shared command state and prompt flag each time the panel
        // opens, and the command sub-panel starts closed.
        IconUseCommand(CSCommandManager.s_CommandState);
        IconPrompt(CSCommandManager.s_Prompt);
        m_ChangeCommand.SetActive(false);

        // Opening the pause panel during the BattleButton tutorial moves that tutorial on a step.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.DoTutorial();
        }
         
    }    

    public void ClickContinue()
    {
        m_IsPause = false;
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.Click();
        }
        // Time is restored before the pause event is cleared and the panel is closed, because
        // Update would otherwise keep forcing the time scale to zero.
        CSSceneManager.s_instance.TimeScaleController(1);
        CSGameManager.s_instance.OnGamePauseEvent(false);
        SetEnable(false);
    }
    void ClickLeave()
    {
        m_IsPause = false;
        // Time is unfrozen before leaving. A LEAVE result is reported only if the game interface
        // still exists, and a Quit failure is logged only if the analytics instance exists.
        CSSceneManager.s_instance.TimeScaleController(1);
        CSGameManager.s_instance.OnGameLeaveEvent("");
        if (CSInterfaceGame.s_Instance != null)
        {
            ReportPvEResultC2S.Send(CSGameManager.s_ChapterData, (int)PV_TYPE.LEAVE, CSInterfaceGame.s_Instance.GetNowRoleProp(), CSInterfaceGame.s_Instance.GetNowNPCProp());
        }
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnFailed(CSGameManager.s_ChapterData.m_ID.ToString(), "Quit");
        }
    }
    void ClickChangeCommand()
    {
        // Each click flips the command sub-panel between shown and hidden.
        m_ChangeCommand.SetActive(!m_ChangeCommand.activeSelf);

        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();
        }
    }
    void ClickModeGesture()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.Gesture, true);
        IconUseCommand(COMMAND_STATE.Gesture);
    }
    void ClickModeRocker()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.Rocker, true);
        IconUseCommand(COMMAND_STATE.Rocker);
    }
    void ClickModeButton()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.Button, true);
        IconUseCommand(COMMAND_STATE.Button);
    }
    void ClickModeCatPaw()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.CatPaw, true);
        IconUseCommand(COMMAND_STATE.CatPaw);

        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();

            
        }
    }
    void IconUseCommand(COMMAND_STATE state)
    {
        // Only the gesture and cat-paw marks are set here, so choosing Rocker or Button clears
        // both of them.
        m_IconUseGesture.gameObject.SetActive(state == COMMAND_STATE.Gesture);
        m_IconUseCatPaw.gameObject.SetActive(state == COMMAND_STATE.CatPaw);

        m_BgUseGesture.spriteName = CSGlobalScript.s_GetCheckbox(state == COMMAND_STATE.Gesture);
        m_BgUseCatPaw.spriteName = CSGlobalScript.s_GetCheckbox(state == COMMAND_STATE.CatPaw);
    }
    void ClickShowPrompt()
    {
        IconPrompt(true);
    }
    void ClickHidePrompt()
    {
        IconPrompt(false);
    }
    void IconPrompt(bool isShow)
    {
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.RockerPromptActive(isShow);
            CSInterfaceGame.s_Instance.ButtonPromptActive(isShow);
            CSInterfaceGame.s_Instance.CatPawPromptActive(isShow);
        }

        // The choice is stored in CSCommandManager.s_Prompt, so the next SetEnable shows it again.
        // The show and hide checkboxes are always set to opposite states.
        CSCommandManager.s_Prompt = isShow;
        m_IconShowPrompt.gameObject.SetActive(isShow);
        m_IconHidePrompt.gameObject.SetActive(!isShow);

        m_BgShowPrompt.spriteName = CSGlobalScript.s_GetCheckbox(isShow);
        m_BgHidePrompt.spriteName = CSGlobalScript.s_GetCheckbox(!isShow);
    }
}
