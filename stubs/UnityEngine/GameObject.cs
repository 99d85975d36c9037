// Stand-in for Unity's GameObject: components, activation, tags, Find/FindWithTag.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal int _sceneHandle;
        private string _tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.RegisterGameObject(this);
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = _transform; t != null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf || t._gameObject._isAsset)
                    {
                        return false;
                    }
                }
                return !_destroyed;
            }
        }

        public string tag
        {
            get => _tag;
            // Any string is stored as the tag here, and null becomes "Untagged"; Unity throws when
            // given a tag that is not defined in its tag manager.
            set => _tag = value ?? "Untagged";
        }

        public Scene scene => new Scene(_transform.root._gameObject._sceneHandle);

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() => Collect<T>(false, true).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = Collect<T>(true, includeInactive);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(true, includeInactive).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                var c = t._gameObject.activeInHierarchy ? t._gameObject.GetComponent(typeof(T)) : null;
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default;
        }

        private List<T> Collect<T>(bool recurse, bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, recurse, includeInactive);
            return list;
        }

        private static void Collect<T>(GameObject go, List<T> into, bool recurse, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go._components)
            {
                if (!c._destroyed && c is T match)
                {
                    into.Add(match);
                }
            }
            if (recurse)
            {
                foreach (var child in go._transform._children.ToArray())
                {
                    Collect(child._gameObject, into, true, includeInactive);
                }
            }
        }

        public static GameObject Find(string name) => Engine.FindGameObject(name);

        public static GameObject FindWithTag(string tag) => Engine.FindGameObjectWithTag(tag);
    }
}
