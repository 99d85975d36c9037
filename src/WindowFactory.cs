/*
 * Creates a window by type. The first prefab that carries a component of that type, subclasses
 * included, is instantiated through the DI container so it gets injection; if no prefab matches,
 * it throws.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex {
    public class WindowFactory : IFactory<Type, BaseWindow> {
        private BaseWindow[] _prefabs;

        private DiContainer _container;

        public WindowFactory(BaseWindow[] prefabs, DiContainer container) {
            _prefabs = prefabs;
            _container = container;
        }

        public BaseWindow Create(Type windowType) {
            foreach (var prefab in _prefabs) {
                if (prefab.GetComponent(windowType) != null) {
                    return _container.InstantiatePrefabForComponent<BaseWindow>(prefab);
                }
            }
            throw new Exception("Unknown window type");
        }
    }
}
