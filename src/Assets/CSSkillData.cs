/*
 * Holds one skill slot for a role, together with its cooldown timer. Init must run before the
 * effect properties are read: it looks up the skill by m_SkillID, clears the timer and the
 * usability flag, and fetches the cooldown, damage, cost, success and HP-less effects for
 * m_RoleType.
 */
using UnityEngine;


[System.Serializable]
public class CSSkillData
{
    public ROLE_TYPE m_RoleType;
    public int m_Index;
    public string m_SkillID;

    private int m_SkillLvRe = 0;

    private float m_SkillUseTimer = 0;
    public float SkillUseTimer
    {
        get
        {
            return m_SkillUseTimer;
        }
        set
        {
            m_SkillUseTimer = value;
        }
    }

    public bool m_CanUseSkill = false;
    public CSDatabase.SkillInfo m_SkillInfo;

    public CSDatabase.SkillEffect m_SkillEffectDamage { get; private set; }
    public CSDatabase.SkillEffect m_SkillEffectCost { get; private set; }
    public CSDatabase.SkillEffect m_SkillEffectSuccess { get; private set; }
    public CSDatabase.SkillEffect m_SkillEffectHpLess { get; private set; }
    public CSDatabase.SkillEffect m_SkillEffectCdTime { get; private set; }

    /// <summary>
    /// Fraction of the cooldown covered by the timer: a timer of 1.5 against a cooldown value of 3
    /// gives 0.5. With no cooldown effect it reports 1.
    /// </summary>
    public float PercentSkillCdTime
    {
        get
        {
            if (m_SkillEffectCdTime != null)
            {
                return SkillUseTimer / m_SkillEffectCdTime.m_value;
            }
            return 1;
        }
    }

    public void Init()
    {

        m_SkillInfo = CSDatabase.instance.GetSkillInfoById(m_SkillID);

        m_CanUseSkill = false;
        m_SkillUseTimer = 0;

        // If the skill is not found, the effect properties keep their previous values: null on a
        // fresh object, or whatever an earlier Init set.
        if (m_SkillInfo != null)
        {
            m_SkillEffectCdTime = m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.CDTime);
            m_SkillEffectDamage = m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.Damage);
            m_SkillEffectCost = m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.Cost);
            m_SkillEffectSuccess = m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.Success);
            m_SkillEffectHpLess = m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.HpLess);
        }
       
    }
}
