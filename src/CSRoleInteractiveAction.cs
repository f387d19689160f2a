// Last action of the role selection screen.
public enum CSRoleInteractiveAction
{
    MainInterface,
    ChangeRole,
    BuyRole,
}
