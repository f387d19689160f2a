// Role interaction rows of role_interactive_info: column 0 is the place, column 1 the type.
public enum CSRoleInteractiveLoc
{
    Null = 0,
    Lobby = 1,
    HallRoad = 2,
}

public enum CSRoleInteractiveType
{
    IdleLobby = 1,
    IdleHallRoad,
    TouchRole,
    RotateRole,
    SpecialDay,
    Battle,
    OutSide,
    Special,
    Training,
    SkillPoint,
    LearnSkill,
    HallRoadLevelUp,
    Equip,
    Stockroom,
    Store,
    UpdateStore,
    Supply,
    Lottery,
    Mail,
    ChangeRole,
}
