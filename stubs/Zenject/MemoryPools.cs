// Stand-in for Zenject's memory pools (written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public interface IMemoryPool
    {
        void Despawn(object item);
    }

    public interface IPoolable<TParam1>
    {
        void OnSpawned(TParam1 param);

        void OnDespawned();
    }

    /// <summary>
    /// Keeps despawned items for reuse. OnCreated runs when an item is made, Reinitialize on each
    /// Spawn, OnDespawned on Despawn, OnDestroyed on Clear.
    /// </summary>
    public class MemoryPool<TValue> : IMemoryPool
    {
        internal Func<TValue> ItemFactory;

        private readonly Stack<TValue> _inactive = new Stack<TValue>();
        private readonly HashSet<object> _inactiveSet = new HashSet<object>();

        public TValue Spawn()
        {
            TValue item;
            if (_inactive.Count > 0)
            {
                item = _inactive.Pop();
                _inactiveSet.Remove(item);
            }
            else
            {
                item = CreateItem();
            }
            Reinitialize(item);
            return item;
        }

        public void Despawn(TValue item)
        {
            if (!_inactiveSet.Add(item))
            {
                throw new InvalidOperationException("Zenject: item despawned twice to " + GetType().Name);
            }
            OnDespawned(item);
            _inactive.Push(item);
        }

        void IMemoryPool.Despawn(object item)
        {
            Despawn((TValue)item);
        }

        /// <summary>Destroys every despawned item.</summary>
        public void Clear()
        {
            while (_inactive.Count > 0)
            {
                var item = _inactive.Pop();
                _inactiveSet.Remove(item);
                OnDestroyed(item);
            }
        }

        internal void Prefill(int count)
        {
            for (var i = _inactive.Count; i < count; i++)
            {
                var item = CreateItem();
                _inactiveSet.Add(item);
                _inactive.Push(item);
            }
        }

        private TValue CreateItem()
        {
            if (ItemFactory == null)
            {
                throw new InvalidOperationException("Zenject: pool " + GetType().Name + " was not bound");
            }
            var item = ItemFactory();
            OnCreated(item);
            return item;
        }

        protected virtual void OnCreated(TValue item)
        {
        }

        protected virtual void OnDestroyed(TValue item)
        {
        }

        protected virtual void OnDespawned(TValue item)
        {
        }

        protected virtual void Reinitialize(TValue item)
        {
        }
    }

    /// <summary>
    /// A pool of components: spawned items are active and get OnSpawned(param); despawned ones get
    /// OnDespawned, go back under their first parent and are deactivated.
    /// </summary>
    public class MonoPoolableMemoryPool<TParam1, TValue> : MemoryPool<TValue>
        where TValue : Component, IPoolable<TParam1>
    {
        private readonly Dictionary<TValue, Transform> _originalParents = new Dictionary<TValue, Transform>();

        public TValue Spawn(TParam1 param)
        {
            var item = Spawn();
            item.OnSpawned(param);
            return item;
        }

        protected override void OnCreated(TValue item)
        {
            _originalParents[item] = item.transform.parent;
            item.gameObject.SetActive(false);
        }

        protected override void OnDestroyed(TValue item)
        {
            _originalParents.Remove(item);
            UnityEngine.Object.Destroy(item.gameObject);
        }

        protected override void OnDespawned(TValue item)
        {
            item.OnDespawned();
            item.gameObject.SetActive(false);
            if (_originalParents.TryGetValue(item, out var parent) && item.transform.parent != parent)
            {
                item.transform.SetParent(parent, false);
            }
        }

        protected override void Reinitialize(TValue item)
        {
            item.gameObject.SetActive(true);
        }
    }
}
