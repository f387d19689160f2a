using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// Tests share the engine stand-in's statics, so they run one at a time, each from a clean engine.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

public static class Engine
{
    public static void Reset()
    {
        Host.Reset();
        Application.dataPath = Path.GetFullPath(Path.Combine(SourceFolder(), "../../src/Assets"));
        string dir = Path.Combine(Path.GetTempPath(), "BoxingAngelTests", Path.GetRandomFileName());
        Application.persistentDataPath = Path.Combine(dir, "persistent");
        Application.temporaryCachePath = Path.Combine(dir, "cache");
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.temporaryCachePath);
        CSDatabase.s_IsDataError = false;
        CSDatabase.ResetData();
    }

    static string SourceFolder([CallerFilePath] string path = "")
    {
        return Path.GetDirectoryName(path);
    }

    public static void Frames(int count, float deltaTime = 1f / 30)
    {
        for (int i = 0; i < count; i++)
            Host.Step(deltaTime);
    }
}
