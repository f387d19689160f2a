// Fight control mode, saved in PlayerPrefs "CommandMode"; CSInterfaceGame shows m_ModeCommand[state - 1].
public enum COMMAND_STATE
{
    None = 0,
    Gesture = 1,
    Rocker = 2,
    Button = 3,
    CatPaw = 4,

    NULL = None,
}
