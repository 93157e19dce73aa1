// Stand-in for UnityEngine.Debug: every line goes to Console.Out and to EngineHost.OnLog.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed at true here; Unity gives false in a player built without the development option.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => EngineHost.Log(message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Log("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Log("Error: " + (message ?? "Null"));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Log("Exception: " + exception);
    }
}
