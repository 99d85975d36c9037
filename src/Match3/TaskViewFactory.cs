/*
 * Chooses the view prefab that matches a task's concrete type and instantiates it through the DI
 * container, so the copy gets injection. Five task types are handled, and any other task throws.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class TaskViewFactory : IFactory<ITask, BaseTaskView> {
        private BaseTaskView[] _prefabs;

        private DiContainer _container;

        public TaskViewFactory(BaseTaskView[] prefabs, DiContainer container) {
            _prefabs = prefabs;
            _container = container;
        }

        /// <summary>
        /// The is-tests run in order, so a task that fits several types gets the first matching
        /// view.
        /// </summary>
        public BaseTaskView Create(ITask task) {
            if (task is CollectTreasuresTask) {
                return GetTaskViewByType(typeof(CollectTreasuresTaskView));
            }
            if (task is CollectFloorTilesTask) {
                return GetTaskViewByType(typeof(CollectFloorTilesTaskView));
            }
            if (task is CollectShellsTask) {
                return GetTaskViewByType(typeof(CollectShellsTaskView));
            }
            if (task is CollectMarkedChipsTask) {
                return GetTaskViewByType(typeof(CollectMarkedChipsTaskView));
            }
            if (task is CollectFloatsTask) {
                return GetTaskViewByType(typeof(CollectFloatsTaskView));
            }
            throw new Exception("Unknown task type");
        }

        /// <summary>
        /// Returns a new instance of the first prefab that has a component of the given type,
        /// derived types included. It throws if no prefab has one.
        /// </summary>
        private BaseTaskView GetTaskViewByType(Type type) {
            foreach (BaseTaskView prefab in _prefabs) {
                if (prefab.GetComponent(type) != null) {
                    return _container.InstantiatePrefabForComponent<BaseTaskView>(prefab);
                }
            }
            throw new Exception("Unknown task prefab type");
        }
    }
}
