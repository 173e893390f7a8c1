// Plain stand-in for the Unity engine API, written from the client's calls.
// Debug: log lines go to the console (errors and exceptions to standard error); DrawLine draws nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object s_lock = new object();

        static void Write(string level, object message, bool error)
        {
            var line = $"[{level}] {message}";
            lock (s_lock)
            {
                if (error) Console.Error.WriteLine(line);
                else Console.WriteLine(line);
            }
        }

        public static void Log(object message) => Write("Log", message, false);
        /// <summary>
        /// Every context argument here is ignored; Unity uses it to link the message to that object
        /// in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Write("Log", message, false);
        public static void LogFormat(string format, params object[] args) => Write("Log", string.Format(format, args), false);
        public static void LogFormat(Object context, string format, params object[] args) => Write("Log", string.Format(format, args), false);
        public static void LogWarning(object message) => Write("Warning", message, false);
        public static void LogWarning(object message, Object context) => Write("Warning", message, false);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning", string.Format(format, args), false);
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write("Warning", string.Format(format, args), false);
        public static void LogError(object message) => Write("Error", message, true);
        public static void LogError(object message, Object context) => Write("Error", message, true);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error", string.Format(format, args), true);
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write("Error", string.Format(format, args), true);
        public static void LogException(Exception exception) => Write("Exception", exception, true);
        public static void LogException(Exception exception, Object context) => Write("Exception", exception, true);

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}
