// Engine stand-in: Debug (logs print to standard output with their level) and the Assertions namespace.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        internal static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            if (Host.LogHandler != null) Host.LogHandler(type, text);
            else Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        /// <summary>
        /// Both draw nothing here; Unity shows these lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }

}

namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespace { }
}
