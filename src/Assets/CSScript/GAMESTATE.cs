// Phase of a fight (CSGameManager.s_GameState).
public enum GAMESTATE
{
    GAME_INIT = 0,
    GAMEREADY = GAME_INIT,          // before the first fight the state is still the default
    GAMESTART,
    GAMEING,
    GAME_INTERMISSION,
    GAME_KO,
    GAME_KOCLIMB,
    GAMEOVER,
    GAMEPAUSE,
    GAMELEAVE,

    GAME_OVER = GAMEOVER,
}
