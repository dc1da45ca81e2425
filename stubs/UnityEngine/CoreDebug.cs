// Stand-in for Unity's Debug: every log kind writes one line to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => Console.WriteLine(Text(message));
        /// <summary>
        /// Context is ignored here; Unity uses it to highlight that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine(Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
