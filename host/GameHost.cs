using ObroMex.Match3;
using ObroMex.Meta;
using UnityEngine;
using UnityEngine.StandIn;
using Zenject;

namespace ObroMex.Host
{
    /// <summary>
    /// Does what Unity does before the first frame: registers what each scene holds at its root
    /// (views and prefabs are not placed), creates the project context and loads the first scene.
    /// Tests boot through the same method.
    /// </summary>
    public static class GameHost
    {
        public const string PreloaderSceneName = "Preloader";

        public static void Boot()
        {
            Engine.RegisterScene(PreloaderSceneName, () =>
            {
                // PreloadingBootstrap requires the SceneContext and the SignalsKernel and runs the
                // context itself a few frames after start.
                var root = new GameObject("Preloader");
                root.AddComponent<PreloadingBootstrap>();
                var context = root.GetComponent<SceneContext>();
                context.autoRun = false;
                context.Installers = new MonoInstaller[] { root.AddComponent<PreloadingInstaller>() };
            });
            Engine.RegisterScene("Transition", () => new GameObject("SceneContext").AddComponent<SceneContext>());
            Engine.RegisterScene("Lobby", () =>
            {
                var root = SceneRoot();
                root.GetComponent<SceneContext>().Installers = new MonoInstaller[]
                {
                    root.AddComponent<LobbyInstaller>(), root.AddComponent<MonoLobbyInstaller>()
                };
            });
            Engine.RegisterScene("Game", () =>
            {
                var root = SceneRoot();
                root.GetComponent<SceneContext>().Installers = new MonoInstaller[]
                {
                    root.AddComponent<MonoGameInstaller>(), root.AddComponent<GameInstaller>()
                };
            });

            Engine.Build(() =>
            {
                var root = new GameObject("ProjectContext");
                Object.DontDestroyOnLoad(root);
                var installer = root.AddComponent<ProjectInstaller>();
                root.AddComponent<ProjectSignalsKernel>();
                root.AddComponent<ProjectContext>().Installers = new MonoInstaller[] { installer };
            });

            Engine.LoadFirstScene(PreloaderSceneName);
        }

        /// <summary>
        /// A scene's root object: its context and the kernel that fires its start and tick signals.
        /// </summary>
        private static GameObject SceneRoot()
        {
            var root = new GameObject("SceneContext");
            root.AddComponent<SceneContext>();
            root.AddComponent<SignalsKernel>();
            return root;
        }
    }
}
