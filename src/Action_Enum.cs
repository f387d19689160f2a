// Commands of the side game buttons, as ROLE_STATE ids.
public enum Action_Enum
{
    Run_Dodge = (int)ROLE_STATE.DODGE,
}
