// Commands of the button control, as ROLE_STATE ids (same layout as the rocker and cat-paw controls).
public enum Player_StateEnum
{
    EMediumPunch = (int)ROLE_STATE.JAB,
    ELowPunch = (int)ROLE_STATE.HOOK,
    EUpperPunch = (int)ROLE_STATE.UPPER,
    EBlock = (int)ROLE_STATE.BLOCK,
    EHighPunch = (int)ROLE_STATE.DODGE,
}
