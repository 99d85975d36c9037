// Stand-in for Unity's Debug: logs print to the console.
using System;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// Always true in this stub, whereas Unity gives false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(null, message);

        public static void LogFormat(string format, params object[] args) => Write(null, string.Format(format, args));

        public static void LogWarning(object message) => Write("[LogWarning] ", message);

        public static void LogError(object message) => Write("[LogError] ", message);

        public static void LogErrorFormat(string format, params object[] args) => Write("[LogError] ", string.Format(format, args));

        public static void LogException(Exception exception)
        {
            StandIn.Engine.RecordException(exception);
            Write("[LogException] ", exception);
        }

        private static void Write(string prefix, object message) => Console.WriteLine(prefix + (message ?? "Null"));
    }
}
