using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using ObroMex.Host;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Zenject;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObroMex.Tests
{
    /// <summary>
    /// Boots the game the way the host does, on a fresh persistent-data folder, and reaches the
    /// containers of the loaded scenes.
    /// </summary>
    public static class TestGame
    {
        /// <summary>
        /// The process's proxy setting, as http_proxy sets it for the host: the game's servers are
        /// reached through it. Without an address the game's hosts cannot be reached (offline).
        /// </summary>
        private static readonly WebProxy Proxy = new WebProxy();

        /// <summary>
        /// The stand-in of the game's level and statistics servers, while a test is online.
        /// </summary>
        public static StandInServer Servers { get; private set; }

        [ModuleInitializer]
        internal static void UseProxy()
        {
            HttpClient.DefaultProxy = Proxy;
        }

        /// <summary>
        /// <paramref name="prepare"/> runs on the fresh engine before the game starts, e.g. to set
        /// saved prefs. Online, the servers' stand-in runs on a free loopback port; with
        /// <paramref name="keepData"/> the game finds the saved data of the previous boot.
        /// </summary>
        public static void Boot(Action prepare = null, bool online = false, bool keepData = false, string levelsRoot = null)
        {
            if (!keepData)
            {
                var dataPath = Path.Combine(Path.GetTempPath(), "obromex-tests", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dataPath);
                Environment.SetEnvironmentVariable("OBROMEX_DATA_PATH", dataPath);
            }
            Servers?.Dispose();
            Servers = online ? StandInServer.Start(0, levelsRoot ?? Path.Combine(AppContext.BaseDirectory, "Levels")) : null;
            Proxy.Address = online ? new Uri(Servers.ProxyUrl) : null;
            Engine.Reset();
            prepare?.Invoke();
            GameHost.Boot();
        }

        /// <summary>
        /// Boots and presses Play once the main scene is preloaded, as the preloader's mediator
        /// does, then runs until that scene has appeared.
        /// </summary>
        public static void BootAndPlay(Action prepare = null, bool online = false)
        {
            Boot(prepare, online);
            Action play = null;
            Run(() => SceneContainer(GameHost.PreloaderSceneName) != null);
            SceneContainer(GameHost.PreloaderSceneName).Resolve<PreloadingCompleteSignal>().Listen(callback => play = callback);
            Run(() => play != null, 20);
            var appeared = Appeared();
            play();
            Run(appeared);
        }

        /// <summary>Tells whether a scene has appeared since this call.</summary>
        public static Func<bool> Appeared()
        {
            var appeared = false;
            Project.Resolve<SceneAppearSignal>().Listen(() => appeared = true);
            return () => appeared;
        }

        public static DiContainer Project => ProjectContext.Instance.Container;

        /// <summary>
        /// The container of a loaded scene, or null while the scene or its context is not there.
        /// </summary>
        public static DiContainer SceneContainer(string sceneName)
        {
            var scene = SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded)
            {
                return null;
            }
            return scene.GetRootGameObjects()
                .Select(root => root.GetComponent<SceneContext>())
                .FirstOrDefault(context => context != null)?.Container;
        }

        /// <summary>
        /// The analytics events pushed and not yet flushed, oldest first. (Flushed rows come back
        /// from the database unordered and without their types, so the queue is read instead.)
        /// </summary>
        public static System.Collections.Generic.List<Clicker.Event> QueuedEvents() =>
            (System.Collections.Generic.List<Clicker.Event>)typeof(Clicker.ClickerEvents)
                .GetField("_events", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Project.Resolve<Clicker.ClickerEvents>());

        public static void Run(Func<bool> until, float timeoutSeconds = 30)
        {
            Assert.True(Engine.RunUntil(until, timeoutSeconds), "timed out");
            Assert.Empty(Engine.LoggedExceptions);
        }
    }
}
