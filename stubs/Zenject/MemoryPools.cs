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

        public TValue Spawn()
        {
            var item = _inactive.Count > 0 ? _inactive.Pop() : CreateItem();
            Reinitialize(item);
            return item;
        }

        public void Despawn(TValue item)
        {
            if (_inactive.Contains(item))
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
                OnDestroyed(_inactive.Pop());
            }
        }

        internal void Prefill(int count)
        {
            for (var i = _inactive.Count; i < count; i++)
            {
                _inactive.Push(CreateItem());
            }
        }

        private TValue CreateItem()
        {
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
    /// OnDespawned, are deactivated and go back to the scene's root, where they were made.
    /// </summary>
    public class MonoPoolableMemoryPool<TParam1, TValue> : MemoryPool<TValue>
        where TValue : Component, IPoolable<TParam1>
    {
        public TValue Spawn(TParam1 param)
        {
            var item = Spawn();
            item.OnSpawned(param);
            return item;
        }

        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        protected override void OnDespawned(TValue item)
        {
            item.OnDespawned();
            item.gameObject.SetActive(false);
            if (item.transform.parent != null)
            {
                item.transform.SetParent(null, false);
            }
        }

        protected override void Reinitialize(TValue item)
        {
            item.gameObject.SetActive(true);
        }
    }
}
