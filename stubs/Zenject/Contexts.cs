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
    /// of its GameObject tree, builds NonLazy bindings, then ticks the bound ITickables each frame.
    /// </summary>
    public class ProjectContext : MonoBehaviour
    {
        private readonly List<MonoInstaller> _installers = new List<MonoInstaller>();
        private ZenjectTicker _ticker;
        private List<object> _disposables;

        static ProjectContext()
        {
            // Engine.Reset forgets every object without OnDestroy: forget the context with them.
            UnityEngine.StandIn.Engine.WasReset += () =>
            {
                Instance = null;
                ZenjectSceneLoader.ClearPending();
            };
        }

        public static ProjectContext Instance { get; private set; }

        /// <summary>Installers run in order; when none are set, those on this GameObject.</summary>
        public IEnumerable<MonoInstaller> Installers
        {
            get => _installers;
            set
            {
                _installers.Clear();
                if (value != null)
                {
                    _installers.AddRange(value);
                }
            }
        }

        public DiContainer Container { get; private set; }

        internal ZenjectTicker Ticker => _ticker;

        private void Awake()
        {
            Instance = this;
            ZenjectSceneLoader.ClearPending();
            var container = new DiContainer(null) { Root = gameObject };
            container.BindInstance(new ZenjectSceneLoader());
            var installers = _installers.Count > 0 ? _installers : new List<MonoInstaller>(GetComponents<MonoInstaller>());
            foreach (var installer in installers)
            {
                installer.InstallInto(container);
            }
            Container = container;
            container.InjectGameObject(gameObject);
            container.ResolveNonLazy();
            _ticker = gameObject.AddComponent<ZenjectTicker>();
            foreach (var tickable in container.ResolveAllOwn(typeof(ITickable)))
            {
                _ticker.Tickables.Add((ITickable)tickable);
            }
            _disposables = container.ResolveAllOwn(typeof(IDisposable));
        }

        private void OnDestroy()
        {
            ZenjectContexts.Dispose(_disposables);
            _disposables = null;
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    /// <summary>
    /// A scene's container, a child of the project container. The host sets Installers and
    /// autoRun (Awake calls Run when autoRun). Run: extra bindings from ZenjectSceneLoader,
    /// the signals moved into subcontainers, the installers, then injection of every MonoBehaviour
    /// of this scene (active or not), then NonLazy bindings. When the scene unloads, the
    /// container's IDisposables are disposed.
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        public bool autoRun = true;

        private readonly List<MonoInstaller> _installers = new List<MonoInstaller>();
        private bool _hasRun;
        private List<object> _disposables;
        private List<ITickable> _tickables;

        /// <summary>Installers run in order; when none are set, those on this GameObject.</summary>
        public IEnumerable<MonoInstaller> Installers
        {
            get => _installers;
            set
            {
                _installers.Clear();
                if (value != null)
                {
                    _installers.AddRange(value);
                }
            }
        }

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
            if (_hasRun)
            {
                return;
            }
            _hasRun = true;
            var project = ProjectContext.Instance;
            if (project == null || project.Container == null)
            {
                throw new InvalidOperationException("Zenject: SceneContext.Run needs a ProjectContext");
            }
            var scene = gameObject.scene;
            var container = new DiContainer(project.Container) { Root = gameObject, OwnScene = scene };
            ZenjectSceneLoader.TakePending(scene.name)?.Invoke(container);
            container.DeclareMovedSignals();
            var installers = _installers.Count > 0 ? _installers : new List<MonoInstaller>(GetComponents<MonoInstaller>());
            foreach (var installer in installers)
            {
                installer.InstallInto(container);
            }
            foreach (var root in scene.GetRootGameObjects())
            {
                container.InjectGameObject(root);
            }
            container.ResolveNonLazy();
            _tickables = new List<ITickable>();
            foreach (var tickable in container.ResolveAllOwn(typeof(ITickable)))
            {
                _tickables.Add((ITickable)tickable);
            }
            project.Ticker?.Tickables.AddRange(_tickables);
            _disposables = container.ResolveAllOwn(typeof(IDisposable));
            Container = container;
        }

        private void OnDestroy()
        {
            var project = ProjectContext.Instance;
            if (_tickables != null && project != null && project.Ticker != null)
            {
                foreach (var tickable in _tickables)
                {
                    project.Ticker.Tickables.Remove(tickable);
                }
            }
            _tickables = null;
            ZenjectContexts.Dispose(_disposables);
            _disposables = null;
        }
    }

    /// <summary>
    /// Loads a scene by SceneManager (so the active scene does not change); the extra bindings go
    /// to that scene's SceneContext, applied before its installers.
    /// </summary>
    public class ZenjectSceneLoader
    {
        private static readonly Dictionary<string, Queue<Action<DiContainer>>> Pending =
            new Dictionary<string, Queue<Action<DiContainer>>>();

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode loadMode, Action<DiContainer> extraBindings)
        {
            if (!Pending.TryGetValue(sceneName, out var queue))
            {
                queue = new Queue<Action<DiContainer>>();
                Pending[sceneName] = queue;
            }
            queue.Enqueue(extraBindings);
            return SceneManager.LoadSceneAsync(sceneName, loadMode);
        }

        internal static Action<DiContainer> TakePending(string sceneName)
        {
            if (sceneName != null && Pending.TryGetValue(sceneName, out var queue) && queue.Count > 0)
            {
                return queue.Dequeue();
            }
            return null;
        }

        internal static void ClearPending()
        {
            Pending.Clear();
        }
    }

    /// <summary>Runs the ITickables of the contexts every frame (on the project context's GameObject).</summary>
    internal sealed class ZenjectTicker : MonoBehaviour
    {
        internal readonly List<ITickable> Tickables = new List<ITickable>();

        private void Update()
        {
            foreach (var tickable in Tickables.ToArray())
            {
                tickable.Tick();
            }
        }
    }

    internal static class ZenjectContexts
    {
        /// <summary>Disposes in reverse order of creation.</summary>
        internal static void Dispose(List<object> disposables)
        {
            if (disposables == null)
            {
                return;
            }
            for (var i = disposables.Count - 1; i >= 0; i--)
            {
                ((IDisposable)disposables[i]).Dispose();
            }
        }
    }
}
