// Stand-in for Zenject's DiContainer, its factory, pool and prefab part (written from the game's calls).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public partial class DiContainer
    {
        /// <summary>The context's GameObject (new components "on root" go there).</summary>
        internal GameObject Root;

        /// <summary>Set for a scene container: its scene (FromComponentInHierarchy, new prefab copies).</summary>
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
            var source = prefab as GameObject ?? ((Component)prefab).gameObject;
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
            return copy.GetComponentInChildren<T>(true);
        }

        /// <summary>Injects every MonoBehaviour of the GameObject's tree, active or not.</summary>
        internal void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }
        }
    }
}
