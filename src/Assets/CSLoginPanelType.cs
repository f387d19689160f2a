// The sub-panels of the login screen (CSLoginPanel_Base.m_Type).
public enum CSLoginPanelType
{
    None,
    First,
    Second_Binding,
    Second_NoBinding,
    Login,
    Register,
    Binding,
}
