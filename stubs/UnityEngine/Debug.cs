// Stand-in for the Unity engine (UnityEngine): Debug, the log written to the console (errors to stderr).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Console.Error.WriteLine("Exception: " + exception);
        }

        // Scene drawing; nothing is drawn headless.
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
