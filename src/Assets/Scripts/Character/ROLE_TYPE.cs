// The two fighters. Values index CSCharManager.m_CSCharControl/m_StateManager: [0] the opponent, [1] the player.
public enum ROLE_TYPE
{
    ENEMY = 0,
    PLAYER = 1,
    MAXCOUNT = 2,

    // Older names of the same two roles.
    AI = ENEMY,
    OPPONENT = ENEMY,
    ROLE_A = ENEMY,         // the one whose dizziness opens the player's combo (CSState_Dizzy)
}
