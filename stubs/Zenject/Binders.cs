// Stand-in for Zenject's fluent binders (written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>Returned by Bind, BindInstance and BindInterfacesTo; also the binder of FromIFactory.</summary>
    public class ConcreteIdBinderGeneric<TContract>
    {
        internal readonly Binding Binding;

        internal ConcreteIdBinderGeneric(Binding binding)
        {
            Binding = binding;
        }

        public ConcreteIdBinderGeneric<TContract> To<TConcrete>() where TConcrete : TContract
        {
            Binding.ConcreteType = typeof(TConcrete);
            return this;
        }

        /// <summary>The first matching component (active or not) in the context's own scene.</summary>
        public ConcreteIdBinderGeneric<TContract> FromComponentInHierarchy()
        {
            var binding = Binding;
            binding.Provider = () =>
            {
                foreach (var root in binding.Container.OwnScene.Value.GetRootGameObjects())
                {
                    foreach (var component in root.GetComponentsInChildren<Component>(true))
                    {
                        if (component is TContract)
                        {
                            return component;
                        }
                    }
                }
                throw new InvalidOperationException("Zenject: no " + typeof(TContract).FullName + " in the context's scene");
            };
            return this;
        }

        /// <summary>A new component on the context's root GameObject per created object.</summary>
        public ConcreteIdBinderGeneric<TContract> FromNewComponentOnRoot()
        {
            var binding = Binding;
            binding.InjectProvided = true;
            binding.Provider = () => binding.Container.Root.AddComponent(typeof(TContract));
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsSingle()
        {
            return AsCached();
        }

        public ConcreteIdBinderGeneric<TContract> AsCached()
        {
            Binding.Cached = true;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsTransient()
        {
            Binding.Cached = false;
            return this;
        }

        /// <summary>Constructor arguments, matched to parameters by type.</summary>
        public ConcreteIdBinderGeneric<TContract> WithArguments<TArg>(TArg argument)
        {
            Binding.Arguments.Add(new KeyValuePair<Type, object>(typeof(TArg), argument));
            return this;
        }

        /// <summary>The object is built when the container starts, not on first use.</summary>
        public void NonLazy()
        {
            Binding.Container.AddNonLazy(Binding);
        }

        /// <summary>Resolves only for objects whose type is assignable to T.</summary>
        public ConcreteIdBinderGeneric<TContract> WhenInjectedInto<T>()
        {
            Binding.WhenInjectedInto = typeof(T);
            return this;
        }
    }

    /// <summary>Returned by BindFactory&lt;TContract, TFactory&gt;: a factory of no runtime argument.</summary>
    public class FactoryToChoiceIdBinder<TContract>
    {
        private readonly Binding _binding;
        private Func<TContract> _create;

        /// <summary>Every call names where objects come from (FromComponentInNewPrefab, FromPoolableMemoryPool).</summary>
        internal FactoryToChoiceIdBinder(Binding binding)
        {
            _binding = binding;
            binding.OnCreated = factory => ((PlaceholderFactory<TContract>)factory).Creator = () => _create();
        }

        public FactoryToChoiceIdBinder<TContract> WithId(object id)
        {
            _binding.Container.Unregister(_binding);
            _binding.Id = id;
            _binding.Container.Register(_binding);
            return this;
        }

        /// <summary>Each Create instantiates a new, injected copy of the prefab.</summary>
        public FactoryToChoiceIdBinder<TContract> FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            var container = _binding.Container;
            _create = () => container.InstantiatePrefabForComponent<TContract>(prefab);
            return this;
        }

        /// <summary>Create spawns from a pool of TPool and passes the pool to OnSpawned.</summary>
        public FactoryToChoiceIdBinder<TContract> FromPoolableMemoryPool<TItem, TPool>(
            Action<MemoryPoolInitialSizeMaxSizeBinder<TItem>> configure)
            where TItem : Component, TContract, IPoolable<IMemoryPool>
            where TPool : MonoPoolableMemoryPool<IMemoryPool, TItem>
        {
            var container = _binding.Container;
            var poolBinding = new Binding(container, typeof(TPool)) { Cached = true };
            var poolBinder = new MemoryPoolInitialSizeMaxSizeBinder<TItem>(poolBinding);
            configure(poolBinder);
            _create = () =>
            {
                var pool = (TPool)poolBinding.GetInstance();
                return pool.Spawn(pool);
            };
            return this;
        }
    }

    /// <summary>Returned by BindFactory&lt;TParam1, TContract, TFactory&gt;: a factory of one runtime argument.</summary>
    public class FactoryToChoiceIdBinder<TParam1, TContract>
    {
        private readonly Binding _binding;
        private Func<TParam1, TContract> _create;

        internal FactoryToChoiceIdBinder(Binding binding)
        {
            _binding = binding;
            var container = binding.Container;
            // No From: the object is built by its constructor, which gets the runtime argument by type.
            _create = param => (TContract)container.Instantiate(typeof(TContract),
                new List<KeyValuePair<Type, object>> { new KeyValuePair<Type, object>(typeof(TParam1), param) });
            binding.OnCreated = factory => ((PlaceholderFactory<TParam1, TContract>)factory).Creator = param => _create(param);
        }

        /// <summary>One TFactory, built with injection, serves every Create.</summary>
        public FactoryToChoiceIdBinder<TParam1, TContract> FromFactory<TFactory>()
            where TFactory : IFactory<TParam1, TContract>
        {
            return FromIFactory(binding => binding.To<TFactory>().AsCached());
        }

        /// <summary>The binder chooses the IFactory (To&lt;X&gt;(), AsCached, WithArguments, NonLazy).</summary>
        public FactoryToChoiceIdBinder<TParam1, TContract> FromIFactory(
            Action<ConcreteIdBinderGeneric<IFactory<TParam1, TContract>>> configure)
        {
            var factoryBinding = new Binding(_binding.Container, typeof(IFactory<TParam1, TContract>));
            configure(new ConcreteIdBinderGeneric<IFactory<TParam1, TContract>>(factoryBinding));
            _create = param => ((IFactory<TParam1, TContract>)factoryBinding.GetInstance()).Create(param);
            return this;
        }
    }

    /// <summary>Returned by BindMemoryPool and given to FromPoolableMemoryPool's configure action.</summary>
    public class MemoryPoolInitialSizeMaxSizeBinder<TItem>
    {
        private readonly Binding _poolBinding;
        private Func<TItem> _itemFactory;

        internal MemoryPoolInitialSizeMaxSizeBinder(Binding poolBinding)
        {
            _poolBinding = poolBinding;
            poolBinding.OnCreated = pool => ((MemoryPool<TItem>)pool).ItemFactory = () => _itemFactory();
        }

        /// <summary>The pool is filled with that many items when the container starts.</summary>
        public MemoryPoolInitialSizeMaxSizeBinder<TItem> WithInitialSize(int size)
        {
            _poolBinding.Container.AddAfterInstall(() => ((MemoryPool<TItem>)_poolBinding.GetInstance()).Prefill(size));
            return this;
        }

        /// <summary>Items are new, injected copies of the prefab.</summary>
        public MemoryPoolInitialSizeMaxSizeBinder<TItem> FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            var container = _poolBinding.Container;
            _itemFactory = () => container.InstantiatePrefabForComponent<TItem>(prefab);
            return this;
        }

        /// <summary>Items come from resolving TItem in the container.</summary>
        public MemoryPoolInitialSizeMaxSizeBinder<TItem> FromResolve()
        {
            var container = _poolBinding.Container;
            _itemFactory = () => (TItem)container.ResolveType(typeof(TItem), null, false, null);
            return this;
        }
    }
}
