// Index into CSAudioManager.m_SoundList of the fight voice effects.
public enum CV_EFFECT
{
    UI_STUN = 9,
}
