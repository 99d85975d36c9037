/*
 * Maps a booster type to a prefab and instantiates it through the DI container, so the copy
 * receives injection. Only Shovel is handled, and any other type throws.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class BoosterAnimationViewFactory : IFactory<BoosterType, BoosterAnimationView> {
        private BoosterAnimationView[] _prefabs;

        private DiContainer _container;

        public BoosterAnimationViewFactory(BoosterAnimationView[] prefabs, DiContainer container) {
            _prefabs = prefabs;
            _container = container;
        }

        public BoosterAnimationView Create(BoosterType boosterType) {
            if (boosterType == BoosterType.Shovel) {
                return GetBoosterAnimationViewByType(typeof(ShovelBoosterAnimationView));
            }
            throw new Exception("Unknown booster type");
        }

        /// <summary>
        /// Picks the first prefab that carries a component of the given type, where GetComponent
        /// also matches subclasses. It throws when no prefab has one.
        /// </summary>
        private BoosterAnimationView GetBoosterAnimationViewByType(Type type) {
            foreach (BoosterAnimationView prefab in _prefabs) {
                if (prefab.GetComponent(type) != null) {
                    return _container.InstantiatePrefabForComponent<BoosterAnimationView>(prefab);
                }
            }
            throw new Exception("Unknown booster prefab type");
        }
    }
}
