/// <summary>
/// Holds the result of one hit. init returns most fields to neutral values so one object can be
/// reused.
/// </summary>
public class CSDamageValue
{
    public ROLE_STATE m_State;	//反應狀態

    public DIRECTION_TYPE m_AtkDirection;			//攻方的方向性
    public DIRECTION_TYPE m_HitDirection;			//被攻方的方向性

    private float m_BloodRecord;		//總計扣血
    public float m_BloodTotal		//總計扣血
    {
        get { return m_BloodRecord; }
        // Negative totals are stored as 0, so m_BloodTotal never reads below zero. For example,
        // setting -5 reads back 0.
        set { m_BloodRecord = DamageRange(value); /*負數設為0*/ }
    }
    public float m_Durable;			//耐力減損
    public float m_Dizzy;			//造成暈眩程度
    public float m_DizzyTime;		//暈眩時間

    public float m_Rage_Normal;		//怒氣增加量(普攻)
    public float m_Rage_Crit;		//怒氣增加量(爆擊)

    public string m_EffectName;	    //Effect名稱
    public int m_EffectPosition;	//Effect位置(0:原本/1:頭上/2:腳下)

    public FIGHTAUDIO m_EffectAudio_Normal;    //Audio(普攻)
    public FIGHTAUDIO m_EffectAudio_Crit;      //Audio(爆擊)
    public string m_EffectAudio_Skill;    //Audio(技能)

    public CSDatabase.SkillType m_SkillType; //技能類型

    public int m_ActionIndex;	        //效果：動作編號

    public bool m_OpponentDefense;      //特色：對手防卻有傷害
    public bool m_ThumpHit;             //特色：重擊

    public ROLE_TYPE m_AttackerType;    //特色：攻擊者類型
    public bool m_ClearAtkTrail;	    //清除角色攻擊軌跡
    public bool m_IsPlayBrokenModelSound;//播放破損模型音效

    public bool m_LastCombinationSucc; //前一個連擊是否成功

    public bool m_SkillBuffDamageInvalid; //針對攻方技能buff，技能傷害歸零

    /// <summary>
    /// 血量範圍；傷害為負數，設為0
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    private float DamageRange(float damage)
    {
        if (damage < 0)
            return 0;
        return damage;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        // Writes the backing field directly. Zero needs no clamping.
        m_BloodRecord = 0;
        m_State = ROLE_STATE.NONE;		//反應狀態

        m_AtkDirection = DIRECTION_TYPE.CENTER;	//攻方的方向性
        m_HitDirection = DIRECTION_TYPE.CENTER;	//被攻方的方向性

        m_Durable = 0;		    //耐力減損
        m_Dizzy = 0;			//造成暈眩程度
        m_DizzyTime = 0;		//暈眩時間

        m_Rage_Normal = 0;	    //怒氣增加量(普攻)
        m_Rage_Crit = 0;		//怒氣增加量(爆擊)

        m_EffectName = "";	    //Effect名稱
        m_EffectPosition = 0;	//Effect位置(0:原本/1:頭上/2:腳下)

        m_EffectAudio_Skill = "";    //Audio(技能)

        m_SkillType = CSDatabase.SkillType.None;

        m_ThumpHit = false;     //重擊特色

        // Defaults to true, unlike the other flags reset here.
        m_ClearAtkTrail = true;	//是否清角色攻擊軌跡

        m_IsPlayBrokenModelSound = false;//播放破損模型音效

        m_LastCombinationSucc = false;  //前一個連擊是否成功

        // The normal and crit audio, m_ActionIndex, m_OpponentDefense and m_AttackerType are not
        // reset and keep their previous values.
        m_SkillBuffDamageInvalid = false;
    }
}
