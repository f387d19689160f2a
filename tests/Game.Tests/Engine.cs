using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// Tests share the engine stand-in's statics, so they run one at a time, each from a clean engine.
[assembly: NoScriptException]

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
        ResetStatics();
        CSDatabase.ResetData();
    }

    // The game's static fields as a new process has them: the first reset keeps their start values (those that hold
    // no object the game then fills in place), each reset puts them back, so that no player, flag, singleton or
    // handler of another test is left.
    static List<KeyValuePair<FieldInfo, object>> s_Statics;

    static void ResetStatics()
    {
        if (s_Statics == null)
        {
            s_Statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(CSDataCenter).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                    continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object start = field.IsInitOnly || field.IsLiteral ? null : field.GetValue(null);
                    if (!field.IsInitOnly && !field.IsLiteral && (start == null || start is string || field.FieldType.IsValueType))
                        s_Statics.Add(new KeyValuePair<FieldInfo, object>(field, start));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in s_Statics)
            field.Key.SetValue(null, field.Value);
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

    // Steps frames until the condition holds, at most maxFrames; replies over real HTTP get a moment between frames.
    public static void Until(Func<bool> done, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Frames(1);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    // A user's click on the object at the path under a screen ("" the screen itself), as the input sends it.
    public static void Click(Component screen, string path)
    {
        Click(screen.gameObject, path);
    }

    public static void Click(GameObject screen, string path)
    {
        Transform button = path.Length == 0 ? screen.transform : screen.transform.Find(path);
        Assert.True(button != null && button.gameObject.activeInHierarchy, "no " + path + " shown under " + screen.name);
        button.gameObject.SendMessage("OnClick");
    }

    // The logo's first frame; on a first run its language panel waits, and English is clicked, as a user picks it
    // (a later start goes on in the language chosen before).
    public static void ChooseLanguage()
    {
        Frames(1);
        CSShowLogo logo = UnityEngine.Object.FindObjectOfType<CSShowLogo>();
        if (logo != null && logo.m_LanguagePanel.gameObject.activeSelf)
            Click(logo, "LanguagePanel/SelectEn");
    }

    // A new account's first login on the game-server stand-in: the login screen's nickname panel asks for the player's
    // name, and the one it offers is taken. Returns that name.
    public static string CreatePlayer()
    {
        Transform panel = CSInterfaceLogin.s_instance.transform.Find("NickNamePanel");
        Until(() => panel.gameObject.activeInHierarchy);
        Frames(1);
        string name = panel.Find("InputNickname").GetComponent<UIInput>().value;
        Click(panel, "BtnOK");
        return name;
    }

    // The game-server stand-in in-process on a free port of this machine, with the repo's replies file unless
    // another is given, serving the Resources folder unless another is given.
    public static GameServer StartServer(out int port, string replies = null, string folder = null)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer server = new GameServer(port, replies ?? Path.Combine(Application.dataPath, "..", "..", "stubs/GameServer/replies.json"),
            folder ?? Path.Combine(Application.dataPath, "BoxingAngel/Resources"));
        long start = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 86400000 * 86400000;   // the day's start: a test's day
        server.Clock = () => start + (long)(Time.realtimeSinceStartup * 1000);     // runs with its frames
        server.Start();
        return server;
    }
}

// Each test fails when a script threw while it ran, as the engine stand-in logged it.
[System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class)]
public sealed class NoScriptExceptionAttribute : Xunit.Sdk.BeforeAfterTestAttribute
{
    public override void After(System.Reflection.MethodInfo methodUnderTest)
    {
        Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions));
    }
}
