// The AI of a fighter (the opponent always, the player in auto fight): picks its commands from the CSAI row of the
// AIBehavior table, by the row's probabilities, reacting to the opponent's attacks; the role's Update runs it.
using System.Collections.Generic;
using UnityEngine;

public class CSAICommand
{
    // What the opponent does in the tutorial.
    public enum INTUTORIAL
    {
        NONE,
        BLOCK,
    }

    public bool m_First;
    public INTUTORIAL m_InTutorial;

    CSRoleStateManager m_Role;
    CSRoleStateManager m_Opponent;
    CSAI m_AI;
    float m_IdleTimer;
    float m_DetectTimer;
    float m_DefenseTimer;
    bool m_Defending;
    int m_OpponentState;
    List<int> m_Combination = new List<int>();

    public void Init(CSRoleStateManager Role, CSRoleStateManager Opponent)
    {
        m_Role = Role;
        m_Opponent = Opponent;
        m_First = false;
        m_InTutorial = INTUTORIAL.NONE;
        ResetAIBehavior();
    }

    // The row: the opponent's AIType (the default row when it has none), the player's auto mode and fist.
    public void ResetAIBehavior()
    {
        string id;
        if (m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            id = CSGlobalScript.s_FightAIType(CSDataCenter.s_FightMode, CSDataCenter.s_FightFist, CSDatabase.AIBehaviorMode.Real).ToString();
        }
        else if (CSGameManager.s_FightingNpcInfo != null && !string.IsNullOrEmpty(CSGameManager.s_FightingNpcInfo.AIType))
        {
            id = CSGameManager.s_FightingNpcInfo.AIType;
        }
        else
        {
            id = CSGlobalScript.s_FightAIType(CSDatabase.FIGHTMODE.ATTACK, CSDatabase.FISTTYPE.JAB, CSDatabase.AIBehaviorMode.Real).ToString();
        }
        m_AI = CSReadAIBehavior.s_instance.GetDataByID(id);
        GameStartRun();
    }

    public void GameStartRun()
    {
        m_IdleTimer = 0;
        m_DetectTimer = 0;
        m_DefenseTimer = 0;
        m_Defending = false;
        m_OpponentState = (int)ROLE_STATE.NONE;
        m_Combination.Clear();
    }

    public void ClearCombination()
    {
        m_Combination.Clear();
    }

    // The fighter entered a state: anything but a punch or idle breaks the combination.
    public void OnReceiveCommandDoFirst(int StateID)
    {
        if (StateID != (int)ROLE_STATE.IDLE && !IsPunch(StateID))
        {
            m_Combination.Clear();
        }
    }

    public void OnReceiveCommandDoLast(int StateID)
    {
        if (StateID == (int)ROLE_STATE.BLOCK)
        {
            m_Defending = false;
        }
    }

    // Back in idle: the wait before the next choice starts again.
    public void OnRunCommand()
    {
        m_IdleTimer = 0;
    }

    bool IsActive()
    {
        return m_Role.m_RoleType != ROLE_TYPE.PLAYER || CSGameManager.s_InAutoFight;
    }

    static bool IsPunch(int StateID)
    {
        return StateID == (int)ROLE_STATE.JAB || StateID == (int)ROLE_STATE.HOOK || StateID == (int)ROLE_STATE.UPPER;
    }

    // Once a frame.
    public void Run()
    {
        if (m_Role == null || CSGameManager.s_GameState != GAMESTATE.GAMEING || !IsActive())
        {
            return;
        }
        if (!m_First)
        {
            m_First = true;
            GameStartRun();
        }

        // A block of the AI's own is held for its time (in the tutorial, as long as it asks for it).
        int state = m_Role.CurrentStateIndex;
        if (state == (int)ROLE_STATE.BLOCK)
        {
            if (m_Defending)
            {
                m_DefenseTimer -= Time.deltaTime;
                if (m_DefenseTimer <= 0 && (m_InTutorial != INTUTORIAL.BLOCK || !CSTutorialManager.Instance.IsInTutorial()))
                {
                    m_Role.m_IsInBlock = false;
                }
            }
            return;
        }

        if (m_Role.m_RoleType != ROLE_TYPE.PLAYER && CSTutorialManager.Instance.IsInTutorial())
        {
            if (m_InTutorial == INTUTORIAL.BLOCK && state == (int)ROLE_STATE.IDLE)
            {
                Defend(0);
            }
            return;
        }
        if (m_AI == null)
        {
            return;
        }

        // The next punch of the combination, queued behind the one running.
        if (m_Combination.Count > 0 && (state == (int)ROLE_STATE.IDLE || IsPunch(state)) && m_Role.m_AttackList.Count < 2)
        {
            Punch(m_Combination[0]);
            m_Combination.RemoveAt(0);
            return;
        }

        // A new attack of the opponent: answered by the passive probabilities.
        m_DetectTimer += Time.deltaTime;
        if (m_DetectTimer >= m_AI.m_Frequency_Detect)
        {
            m_DetectTimer = 0;
            int opponent = m_Opponent.CurrentStateIndex;
            bool newAttack = (IsPunch(opponent) || opponent == (int)ROLE_STATE.SKILL) && opponent != m_OpponentState;
            m_OpponentState = opponent;
            if (newAttack && state == (int)ROLE_STATE.IDLE)
            {
                Choose(m_AI.m_Probability_Passive);
                return;
            }
        }

        if (state == (int)ROLE_STATE.IDLE)
        {
            m_IdleTimer += Time.deltaTime;
            if (m_IdleTimer >= m_AI.m_Frequency_Idle)
            {
                m_IdleTimer = 0;
                Choose(m_AI.m_Probability_Normal);
            }
        }
    }

    void Choose(CSProbability Probability)
    {
        int total = Probability.Attack + Probability.Dodge + Probability.Defense;
        if (total <= 0)
        {
            return;
        }
        int roll = Random.Range(0, total);
        if (roll < Probability.Attack)
        {
            Attack();
        }
        else if (roll < Probability.Attack + Probability.Dodge)
        {
            m_Role.ChangeState((int)ROLE_STATE.DODGE, Side());
        }
        else
        {
            Defend(Random.Range(m_AI.m_Continued_Defense.m_Min, m_AI.m_Continued_Defense.m_Max + 1));
        }
    }

    void Defend(float Seconds)
    {
        m_Role.ChangeState((int)ROLE_STATE.BLOCK);
        if (m_Role.CurrentStateIndex == (int)ROLE_STATE.BLOCK)
        {
            m_Defending = true;
            m_DefenseTimer = Seconds;
        }
    }

    // A skill that is ready, else one of the row's combinations (by their probabilities).
    void Attack()
    {
        for (int i = 0; i < m_Role.m_RoleData.m_SkillData.Length; i++)
        {
            if (m_Role.m_RoleData.m_SkillData[i].m_CanUseSkill && m_Role.CheckCanUseSkill() && i < m_Role.m_RoleData.m_BattleSkill.Count)
            {
                CSGameManager.s_instance.m_NowBattleSkill = m_Role.m_RoleData.m_BattleSkill[i];
                CSGameManager.s_instance.m_NowBattleSkill.Play();
                return;
            }
        }

        int total = 0;
        foreach (CSCombinationCommand combination in m_AI.m_Combination)
        {
            total += combination.m_Probability;
        }
        if (total <= 0)
        {
            return;
        }
        int roll = Random.Range(0, total);
        foreach (CSCombinationCommand combination in m_AI.m_Combination)
        {
            if (roll < combination.m_Probability)
            {
                m_Combination.Clear();
                foreach (int fist in combination.m_Boxing)
                {
                    if (fist != (int)CSDatabase.FISTTYPE.NONE)
                    {
                        m_Combination.Add(fist);
                    }
                }
                if (m_Combination.Count > 0)
                {
                    Punch(m_Combination[0]);
                    m_Combination.RemoveAt(0);
                }
                return;
            }
            roll -= combination.m_Probability;
        }
    }

    // A fist of the table (CSDatabase.FISTTYPE) as the attack state.
    void Punch(int Fist)
    {
        int state = (int)ROLE_STATE.JAB;
        if (Fist == (int)CSDatabase.FISTTYPE.HOOK)
        {
            state = (int)ROLE_STATE.HOOK;
        }
        else if (Fist == (int)CSDatabase.FISTTYPE.UPPER)
        {
            state = (int)ROLE_STATE.UPPER;
        }
        m_Role.ChangeState(state, Side());
    }

    static System.Collections.Hashtable Side()
    {
        return Random.Range(0, 2) == 0 ? CSGlobalScript.s_LeftDefaultParameter : CSGlobalScript.s_RightDefaultParameter;
    }
}
