// Index into CSAudioManager.m_SoundList of the punch hits (animation events name them; 0-2 swings, 10+ rounds are taken).
public enum FIGHTAUDIO
{
    Punch_JabHit = 3,
    Punch_JabHitO = 4,
    Punch_HookHit = 5,
    Punch_HookHitO = 6,
    Punch_UpperHit = 7,
    Punch_UpperHitO = 8,
}
