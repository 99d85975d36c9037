/*
 * Shows an exit-confirmation window that lists the level's tasks. The submit button raises
 * ExitLevelButtonClicked for whoever subscribed, and the reject button just closes the window. The
 * task list is filled by InitializeByMediator, after Initialize has wired the buttons.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class ExitLevelWindow : Window
    {
        public event Action ExitLevelButtonClicked = () => { };

        [SerializeField]
        private Button _rejectButton;

        [SerializeField]
        private Button _submitButton;

        [SerializeField]
        private WindowTaskView _taskView;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            _submitButton.onClick.AddListener(OnSubmit);
            _rejectButton.onClick.AddListener(Close);
        }

        public void InitializeByMediator(ITask[] tasks)
        {
            for (int i = 0; i < tasks.Length; ++i)
            {
                // The first task reuses the serialized view, and each later task clones it under
                // the same parent, giving one view per task.
                var instance = i == 0 ? _taskView : Instantiate(_taskView, _taskView.transform.parent.transform);
                instance.Initialize(tasks[i]);
            }
        }
        
        private void OnSubmit()
        {
            ExitLevelButtonClicked();
        }
    }
}
