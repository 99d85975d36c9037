/*
 * Panel holding one task view per level task, keyed by the task object so that update and collect
 * calls reach the right view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Match3
{
    public class TasksPanelView : View
    {
        [Inject]
        private BaseTaskView.Factory _taskViewFactory;

        [SerializeField] private Transform _tasksContainer;
        [SerializeField] private Image _line;

        private Dictionary<ITask, BaseTaskView> _viewRegistry;

        public void Initialize(ITask[] tasks)
        {
            // Rebuilt on each call; a task that appears twice in the array makes Add throw.
            _viewRegistry = new Dictionary<ITask, BaseTaskView>();

            foreach (var task in tasks)
            {
                var taskView = _taskViewFactory.Create(task);
                var rectTransform = taskView.GetComponent<RectTransform>();
                rectTransform.SetParent(_tasksContainer, worldPositionStays: false);
                rectTransform.localPosition = Vector3.zero;
                taskView.Initialize(task);
                _viewRegistry.Add(task, taskView);
            }

            // The divider line is hidden only when exactly one task is shown.
            if (tasks.Length == 1)
            {
                _line.gameObject.SetActive(false);
            }
        }

        public void UpdateTask(ITask task)
        {
            if (_viewRegistry.TryGetValue(task, out var view))
            {
                view.UpdateTask(task);
            }
        }

        /// <summary>
        /// A task with no view is ignored, and its onComplete is then never called.
        /// </summary>
        public void CollectTask(ITask task, INode node, Action onComplete)
        {
            if (_viewRegistry.TryGetValue(task, out var view))
            {
                view.Collect(node, onComplete);
            }
        }
    }
}
