// Stand-in for Unity's Application, SystemInfo, QualitySettings, RemoteSettings, AndroidJavaClass and their enums.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum ThreadPriority
    {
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

        public static string identifier => "com.example.obromex";

        public static string version => "1.0.0";

        /// <summary>
        /// Always reports a local-network connection, where Unity reports the device's actual
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            Engine.OpenedUrls.Add(url);
        }

        /// <summary>
        /// Unity's Quit ends the player; here only a flag is set and the caller keeps running.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier => "standin-device";
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public sealed class RemoteSettings
    {
        /// <summary>
        /// Always returns defaultValue; Unity returns a fetched remote value when one exists for
        /// the key.
        /// </summary>
        public static string GetString(string key, string defaultValue) => defaultValue;
    }

    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className)
        {
        }

        // Only android.os.SystemClock.elapsedRealtime is asked for: the host's uptime in milliseconds.
        public ReturnType CallStatic<ReturnType>(string methodName) => (ReturnType)(object)Environment.TickCount64;

        public void Dispose()
        {
        }
    }
}
