// Tab of the friend screen.
public enum FriendType
{
    Friend,
    Request,
    Invite,
}
