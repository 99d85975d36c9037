// Stand-in for Unity's Component, Behaviour and MonoBehaviour (messages are sent by UnityEngine.StandIn.Engine).
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        // Lifecycle bookkeeping used by the engine driver.
        internal bool _awoken;
        internal bool _enabledCalled;
        internal bool _started;
        internal bool _pendingSync;

        public Component()
        {
            // In Unity a component gets its game object only through AddComponent; here the
            // constructor takes whatever Engine.ConstructingFor holds when it runs.
            _gameObject = Engine.ConstructingFor;
        }

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject._transform;

        internal override string GetNameCore() => _gameObject.name;

        internal override void SetNameCore(string value) => _gameObject.name = value;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => _gameObject.GetComponent(type);

        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Engine.Sync(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);

        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
    }
}
