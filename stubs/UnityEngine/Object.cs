// Stand-in for Unity's UnityEngine.Object: names, fake-null equality, Destroy, Instantiate, DontDestroyOnLoad.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        internal bool _destroyQueued;
        private string _name = string.Empty;

        public string name
        {
            get => GetNameCore();
            set => SetNameCore(value);
        }

        internal virtual string GetNameCore() => _name;

        internal virtual void SetNameCore(string value) => _name = value ?? string.Empty;

        /// <summary>
        /// Unity counts an object as destroyed once its native object is gone; here only the
        /// _destroyed flag decides, and fake-null equality and the bool conversion rest on it.
        /// </summary>
        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x);
            bool yNull = !IsAlive(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            return other == null && _destroyed;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target) => Engine.MoveToDontDestroyOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent);
    }
}
