// The Java classes the Android port provides to the game. This build has no Java side, so it provides none.
public static class BAPortJava
{
    public static bool Has(string className)
    {
        return false;
    }
}
