// Where a resource folder lives: resources and bundles are addressed from the Resources root, so the path is already whole.
public static class CSResourceManager
{
    public static string GetFullPath(string path)
    {
        return path;
    }
}
