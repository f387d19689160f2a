// Stand-in for a channel's sign-in SDK (CSSDK): nobody is signed in; its exit dialog confirms.
using System;

public class CSSDK
{
    public static readonly CSSDK s_instance = new CSSDK();

    // Calls back with an empty session id: not signed in.
    public void Login(Action<string> callback)
    {
        callback(string.Empty);
    }

    // The channel's account type; there is no channel account here.
    public int GetLoginType()
    {
        return 0;
    }

    public void Exit(Action<bool> callback)
    {
        callback(true);
    }
}
