// Phase of a battle skill; indexes CSBattleSkill.m_TypeFunName ("Begin", "Use", "End").
public enum CSBattleSkillType
{
    Begin = 0,
    Use = 1,
    End = 2,
}
