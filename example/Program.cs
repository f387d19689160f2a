// The host's part of the start: what the first scene holds, then the engine's frames until Application.Quit
// or the frame count given as the first argument.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        GameObject root = new GameObject("SceneManager");
        root.AddComponent<CSDontDestroyOnLoad>();
        Host.Run(frames);
    }
}
