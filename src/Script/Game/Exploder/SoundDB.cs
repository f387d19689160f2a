// Index into CSAudioManager.m_SoundList of the armor-break sounds.
public class SoundDB
{
    public enum SOUND_DYNAMIC
    {
        Hit = 29,
        Break = 30,
        Explod = 31,
    }
}
