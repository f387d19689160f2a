// Chapter end conditions (ChapterInfo.m_ConditionType) as CSInterfaceGame shows them; the limits are CSDatabase.ChapterConditionType's.
public enum ChapterResultType
{
    ChapterResultType_GameOver = (int)CSDatabase.ChapterConditionType.Default,
    ChapterResultType_CantHurt = (int)CSDatabase.ChapterConditionType.LimitBeKnockDownCount,
    ChapterResultType_KOTime = (int)CSDatabase.ChapterConditionType.LimitGameTimer,
    ChapterResultType_HasNotAbsorb = 10,
    ChapterResultType_NoBroken = 11,
    ChapterResultType_LifeMin = 12,
}
