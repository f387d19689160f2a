// State ids of the fighters' CSState_* components (m_StateID); ChangeState and CurrentStateIndex use them.
public enum ROLE_STATE
{
    NONE = 0,
    IDLE = 1,
    JAB = 2,
    HOOK = 3,
    UPPER = 4,
    BLOCK = 5,
    DODGE = 6,
    HIT = 7,
    DIZZY = 8,
    KOLOSE = 9,
    KOWIN = 10,
    WIN = 11,
    LOSE = 12,
    SKILL = 13,
    ENTER_SCENE = 14,
    INTERMISSION = 15,
    FORSKILL = 16,
    DAMAGE = 17,
    GETUP = 18,

    // Older names: the skill's target goes to the ForSkill state; the gesture swipe up is the uppercut.
    SHOCK = FORSKILL,
    BLOCKHIT = UPPER,
}
