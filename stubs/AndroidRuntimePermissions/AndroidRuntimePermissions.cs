// Stand-in for the AndroidRuntimePermissions plug-in: answers as a device that grants every permission.
public class AndroidRuntimePermissions
{
    public enum Permission
    {
        Denied,
        Granted,
        ShouldAsk
    }

    public static Permission RequestPermission(string permission)
    {
        return Permission.Granted;
    }
}
