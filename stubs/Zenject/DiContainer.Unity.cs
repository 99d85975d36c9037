// Stand-in for Zenject's DiContainer, its factory, pool and prefab part (written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public partial class DiContainer
    {
        /// <summary>The context's GameObject (new components "on root" go there).</summary>
        internal GameObject Root;

        /// <summary>Set for a scene container: the scene searched by FromComponentInHierarchy.</summary>
        internal Scene? OwnScene;

        public FactoryToChoiceIdBinder<TContract> BindFactory<TContract, TFactory>()
            where TFactory : PlaceholderFactory<TContract>
        {
            var binding = new Binding(this, typeof(TFactory)) { Cached = true };
            Register(binding);
            return new FactoryToChoiceIdBinder<TContract>(binding);
        }

        public FactoryToChoiceIdBinder<TParam1, TContract> BindFactory<TParam1, TContract, TFactory>()
            where TFactory : PlaceholderFactory<TParam1, TContract>
        {
            var binding = new Binding(this, typeof(TFactory)) { Cached = true };
            Register(binding);
            return new FactoryToChoiceIdBinder<TParam1, TContract>(binding);
        }

        /// <summary>Binds the pool type itself (one pool per container).</summary>
        public MemoryPoolInitialSizeMaxSizeBinder<TItem> BindMemoryPool<TItem, TPool>()
            where TPool : MemoryPool<TItem>
        {
            var binding = new Binding(this, typeof(TPool)) { Cached = true };
            Register(binding);
            return new MemoryPoolInitialSizeMaxSizeBinder<TItem>(binding);
        }

        /// <summary>
        /// Copies the prefab (a GameObject or a component on one) with Object.Instantiate into this
        /// context's scene, injects every MonoBehaviour of the new tree and returns its
        /// first T. Awake has run (the copy is made as Unity makes it).
        /// </summary>
        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab)
        {
            if (prefab == null)
            {
                throw new ArgumentNullException(nameof(prefab), "Zenject: prefab for " + typeof(T).Name + " is null");
            }
            GameObject source = prefab as GameObject;
            if (source == null && prefab is Component component)
            {
                source = component.gameObject;
            }
            if (source == null)
            {
                throw new ArgumentException("Zenject: " + prefab.name + " is not a prefab holding " + typeof(T).Name);
            }
            // New objects go to the active scene; for the copy's sake the context's scene is
            // made active until it is made (and awake), then the active scene is put back.
            var active = SceneManager.GetActiveScene();
            var swap = OwnScene.HasValue && OwnScene.Value != active && OwnScene.Value.isLoaded
                && SceneManager.SetActiveScene(OwnScene.Value);
            GameObject copy;
            try
            {
                copy = UnityEngine.Object.Instantiate(source);
            }
            finally
            {
                if (swap)
                {
                    SceneManager.SetActiveScene(active);
                }
            }
            InjectGameObject(copy);
            foreach (var candidate in copy.GetComponentsInChildren<Component>(true))
            {
                if (candidate is T result)
                {
                    return result;
                }
            }
            throw new InvalidOperationException("Zenject: prefab " + prefab.name + " has no " + typeof(T).Name);
        }

        /// <summary>Injects every MonoBehaviour of the GameObject's tree, active or not.</summary>
        internal void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour != null)
                {
                    Inject(behaviour);
                }
            }
        }

        internal IEnumerable<GameObject> HierarchyRoots()
        {
            if (OwnScene.HasValue)
            {
                return OwnScene.Value.GetRootGameObjects();
            }
            return Root != null ? new[] { Root } : new GameObject[0];
        }

        internal Component FindComponentInHierarchy(Type type)
        {
            foreach (var root in HierarchyRoots())
            {
                foreach (var component in root.GetComponentsInChildren<Component>(true))
                {
                    if (type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        internal Component AddComponentOnRoot(Type type)
        {
            if (Root == null)
            {
                throw new InvalidOperationException("Zenject: no context root for a new " + type.Name);
            }
            return Root.AddComponent(type);
        }
    }
}
