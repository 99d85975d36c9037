// Stand-in for Zenject's ProjectContext, SceneContext, ZenjectSceneLoader and ITickable (written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>Ticked every frame by the project context.</summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>
    /// The one project container. The host adds it to a DontDestroyOnLoad GameObject and sets
    /// Installers; Awake installs them (with ZenjectSceneLoader bound), injects every MonoBehaviour
    /// of its GameObject tree, builds NonLazy bindings, then ticks the ITickables it binds each frame.
    /// </summary>
    public class ProjectContext : MonoBehaviour
    {
        /// <summary>Run in order by Awake.</summary>
        public MonoInstaller[] Installers;

        private List<object> _tickables;

        static ProjectContext()
        {
            // Engine.Reset forgets every object without OnDestroy: forget the context with them.
            UnityEngine.StandIn.Engine.WasReset += () =>
            {
                Instance = null;
                ZenjectSceneLoader.Pending.Clear();
            };
        }

        public static ProjectContext Instance { get; private set; }

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Instance = this;
            var container = new DiContainer(null) { Root = gameObject };
            container.BindInstance(new ZenjectSceneLoader());
            foreach (var installer in Installers)
            {
                installer.InstallInto(container);
            }
            Container = container;
            container.InjectGameObject(gameObject);
            container.ResolveNonLazy();
            _tickables = container.ResolveAllOwn(typeof(ITickable));
        }

        private void Update()
        {
            foreach (ITickable tickable in _tickables)
            {
                tickable.Tick();
            }
        }
    }

    /// <summary>
    /// A scene's container, a child of the project container. The host sets Installers and
    /// autoRun (Awake calls Run when autoRun). Run: extra bindings from ZenjectSceneLoader,
    /// the signals moved into subcontainers, the installers, then injection of every MonoBehaviour
    /// of this scene (active or not), then NonLazy bindings.
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        public bool autoRun = true;

        /// <summary>Run in order by Run; none when not set.</summary>
        public MonoInstaller[] Installers = new MonoInstaller[0];

        /// <summary>Set once Run has finished.</summary>
        public DiContainer Container { get; private set; }

        private void Awake()
        {
            if (autoRun)
            {
                Run();
            }
        }

        public void Run()
        {
            var scene = gameObject.scene;
            var container = new DiContainer(ProjectContext.Instance.Container) { Root = gameObject, OwnScene = scene };
            ZenjectSceneLoader.Pending.Remove(scene.name, out var extraBindings);
            extraBindings?.Invoke(container);
            container.DeclareMovedSignals();
            foreach (var installer in Installers)
            {
                installer.InstallInto(container);
            }
            foreach (var root in scene.GetRootGameObjects())
            {
                container.InjectGameObject(root);
            }
            container.ResolveNonLazy();
            Container = container;
        }
    }

    /// <summary>
    /// Loads a scene by SceneManager (so the active scene does not change); the extra bindings go
    /// to that scene's SceneContext, applied before its installers.
    /// </summary>
    public class ZenjectSceneLoader
    {
        internal static readonly Dictionary<string, Action<DiContainer>> Pending = new Dictionary<string, Action<DiContainer>>();

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode loadMode, Action<DiContainer> extraBindings)
        {
            Pending[sceneName] = extraBindings;
            return SceneManager.LoadSceneAsync(sceneName, loadMode);
        }
    }
}
