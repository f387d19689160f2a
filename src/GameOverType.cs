// Which result a game-over panel shows (CSInterfaceGameOver_Base.m_Type). No caller names a value: each result loads its own panel.
public enum GameOverType
{
}
