// State id a battle skill puts its user in (ChangeState(int, Hashtable)).
public static class CSAction
{
    public const int _14a = (int)ROLE_STATE.SKILL;
}
