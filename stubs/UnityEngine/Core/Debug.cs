// Stand-in for the Unity engine's Debug (no Unity here): log lines go to standard error when Host.verbose, errors always.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { if (Host.verbose) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { if (Host.verbose) Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }
}
