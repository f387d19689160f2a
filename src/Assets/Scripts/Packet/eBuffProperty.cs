// Keys of a packet's "buff" table: the passive effect codes of the same properties (CSBattleSkill_Passive.Buff_24..Buff_38).
public enum eBuffProperty
{
    jab = 24,
    hook = 25,
    upper = 26,
    spirit = 27,
    vigor = 28,
    defense_jab = 29,
    defense_hook = 30,
    defense_upper = 31,
    speed_jab = 32,
    speed_hook = 33,
    speed_upper = 34,
    critLV = 35,
    bloodReply = 36,
    critDamage = 37,
    bloodAddition = 38,
}
