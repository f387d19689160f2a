// Which of CSCharManager.m_RoleLight is lit (index); NULL lights none.
public enum ROLE_LIGHT
{
    NULL = -1,
    EQUIP = 0,
    FIGHT = 1,
}
