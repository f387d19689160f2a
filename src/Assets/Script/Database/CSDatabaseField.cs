// Column numbers of the tables CSDatabase reads (Database/CSDatabase.cs).

// skill_info: atk is followed by four attribute columns, growthmode by three more.
public enum SkillField
{
    id = 0,
    name,
    description,
    type,
    target,
    append,
    self_damage,
    limit_lv,
    status,
    lv_condition,
    action,
    camera,
    sound,
    effect,
    icon,
    atk,
    attacked = atk + 5,
    growth,
    growthmode,
}

// skill_growth_mode_info: column 0 is the growth mode code.
public enum SkillLvUpCostField
{
    lv = 1,
    trainpoint = 2,
    coin = 3,
}

// skill_point_cost
public enum SkillPointCostField
{
    lv = 0,
    cost = 1,
}

// story_info: columns 0-2 are the chapter id, show time and role audio.
public enum StoryField
{
    CG = 3,
    RoleL,
    RoleM,
    RoleR,
    TalkRole,
    Talk,
    FaceL,
    FaceM,
    FaceR,
    RoleUse,
}

// suit_info
public enum SuitField
{
    id = 0,
    name,
    equip,
    skillinfo,
    condition,
    Change,
}

// TutorialAndLock
public enum TutorialAndLockField
{
    ID = 0,
    Explanation,
    Type,
    Value,
    TutorialOn,
    LanguageKey,
    AtlasIndex,
    SpriteName,
    Notice,
}

// vip_info: the row's VIPType, then one column per VIP level.
public enum VIPField
{
    Type = 0,
    First = 1,
}

// The Type column of vip_info.
public enum VIPType
{
    Stamina = 1,
    Train,
    TrainMax,
    PVP,
    LevelRestart,
    Skill,
    ChangeCoin,
    MissionID,
    EliteRestart,
}
