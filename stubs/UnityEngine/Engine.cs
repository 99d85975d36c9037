// Stand-in for Unity's player loop: the driver the host and tests call (objects, messages, frames, coroutines, scenes).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        // A scene to load (Name set) or to unload (Handle set).
        private sealed class PendingSceneOp
        {
            public string Name;
            public LoadSceneMode Mode;
            public int Handle;
            public AsyncOperation Operation;
        }

        private sealed class LoopContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));

            public void Clear() => _queue.Clear();

            // Runs what was queued before this call; work queued meanwhile waits for the next frame.
            public void Drain()
            {
                int count = _queue.Count;
                for (int i = 0; i < count && _queue.TryDequeue(out var item); i++)
                {
                    try
                    {
                        item.Item1(item.Item2);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly LoopContext Context = new LoopContext();

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> PendingDestroy = new List<Object>();
        private static readonly List<(Object obj, float due)> TimedDestroy = new List<(Object, float)>();
        private static readonly List<Component> Deferred = new List<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> MessageCache = new Dictionary<(Type, string), MethodInfo>();

        private static readonly Dictionary<int, string> SceneNames = new Dictionary<int, string>();
        private static readonly List<int> Loaded = new List<int>();
        private static readonly Dictionary<string, Action> Registry = new Dictionary<string, Action>();
        private static readonly List<PendingSceneOp> SceneOps = new List<PendingSceneOp>();
        private static int _nextSceneHandle;
        private static int _activeScene;
        private static int _dontDestroyScene;
        private static int _buildScene;

        private static int _deferDepth;
        private static bool _creatingAsset;
        [ThreadStatic] private static GameObject _constructingFor;
        private static double _lastFrameTime = -1;
        private static float _fixedAccumulator;
        private static int _fixedStep;

        /// <summary>URLs passed to Application.OpenURL, oldest first.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Exceptions logged (Debug.LogException, and exceptions thrown by messages, coroutines and posted continuations).</summary>
        public static readonly List<Exception> LoggedExceptions = new List<Exception>();

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>When above 0, every frame lasts this many seconds of unscaled game time instead of the real elapsed time.</summary>
        public static float FixedFrameTime { get; set; }

        internal static GameObject ConstructingFor => _constructingFor;

        // For other stand-ins in this assembly: raised each frame right after the Update messages
        // (tweens advance there), and at the end of Reset (to forget their own static state).
        internal static event Action Updated;
        internal static event Action WasReset;

        // ---------------------------------------------------------------- driver API

        /// <summary>Runs build; objects and components created inside get Awake/OnEnable only after it returns, in creation order.</summary>
        public static void Build(Action build)
        {
            _deferDepth++;
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        /// <summary>Registers what a scene holds at its root; SceneManager.LoadSceneAsync(name) runs build inside Build.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Registry[name] = build;
        }

        /// <summary>Loads a registered scene now, as Unity loads build index 0 (single mode).</summary>
        public static void LoadFirstScene(string name)
        {
            DoLoad(new PendingSceneOp { Name = name, Mode = LoadSceneMode.Single, Operation = new AsyncOperation() });
        }

        /// <summary>One frame: scene loads, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys, async continuations.</summary>
        public static void Frame()
        {
            if (SynchronizationContext.Current != Context)
            {
                SynchronizationContext.SetSynchronizationContext(Context);
            }
            AdvanceTime();

            RunSceneOps();
            RunStarts();
            RunFixedSteps();
            CallOnAll("Update");
            RaiseUpdated();
            RunCoroutines();
            CallOnAll("LateUpdate");
            // OnGUI is sent once a frame here, while Unity sends it several times a frame, once
            // for each GUI event such as layout and repaint.
            CallOnAll("OnGUI");
            RunEndOfFrame();
            RunDestroys();
            Context.Drain();
        }

        /// <summary>Runs frames (about 1 ms apart) until done() or the real-time timeout; returns done().</summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds)
                {
                    return done();
                }
                Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Sends OnApplicationPause(paused) to the behaviours of active objects.</summary>
        public static void Pause(bool paused) => SendToActive("OnApplicationPause", paused);

        /// <summary>Sends OnApplicationQuit to the behaviours of active objects.</summary>
        public static void Quit() => SendToActive("OnApplicationQuit");

        private static void SendToActive(string message, params object[] args)
        {
            foreach (var mb in Behaviours.ToArray())
            {
                if (!mb._destroyed && mb._gameObject.activeInHierarchy)
                {
                    Send(mb, message, args);
                }
            }
        }

        /// <summary>Makes UnityEngine.Random repeatable from here on.</summary>
        public static void SeedRandom(int seed) => Random.Reseed(seed);

        /// <summary>Forgets every object, scene, coroutine and queued continuation; resets Time and the static settings; reloads PlayerPrefs; installs the loop's SynchronizationContext on this thread.</summary>
        public static void Reset()
        {
            foreach (var go in Objects)
            {
                go._destroyed = true;
                foreach (var c in go._components)
                {
                    c._destroyed = true;
                }
            }
            Objects.Clear();
            Behaviours.Clear();
            foreach (var co in Coroutines)
            {
                co._done = true;
            }
            Coroutines.Clear();
            PendingDestroy.Clear();
            TimedDestroy.Clear();
            Deferred.Clear();
            SceneNames.Clear();
            Loaded.Clear();
            Registry.Clear();
            SceneOps.Clear();
            _activeScene = 0;
            _dontDestroyScene = 0;
            _buildScene = 0;
            _deferDepth = 0;
            _creatingAsset = false;
            _fixedAccumulator = 0f;
            _fixedStep = 0;
            Context.Clear();
            Time.ResetAll();
            _lastFrameTime = Time.realtimeSinceStartup;
            PlayerPrefs.Reload();
            QuitRequested = false;
            FixedFrameTime = 0f;
            Application.targetFrameRate = -1;
            QualitySettings.vSyncCount = 1;
            OpenedUrls.Clear();
            lock (LoggedExceptions)
            {
                LoggedExceptions.Clear();
            }
            SynchronizationContext.SetSynchronizationContext(Context);
            WasReset?.Invoke();
        }

        // ---------------------------------------------------------------- loop internals

        internal static void PostToLoop(Action action) => Context.Post(_ => action(), null);

        internal static void RecordException(Exception e)
        {
            lock (LoggedExceptions)
            {
                LoggedExceptions.Add(e);
            }
        }

        private static void RaiseUpdated()
        {
            try
            {
                Updated?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void AdvanceTime()
        {
            double now = Time.realtimeSinceStartup;
            // The real-time step is clamped to 0.1 s here, so after a 2 s stall Time.deltaTime
            // becomes 0.1 times timeScale. Unity clamps to Time.maximumDeltaTime instead, which
            // defaults to about a third of a second.
            float unscaled = FixedFrameTime > 0f ? FixedFrameTime : (float)Math.Min(0.1, Math.Max(0.0, now - _lastFrameTime));
            _lastFrameTime = now;
            Time._frameCount++;
            Time._deltaTime = unscaled * Time._timeScale;
            Time._time += Time._deltaTime;
        }

        private static void RunStarts()
        {
            foreach (var mb in Behaviours.ToArray())
            {
                if (mb._started || mb._destroyed || !mb._enabledCalled)
                {
                    continue;
                }
                mb._started = true;
                if (Send(mb, "Start") is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
        }

        private static void RunFixedSteps()
        {
            _fixedAccumulator += Time._deltaTime;
            int steps = 0;
            // At most 10 fixed steps run in one frame, and when that cap is hit the leftover time
            // is dropped rather than carried into the next frame. Unity bounds this catch-up by
            // Time.maximumDeltaTime, not by a step count.
            while (_fixedAccumulator >= Time.FixedStep && steps < 10)
            {
                _fixedAccumulator -= Time.FixedStep;
                steps++;
                _fixedStep++;
                Time._fixedTime += Time.FixedStep;
                Time._inFixedStep = true;
                try
                {
                    CallOnAll("FixedUpdate");
                    foreach (var co in Coroutines.ToArray())
                    {
                        if (!co._done && co._waitFor is WaitForFixedUpdate && co._yieldStep < _fixedStep)
                        {
                            Advance(co);
                        }
                    }
                }
                finally
                {
                    Time._inFixedStep = false;
                }
            }
            if (steps == 10)
            {
                _fixedAccumulator = 0f;
            }
        }

        private static void CallOnAll(string message)
        {
            foreach (var mb in Behaviours.ToArray())
            {
                if (mb._started && mb._enabledCalled && !mb._destroyed && FindMessage(mb.GetType(), message) != null)
                {
                    Send(mb, message);
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co._done || co._yieldFrame >= Time._frameCount)
                {
                    continue;
                }
                bool ready;
                switch (co._waitFor)
                {
                    case WaitForEndOfFrame _:
                    case WaitForFixedUpdate _:
                        ready = false;
                        break;
                    case WaitForSeconds _:
                        ready = Time._time >= co._resumeTime;
                        break;
                    case YieldInstruction instruction:
                        ready = !instruction.KeepWaiting;
                        break;
                    default:
                        ready = true;
                        break;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
            Coroutines.RemoveAll(c => c._done);
        }

        private static void RunEndOfFrame()
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (!co._done && co._waitFor is WaitForEndOfFrame)
                {
                    Advance(co);
                }
            }
        }

        private static void RunDestroys()
        {
            // Pending destroys run only after OnGUI and the end-of-frame coroutines here, so an
            // object destroyed in Update still gets OnGUI and resumes its WaitForEndOfFrame
            // coroutines that frame. Unity destroys objects before rendering, and rendering comes
            // ahead of both.
            for (int i = TimedDestroy.Count - 1; i >= 0; i--)
            {
                if (TimedDestroy[i].due <= Time._time)
                {
                    QueueDestroy(TimedDestroy[i].obj, 0f);
                    TimedDestroy.RemoveAt(i);
                }
            }
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            Compact();
        }

        private static void Compact()
        {
            Objects.RemoveAll(o => o._destroyed);
            Behaviours.RemoveAll(b => b._destroyed);
            Coroutines.RemoveAll(c => c._done);
        }

        // ---------------------------------------------------------------- messages

        private static MethodInfo FindMessage(Type type, string name)
        {
            var key = (type, name);
            if (MessageCache.TryGetValue(key, out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            Type[] parameters = name == "OnApplicationPause" ? new[] { typeof(bool) } : Type.EmptyTypes;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, InstanceAll, null, parameters, null);
            }
            MessageCache[key] = found;
            return found;
        }

        private static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            var method = FindMessage(mb.GetType(), message);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // ---------------------------------------------------------------- objects and components

        internal static void RegisterGameObject(GameObject go)
        {
            if (_creatingAsset)
            {
                go._isAsset = true;
                return;
            }
            go._sceneHandle = _buildScene != 0 ? _buildScene : EnsureActiveScene();
            Objects.Add(go);
        }

        // A scene object no scene here holds (Camera.main, EventSystem.current): made on first use
        // and again when the old one was destroyed.
        internal static T Placeholder<T>(ref T cached, string name) where T : Component
        {
            if (cached == null)
            {
                cached = new GameObject(name).AddComponent<T>();
            }
            return cached;
        }

        private static bool IsAsset(GameObject go) => go._transform.root._gameObject._isAsset;

        internal static GameObject CreatePrefabPlaceholder(string name, Type componentType)
        {
            bool previous = _creatingAsset;
            _creatingAsset = true;
            try
            {
                var go = new GameObject(name, typeof(RectTransform));
                if (componentType != null && componentType != typeof(Transform) && componentType != typeof(RectTransform))
                {
                    go.AddComponent(componentType);
                }
                return go;
            }
            finally
            {
                _creatingAsset = previous;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go._transform is RectTransform))
                {
                    SwapToRectTransform(go);
                }
                return go._transform;
            }
            // Only the first type of each RequireComponent is added here, and
            // DisallowMultipleComponent is not checked. Unity adds every required type, up to
            // three, and refuses a second copy of a disallowed component.
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && go.GetComponent(require.m_Type0) == null)
                {
                    AddComponent(go, require.m_Type0);
                }
            }
            var component = CreateComponent(go, type);
            Sync(component);
            return component;
        }

        private static Component CreateComponent(GameObject go, Type type)
        {
            var previous = _constructingFor;
            _constructingFor = go;
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
                Serialization.FillSerializedFields(component);
            }
            finally
            {
                _constructingFor = previous;
            }
            component._gameObject = go;
            go._components.Add(component);
            if (component is MonoBehaviour mb && !IsAsset(go))
            {
                Behaviours.Add(mb);
            }
            return component;
        }

        private static void SwapToRectTransform(GameObject go)
        {
            var old = go._transform;
            var rt = new RectTransform { _gameObject = go };
            rt._parent = old._parent;
            rt._localPosition = old._localPosition;
            rt._localScale = old._localScale;
            rt._localEulerAngles = old._localEulerAngles;
            rt._children.AddRange(old._children);
            foreach (var child in rt._children)
            {
                child._parent = rt;
            }
            if (old._parent != null)
            {
                int index = old._parent._children.IndexOf(old);
                old._parent._children[index] = rt;
            }
            int at = go._components.IndexOf(old);
            go._components[at] = rt;
            go._transform = rt;
            old._destroyed = true;
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.
        internal static void Sync(Component component)
        {
            if (!(component is MonoBehaviour mb) || mb._destroyed || IsAsset(mb._gameObject))
            {
                return;
            }
            if (_deferDepth > 0)
            {
                if (!mb._pendingSync)
                {
                    mb._pendingSync = true;
                    Deferred.Add(mb);
                }
                return;
            }
            bool active = mb._gameObject.activeInHierarchy;
            if (active && !mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
                if (mb._destroyed)
                {
                    return;
                }
                active = mb._gameObject.activeInHierarchy;
            }
            bool enable = active && mb._enabled;
            if (enable && !mb._enabledCalled)
            {
                mb._enabledCalled = true;
                Send(mb, "OnEnable");
            }
            else if (!enable && mb._enabledCalled)
            {
                mb._enabledCalled = false;
                Send(mb, "OnDisable");
            }
        }

        private static void EndDefer()
        {
            _deferDepth--;
            if (_deferDepth > 0)
            {
                return;
            }
            _deferDepth = 0;
            while (Deferred.Count > 0)
            {
                var batch = Deferred.ToArray();
                Deferred.Clear();
                foreach (var c in batch)
                {
                    c._pendingSync = false;
                    Sync(c);
                }
            }
        }

        private static void CollectTree(Transform t, List<GameObject> into)
        {
            into.Add(t._gameObject);
            foreach (var child in t._children)
            {
                CollectTree(child, into);
            }
        }

        private static void SyncTree(GameObject go, bool stopCoroutinesIfInactive)
        {
            var tree = new List<GameObject>();
            CollectTree(go._transform, tree);
            foreach (var g in tree)
            {
                foreach (var c in g._components.ToArray())
                {
                    if (stopCoroutinesIfInactive && c is MonoBehaviour mb && !g.activeInHierarchy)
                    {
                        StopAllCoroutines(mb);
                    }
                    Sync(c);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            // A call on a destroyed object is ignored silently here, whereas in Unity SetActive on
            // a destroyed GameObject throws MissingReferenceException.
            if (go._destroyed || go._activeSelf == value)
            {
                return;
            }
            go._activeSelf = value;
            SyncTree(go, !value);
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (t._parent == parent)
            {
                return;
            }
            bool wasActive = t._gameObject.activeInHierarchy;
            int scene = t.root._gameObject._sceneHandle;
            Vector3 worldPosition = t.position;
            Vector3 worldScale = t.lossyScale;
            Vector3 worldEuler = t.eulerAngles;
            t._parent?._children.Remove(t);
            t._parent = parent;
            if (parent != null)
            {
                parent._children.Add(t);
                SetSceneOfTree(t, parent.root._gameObject._sceneHandle);
            }
            else
            {
                t._gameObject._sceneHandle = scene;
            }
            if (worldPositionStays)
            {
                t.position = worldPosition;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                t._localScale = new Vector3(SafeDiv(worldScale.x, parentScale.x), SafeDiv(worldScale.y, parentScale.y), SafeDiv(worldScale.z, parentScale.z));
                t.eulerAngles = worldEuler;
            }
            if (wasActive != t._gameObject.activeInHierarchy)
            {
                SyncTree(t._gameObject, wasActive);
            }
        }

        private static float SafeDiv(float a, float b) => b == 0f ? 0f : a / b;

        private static void SetSceneOfTree(Transform t, int scene)
        {
            t._gameObject._sceneHandle = scene;
            foreach (var child in t._children)
            {
                SetSceneOfTree(child, scene);
            }
        }

        internal static void MoveToDontDestroyOnLoad(Object target)
        {
            // The target's whole subtree is moved here even when it is a child, while its parent's
            // tree stays in its old scene. Unity's DontDestroyOnLoad only works on root objects
            // and only logs a warning otherwise.
            var go = target as GameObject ?? ((Component)target)._gameObject;
            if (_dontDestroyScene == 0)
            {
                _dontDestroyScene = NewScene("DontDestroyOnLoad");
            }
            SetSceneOfTree(go._transform, _dontDestroyScene);
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed)
            {
                return;
            }
            if (delay > 0f)
            {
                TimedDestroy.Add((obj, Time._time + delay));
                return;
            }
            if (!obj._destroyQueued)
            {
                obj._destroyQueued = true;
                PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                // A Transform is removed like any other component here, leaving its object without
                // one, whereas Unity refuses to destroy a Transform and logs an error.
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            var tree = new List<GameObject>();
            CollectTree(go._transform, tree);
            var behaviours = tree.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToArray();
            foreach (var mb in behaviours)
            {
                Disable(mb);
            }
            foreach (var mb in behaviours)
            {
                Destroyed(mb);
            }
            go._transform._parent?._children.Remove(go._transform);
            foreach (var g in tree)
            {
                g._destroyed = true;
                foreach (var c in g._components)
                {
                    c._destroyed = true;
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                Destroyed(mb);
            }
            c._gameObject._components.Remove(c);
            c._destroyed = true;
        }

        private static void Disable(MonoBehaviour mb)
        {
            StopAllCoroutines(mb);
            if (mb._enabledCalled)
            {
                mb._enabledCalled = false;
                Send(mb, "OnDisable");
            }
        }

        private static void Destroyed(MonoBehaviour mb)
        {
            if (mb._awoken)
            {
                Send(mb, "OnDestroy");
            }
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null) || original._destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original)._gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Build(() =>
            {
                var root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                if (parent != null)
                {
                    SetParent(root._transform, parent, false);
                }
                else
                {
                    root._transform._localPosition = source._transform.position;
                    root._transform._localScale = source._transform.lossyScale;
                    root._transform._localEulerAngles = source._transform.eulerAngles;
                }
            });
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            if (source._transform is RectTransform sourceRect)
            {
                SwapToRectTransform(go);
                var rt = (RectTransform)go._transform;
                rt._sizeDelta = sourceRect._sizeDelta;
                rt._pivot = sourceRect._pivot;
            }
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            var t = go._transform;
            t._localPosition = source._transform._localPosition;
            t._localScale = source._transform._localScale;
            t._localEulerAngles = source._transform._localEulerAngles;
            map[source] = go;
            map[source._transform] = t;
            foreach (var c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                var copy = CreateComponent(go, c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy)._enabled = b._enabled;
                }
                map[c] = copy;
                Sync(copy);
            }
            foreach (var child in source._transform._children)
            {
                var childCopy = CloneTree(child._gameObject, map);
                childCopy._transform._parent = t;
                t._children.Add(childCopy._transform);
                childCopy._sceneHandle = go._sceneHandle;
            }
            return go;
        }

        private static readonly object Skip = new object();

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Engine).Assembly;
                foreach (var field in t.GetFields(InstanceAll))
                {
                    bool serialized = standIn || (field.IsPublic && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute))) || field.IsDefined(typeof(SerializeField));
                    if (!serialized)
                    {
                        continue;
                    }
                    var value = CloneValue(field.GetValue(from), map, depth, standIn);
                    if (!ReferenceEquals(value, Skip))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map, int depth, bool standIn)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate _:
                // Delegate and UnityEvent fields keep whatever the clone's own construction gave
                // them. Unity copies UnityEvent fields on Instantiate, so persistent listeners set
                // on the original are not carried over here as they would be in Unity.
                case UnityEvent _:
                    return Skip;
            }
            var type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    var element = CloneValue(array.GetValue(i), map, depth + 1, standIn);
                    copy.SetValue(ReferenceEquals(element, Skip) ? null : element, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    var element = CloneValue(item, map, depth + 1, standIn);
                    list.Add(ReferenceEquals(element, Skip) ? null : element);
                }
                return list;
            }
            // Nested serializable classes are copied only while depth is below 8 here, whereas
            // Unity's serializer follows nesting to 10 levels.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && type.Namespace != "System" && depth < 8)
            {
                var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return standIn ? value : Skip;
        }

        // ---------------------------------------------------------------- find

        // Finds an active object by name; a leading '/' asks for a root object.
        internal static GameObject FindGameObject(string name)
        {
            // A '/' anywhere but at the start is kept as part of the name and compared whole here.
            // Unity's GameObject.Find treats such a name as a path through the hierarchy, so "A/B"
            // finds a child B of A.
            bool rooted = name.StartsWith("/", StringComparison.Ordinal);
            name = name.TrimStart('/');
            return Objects.FirstOrDefault(go => !go._destroyed && go.name == name && go.activeInHierarchy && (!rooted || go._transform._parent == null));
        }

        /// <summary>
        /// A tag that is not defined simply gives null here, unlike Unity, which throws a
        /// UnityException for a tag missing from the tag manager.
        /// </summary>
        internal static GameObject FindGameObjectWithTag(string tag) =>
            Objects.FirstOrDefault(go => !go._destroyed && go.tag == tag && go.activeInHierarchy);

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner._destroyed || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = owner };
            co._stack.Push(routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                var top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co._done = true;
                    return;
                }
                if (co._done)
                {
                    return;
                }
                if (!moved)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0)
                    {
                        co._done = true;
                        ResumeWaiters(co);
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._waitFor = current;
                co._yieldFrame = Time._frameCount;
                co._yieldStep = _fixedStep;
                if (current is WaitForSeconds wait)
                {
                    co._resumeTime = Time._time + wait._seconds;
                }
                return;
            }
        }

        // As in Unity, a coroutine that yielded another one goes on as soon as that one ends.
        private static void ResumeWaiters(Coroutine finished)
        {
            foreach (var waiter in Coroutines.ToArray())
            {
                if (!waiter._done && ReferenceEquals(waiter._waitFor, finished))
                {
                    waiter._waitFor = null;
                    Advance(waiter);
                }
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                co._done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in Coroutines)
            {
                if (ReferenceEquals(co._owner, owner))
                {
                    co._done = true;
                }
            }
        }

        // ---------------------------------------------------------------- scenes

        private static int NewScene(string name)
        {
            SceneNames[++_nextSceneHandle] = name;
            return _nextSceneHandle;
        }

        private static int EnsureActiveScene()
        {
            if (_activeScene == 0)
            {
                _activeScene = NewScene("Untitled");
                Loaded.Add(_activeScene);
            }
            return _activeScene;
        }

        internal static int ActiveSceneHandle => EnsureActiveScene();

        internal static int FindLoadedScene(string name)
        {
            return Loaded.FirstOrDefault(handle => SceneNames[handle] == name);
        }

        internal static string SceneName(int handle) => SceneNames.GetValueOrDefault(handle);

        internal static bool SceneIsLoaded(int handle) => Loaded.Contains(handle);

        internal static bool SceneIsValid(int handle) => SceneNames.ContainsKey(handle);

        internal static GameObject[] SceneRoots(int handle) =>
            Objects.Where(go => !go._destroyed && go._transform._parent == null && go._sceneHandle == handle).ToArray();

        internal static bool SetActiveScene(int handle)
        {
            if (!Loaded.Contains(handle))
            {
                return false;
            }
            _activeScene = handle;
            return true;
        }

        internal static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (name == null || !Registry.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            SceneOps.Add(new PendingSceneOp { Name = name, Mode = mode, Operation = op });
            return op;
        }

        internal static AsyncOperation UnloadSceneAsync(string name)
        {
            // Unity refuses to unload the last loaded scene. Here the only loaded scene can be
            // unloaded, which leaves no active scene until one is loaded or a new object makes an
            // "Untitled" one.
            int handle = FindLoadedScene(name);
            if (handle == 0)
            {
                Debug.LogError("Scene to unload is invalid: " + name);
                return null;
            }
            var op = new AsyncOperation();
            SceneOps.Add(new PendingSceneOp { Handle = handle, Operation = op });
            return op;
        }

        private static void RunSceneOps()
        {
            if (SceneOps.Count == 0)
            {
                return;
            }
            var ops = SceneOps.ToArray();
            SceneOps.Clear();
            foreach (var op in ops)
            {
                if (op.Name != null)
                {
                    DoLoad(op);
                }
                else
                {
                    DoUnload(op.Handle);
                    op.Operation.Complete();
                }
            }
        }

        private static void DoLoad(PendingSceneOp op)
        {
            if (op.Mode == LoadSceneMode.Single)
            {
                foreach (var handle in Loaded.ToArray())
                {
                    DoUnload(handle);
                }
            }
            int scene = NewScene(op.Name);
            Loaded.Add(scene);
            if (op.Mode == LoadSceneMode.Single || _activeScene == 0 || !Loaded.Contains(_activeScene))
            {
                _activeScene = scene;
            }
            int previous = _buildScene;
            _buildScene = scene;
            try
            {
                Build(Registry[op.Name]);
            }
            finally
            {
                _buildScene = previous;
            }
            op.Operation.Complete();
        }

        private static void DoUnload(int handle)
        {
            foreach (var root in SceneRoots(handle))
            {
                DestroyNow(root);
            }
            Compact();
            Loaded.Remove(handle);
            if (_activeScene == handle)
            {
                _activeScene = Loaded.Count > 0 ? Loaded[0] : 0;
            }
        }
    }
}
