// Tab of the friend screen.
public enum FriendType
{
    Friend = 1,
    Request,
    Invite,
}
