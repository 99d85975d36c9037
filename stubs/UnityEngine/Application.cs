// Stand-in for Unity's Application, SystemInfo, QualitySettings, RemoteSettings and their enums.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4,
    }

    public class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("OBROMEX_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "ObroMex");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static string identifier => "com.example.obromex";

        public static string version => "1.0.0";

        public static bool isEditor => false;

        public static NetworkReachability internetReachability => Engine.InternetReachability;

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            lock (Engine.OpenedUrls)
            {
                Engine.OpenedUrls.Add(url);
            }
        }

        public static void Quit() => Engine.QuitRequested = true;
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("OBROMEX_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? "standin-device" : id;
            }
        }
    }

    public sealed class QualitySettings : Object
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public sealed class RemoteSettings
    {
        public static string GetString(string key, string defaultValue) => defaultValue;
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        // Only android.os.SystemClock.elapsedRealtime is asked for: the host's uptime in milliseconds.
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (_className == "android.os.SystemClock" && methodName == "elapsedRealtime")
            {
                return (ReturnType)Convert.ChangeType(Environment.TickCount64, typeof(ReturnType));
            }
            throw new NotSupportedException($"{_className}.{methodName} is not available in the stand-in");
        }

        public void Dispose()
        {
        }
    }
}
