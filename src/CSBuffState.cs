/*
 * Tracks one buff on one fighter and mirrors it in the in-game buff bar. init maps a BUFF_TYPE
 * value to an effect index and marks the buff unused. Use looks up that effect, claims an icon
 * slot on the role's CSUIBuffController and can start a countdown. Run advances the countdown
 * while the game state is GAMEING and calls End at zero, and End frees the icon slot. A repeated
 * Use on an active buff only restarts its countdown.
 */
using UnityEngine;

//人物狀態類別
using System;


//-----------------------------------------------
// Buff 狀態類別
[System.Serializable]
public class CSBuffState {

    public string m_Name;       //狀態名稱

    private ROLE_TYPE m_RoleType;    //角色類別

    public bool m_IsUse;    //是否使用
    public bool m_IsTimer;      //是否有計時器

    /// <summary>
    /// Index passed to GetSkillEffectTypeByIndex in Use; set by init's switch.
    /// </summary>
    private int m_EffectType;   //Buff類別

    /// <summary>
    /// Full duration from the last Use, the denominator of the remaining-time fraction shown on the
    /// icon.
    /// </summary>
    private float m_needTime;          // 需求時間
    /// <summary>
    /// Seconds left; counted down by Run.
    /// </summary>
    private float m_UseTimer;         // 計時器

    //圖示的Index
    private int m_UIBuffIndex;

    //圖示的Controller
    private CSUIBuffController m_UIBuffController;

    public CSBuffState()
    { }
    //-----------------------------------------------
    public void init(ROLE_TYPE type, int buffType)
    {
        m_RoleType = type;

        BUFF_TYPE buff = ((BUFF_TYPE)buffType);

        // Gives the enum member's name, or the bare number when buffType matches no member.
        m_Name = buff.ToString();
        // Types missing from this switch leave m_EffectType unchanged, which is 0 on a fresh
        // instance.
        switch (buffType)
        {
            //  基礎上升
            case (int)BUFF_TYPE.BASE_STR_HIGHER:
                {
                    m_EffectType = 4;
                }
                break;
            case (int)BUFF_TYPE.BASE_HP_HIGHER:
                {
                    m_EffectType = 5;
                }
                break;
            case (int)BUFF_TYPE.BASE_KNOCK_HIGHER:
                {
                    m_EffectType = 6;
                }
                break;
            case (int)BUFF_TYPE.BASE_STAMINA_HIGHER:
                {
                    m_EffectType = 7;
                }
                break;
            case (int)BUFF_TYPE.BASE_TECH_HIGHER:
                {
                    m_EffectType = 8;
                }
                break;
            case (int)BUFF_TYPE.BASE_COUNTERATTACK_HIGHER:
                {
                    m_EffectType = 11;
                }
                break;
            case (int)BUFF_TYPE.BASE_DODGE_HIGHER:
                {
                    m_EffectType = 14;
                }
                break;

            //  基礎下降
            case (int)BUFF_TYPE.BASE_STR_LOWER:
                {
                    m_EffectType = 15;
                }
                break;
            case (int)BUFF_TYPE.BASE_COUNTERATTACK_LOWER:
                {
                    m_EffectType = 17;
                }
                break;
            case (int)BUFF_TYPE.BASE_TECH_LOWER:
                {
                    m_EffectType = 18;
                }
                break;
            case (int)BUFF_TYPE.BASE_STAMINA_LOWER:
                {
                    m_EffectType = 19;
                }
                break;

            //  技能傷害
            case (int)BUFF_TYPE.SKILL_DAMAGE_HIGHER:
                {
                    m_EffectType = 22;
                }
                break;
            case (int)BUFF_TYPE.SKILL_DAMAGE_LOWER:
                {
                    m_EffectType = 23;
                }
                break;
            case (int)BUFF_TYPE.BASE_ACTION_HIGHER:
                {
                    m_EffectType = 32;
                }
                break;
            case (int)BUFF_TYPE.BASE_ACTION_LOWER:
                {
                    m_EffectType = 33;
                }
                break;
            //前次攻擊結果
            case (int)BUFF_TYPE.LAST_ATK_NOT_HURT:
                {
                    m_EffectType = 34;
                }
                break;
            
            //上上次攻擊結果
            case (int)BUFF_TYPE.LAST_LAST_ATK_NOT_HURT:
                {
                    m_EffectType = 35;
                }
                break;
            
            //前次攻擊結果
            case (int)BUFF_TYPE.LAST_ATK_GOOD_HURT:
                {
                    m_EffectType = 36;
                }
                break;
            
            //上上次攻擊結果
            case (int)BUFF_TYPE.LAST_LAST_ATK_GOD_HURT:
                {
                    m_EffectType = 37;
                }
                break;
            
            //全滿回復
            case (int)BUFF_TYPE.ALL_MAX_HP_MAX_MP:
                {
                    m_EffectType = 38;
                }
                break;
            
            //對方活/技能防禦
            case (int)BUFF_TYPE.OPPONENT_ACTION_BLOCK_HIT_DATA:
                {
                    m_EffectType = 39;
                }
                break;

            //對方計量槽降低
            case (int)BUFF_TYPE.OPPONENT_MP_LOWER:
                {
                    m_EffectType = 40;
                }
                break;
            //對方攻擊計量槽降低
            case (int)BUFF_TYPE.OPPONENT_ACTION_ATK_MP_LOWER:
                {
                    m_EffectType = 41;
                }
                break;
        }

        // The buff has no effect until Use is called.
        m_IsUse = false;
        m_needTime = 0;
    }
    //-----------------------------------------------
    public void Run()
    {
        // The countdown is frozen whenever the game state is not GAMEING, so time spent in any
        // other state does not count.
        if (CSGameManager.s_GameState == GAMESTATE.GAMEING)
        {
            if (m_IsUse && m_IsTimer)
            {
                // Example: with needTime 10, after 4 seconds the icon receives 0.6. The buff ends
                // on the first call after the timer reaches zero or below.
                if (m_UseTimer > 0)
                {
                    m_UseTimer -= Time.deltaTime;
                    m_UIBuffController.SetUseTime(m_UIBuffIndex, (m_UseTimer / m_needTime));
                }
                else
                {
                    End();
                }
            }
        }
    }
    //-----------------------------------------------
    /// <summary>
    /// 使用
    /// </summary>
    public void Use(float needTime)
    {
        // The timer is reset before the active check, so a second Use on a live buff replaces its
        // remaining time rather than adding to it.
        m_needTime = needTime;
        m_UseTimer = needTime;

        if (m_IsUse)
        {
            // An active buff keeps its existing icon slot; no new slot is claimed.
            m_UIBuffController.SetUseTime(m_UIBuffIndex, needTime);
            return;
        }

        CSDatabase.SkillEffectType effect = CSDatabase.instance.GetSkillEffectTypeByIndex(m_EffectType);
        // If no effect exists for the index, the buff stays unused and Run ignores it.
        if (effect != null)
        {
            m_IsUse = true;

            // Picks the controller at the role type's numeric value in m_Buff; if the interface is
            // absent, the controller from an earlier Use is kept.
            if (CSInterfaceGame.s_Instance != null)
                m_UIBuffController = CSInterfaceGame.s_Instance.m_Buff[(int)m_RoleType];

            m_UIBuffIndex = m_UIBuffController.Use(effect.m_Icon, needTime);

            // A needTime of 0 or less, or a negative slot index from the controller, leaves the
            // countdown off, so the buff lasts until End is called directly.
            if (needTime > 0 && m_UIBuffIndex >= 0)
                m_IsTimer = true;
        }
    }
    //-----------------------------------------------
    /// <summary>
    /// 結束
    /// </summary>
    public void End()
    {
        // Calling End on an unused buff has no effect.
        if (m_IsUse)
        {
            m_IsUse = false;
            m_IsTimer = false;
            m_UseTimer = 0;
            m_needTime = 0;

            m_UIBuffController.End(m_UIBuffIndex);
        }
    }
}
