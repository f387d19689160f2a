/// <summary>
/// Collects the outcome of one attack: attack, defense and crit results, last-hit flag, effect and
/// audio choices, target role type, trail clearing and direction. init resets only the three result
/// fields to FAIL, NONE and FAIL, and every other field keeps its old value.
/// </summary>
public class CSAttackResult
{
	public RESULT_ATTACK  m_ResultAttack;
	public RESULT_DEFENSE m_ResultDefense;
	public RESULT_CRIT    m_ResultCrit;
	public bool           m_LastAttack;
	public string         m_EffectName;
	public int            m_EffectPosition;
	public FIGHTAUDIO     m_EffectAudio_Normal;
	public FIGHTAUDIO     m_EffectAudio_Crit;
	public string         m_EffectAudio_Skill;
	public bool           m_ThumpHit;
	public ROLE_TYPE      m_BeAtkType;
	public bool           m_ClearAtkTrail;
	public DIRECTION_TYPE  m_AtkDirection;

	public void init()
	{
		m_ResultAttack = RESULT_ATTACK.FAIL;
		m_ResultDefense = RESULT_DEFENSE.NONE;
		m_ResultCrit = RESULT_CRIT.FAIL;
	}
	
}
