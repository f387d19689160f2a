// The state ids CSGameManager asks the fighters for, as ROLE_STATE ids (ChangeState(int) and CurrentStateIndex take them).
public static class CSStateData
{
    public static class STATE
    {
        public const int COMMAND = (int)ROLE_STATE.IDLE;
        public const int UI_READY = (int)ROLE_STATE.ENTER_SCENE;
        public const int ADD_EFFECT = (int)ROLE_STATE.INTERMISSION;
        public const int SKILL_KO = (int)ROLE_STATE.SKILL;
        public const int WIN = (int)ROLE_STATE.WIN;
        public const int LOSE = (int)ROLE_STATE.LOSE;
    }
}
