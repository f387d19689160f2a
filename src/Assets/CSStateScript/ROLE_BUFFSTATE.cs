// Slots of CSRoleStateManager.BuffState a skill sets: the skill effect type codes of CSBattleSkill (End_5, End_6, End_7, End_22, End_23).
public enum ROLE_BUFFSTATE
{
    ReduceDamage = 5,
    CantUseUpper = 6,
    InvincibleJab = 7,
    CantUseHook = 22,
    CantUseJab = 23,
}
