// Stand-in for Unity's Debug: logs print to the console.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(null, message);

        public static void LogFormat(string format, params object[] args) => Write(null, string.Format(format, args));

        public static void LogWarning(object message) => Write("[LogWarning] ", message);

        public static void LogWarningFormat(string format, params object[] args) => Write("[LogWarning] ", string.Format(format, args));

        public static void LogError(object message) => Write("[LogError] ", message);

        public static void LogErrorFormat(string format, params object[] args) => Write("[LogError] ", string.Format(format, args));

        public static void LogException(Exception exception)
        {
            StandIn.Engine.RecordException(exception);
            Write("[LogException] ", exception);
        }

        private static void Write(string prefix, object message)
        {
            string text = prefix + (message == null ? "Null" : message.ToString());
            lock (typeof(Debug))
            {
                Console.WriteLine(text);
            }
        }
    }
}
