using System.Collections;

// The port's hook between local input and a live (networked) fight. No live session is ever opened in this build,
// so the local fight runs as it is: the round starts, and the local commands and skills go on unchanged.
public static class BALive
{
    // True when a live session holds the round back; without one the game goes on.
    public static bool GateGameing()
    {
        return false;
    }

    // A command of the local player, for the live session to pass on.
    public static void OnLocalCommand(int ID, Hashtable Parameter)
    {
    }

    // A skill of the local player, for the live session to pass on.
    public static void OnLocalSkill(int Index)
    {
    }
}
