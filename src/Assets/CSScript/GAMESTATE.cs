// Phase of a fight (CSGameManager.s_GameState).
public enum GAMESTATE
{
    GAME_INIT = 0,
    GAMEREADY,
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
