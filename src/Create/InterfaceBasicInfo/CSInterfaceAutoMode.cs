/*
 * Lets the player pick the auto-battle fight mode and fist type, both kept in CSDataCenter
 * statics. Show runs a quarter second after Start: it sets visibility from CSGlobalScript, fills
 * labels and icons from the current values and closes both option lists. Opening either list first
 * closes both. Picking an option closes its list, stores the value, refreshes its label and icon,
 * and resets AI behavior once a game is past GAME_INIT. During the BattleAI tutorial, some of
 * these clicks also advance the tutorial.
 */
using UnityEngine;

public class CSInterfaceAutoMode : MonoBehaviour
{
    [SerializeField] UISprite m_ModeOption;
    [SerializeField] UILabel m_ModeOptionText;
    [SerializeField] UISprite m_ModeIcon;

    [SerializeField] UISprite m_FistOption;
    [SerializeField] UILabel m_FistOptionText;
    [SerializeField] UISprite m_FistIcon;

    void Start()
    {
        // Called by name through Invoke, so renaming Show breaks this delay.
        Invoke("Show", 0.25f);
    }

    public void Show()
    {
        // If the display check fails, the object is deactivated, but the label and icon setup
        // below still runs.
        gameObject.SetActive(CSGlobalScript.s_FightModeDisplay(2));

        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);

        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);

        m_ModeOption.gameObject.SetActive(false);
        m_FistOption.gameObject.SetActive(false);
    }

    public void ClickFightMode()
    {
        // Both lists are closed first, so the check below always passes and repeat clicks keep the
        // list open rather than toggling it.
        CloseMode();
        CloseFist();

        if (!m_ModeOption.gameObject.activeSelf)
        {
            m_ModeOption.gameObject.SetActive(true);
        }
        // Advances the tutorial with Click(float.MaxValue) followed by DoTutorial(null), only when
        // the current tutorial step is BattleAI.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
    }

    public void ClickFightFist()
    {
        CloseMode();
        CloseFist();

        if (!m_FistOption.gameObject.activeSelf)
        {
            m_FistOption.gameObject.SetActive(true);
        }

        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
    }

    void CloseMode()
    {
        if (m_ModeOption.gameObject.activeSelf)
        {
            m_ModeOption.gameObject.SetActive(false);
        }
    }

    void CloseFist()
    {
        if (m_FistOption.gameObject.activeSelf)
        {
            m_FistOption.gameObject.SetActive(false);
        }
    }

    //------ mode ------
    public void ClickFightMode_Attack()
    {
        // Among the mode options, only Attack advances the BattleAI tutorial, and it does so after
        // the new mode is applied.
        CloseMode();

        CSDataCenter.s_FightMode = CSDatabase.FIGHTMODE.ATTACK;
        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        InGameResetAI();

        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
    }
    /// <summary>
    /// Unlike Attack, Dodge and Defense do not touch the tutorial.
    /// </summary>
    public void ClickFightMode_Dodge()
    {
        CloseMode();

        CSDataCenter.s_FightMode = CSDatabase.FIGHTMODE.DODGE;
        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        InGameResetAI();
    }
    public void ClickFightMode_Defense()
    {
        CloseMode();

        CSDataCenter.s_FightMode = CSDatabase.FIGHTMODE.DEFENSE;
        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        InGameResetAI();
    }

    //------ fist ------
    public void ClickFightFist_Jab()
    {
        // Jab and Hook do not touch the tutorial.
        CloseFist();

        CSDataCenter.s_FightFist = CSDatabase.FISTTYPE.JAB;
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);
        InGameResetAI();
    }
    public void ClickFightFist_Hook()
    {
        CloseFist();

        CSDataCenter.s_FightFist = CSDatabase.FISTTYPE.HOOK;
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);
        InGameResetAI();
    }
    public void ClickFightFist_Upper()
    {
        // Upper advances the tutorial before applying the choice, the reverse of Attack's order.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }

        CloseFist();

        CSDataCenter.s_FightFist = CSDatabase.FISTTYPE.UPPER;
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);
        InGameResetAI();
    }

    //------ AI ------
    void InGameResetAI()
    {
        // Skips the reset while the game is still initializing or no game manager exists.
        if (CSGameManager.s_GameState != GAMESTATE.GAME_INIT && CSGameManager.s_instance != null)
        {
            CSGameManager.s_instance.ResetAIBehavior();
        }
    }
}
