// Index into CSAudioManager.m_MusicList (5 is the lobby music the screens go back to).
public enum SCENE_MUSIC
{
    HALLROOM = 5,
}
