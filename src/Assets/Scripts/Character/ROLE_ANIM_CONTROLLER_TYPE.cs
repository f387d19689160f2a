// Index into CSCharManager.m_animatorController (0 lobby/normal, 1 fight, 2 interaction).
public enum ROLE_ANIM_CONTROLLER_TYPE
{
    NORMAL = 0,
}
