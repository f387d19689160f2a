// Commands of the rocker control, as ROLE_STATE ids (same layout as the button and cat-paw controls).
public enum PlayerState
{
    Idle = (int)ROLE_STATE.JAB,
    MoveBackward = (int)ROLE_STATE.HOOK,
    DuckOnly = (int)ROLE_STATE.UPPER,
    Block_Idle = (int)ROLE_STATE.BLOCK,
    MoveForward = (int)ROLE_STATE.DODGE,
}
