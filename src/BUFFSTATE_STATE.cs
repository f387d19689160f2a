// Buff slots CSInterfaceGame ends when it closes (indexes of CSRoleStateManager.BuffState).
public enum BUFFSTATE_STATE
{
    BlindSmash = 0,
    BlindHook,
    BlindUpper,
    BrokeArmor1,
    BrokeArmor2,
    BrokeArmor3,
    BrokenHead,
    BrokenAbs,
    BleedLight,
    BleedSerious,
    AddAttSmash,
    AddAttHook,
    AddAttUpper,
    AddDefSmash,
    AddDefHook,
    AddDefUpper,
    ReplyBlood,
}
