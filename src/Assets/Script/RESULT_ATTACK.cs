// Outcome of an attack (CSAttackResult).
public enum RESULT_ATTACK
{
    FAIL,
    SUCC,
}

public enum RESULT_CRIT
{
    FAIL,
}

public enum RESULT_DEFENSE
{
    NONE,
}
