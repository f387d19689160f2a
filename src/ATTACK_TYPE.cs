// Effect attach position of the armor-break effect (CSRoleStateManager.AttachAttackEffect).
public enum ATTACK_TYPE
{
    Break = 0,
    BreakBoss = 1,
}
