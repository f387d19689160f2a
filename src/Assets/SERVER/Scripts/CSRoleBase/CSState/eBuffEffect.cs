// Slot of CSRoleStateManager.BuffState; slots are the skill effect type codes (4 dizzy, as CSBattleSkill.Use_4).
public enum eBuffEffect
{
    DIZZY = 4,
}
