// The port's update check before login. The game's own check already ran in CSDownload (the channel version against the
// player's, offering the new package), so there is nothing left to check here.
public static class BAUpdateCheck
{
    public static void Run()
    {
    }
}
