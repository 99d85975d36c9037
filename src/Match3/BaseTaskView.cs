/*
 * Base view for one task's counter in the tasks panel: it shows how many units are still needed
 * and, on later updates, plays its Animation and swaps the number for a check mark once the task
 * is complete. Subclasses supply Collect, the effect shown when a board node counts toward the
 * task.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Match3
{
    [RequireComponent(typeof(Animation))]
    public abstract class BaseTaskView : View
    {
        public class Factory : PlaceholderFactory<ITask, BaseTaskView>
        {
        }

        [SerializeField] 
        private Text _amountLabel;

        [SerializeField] 
        private GameObject _checkMark;

        private Animation _animation;

        private void Awake()
        {
            _animation = GetComponent<Animation>();
        }

        public void Initialize(ITask task)
        {
            UpdateAmountLabel(task, true);
        }

        /// <summary>
        /// The label shows RequiredAmount minus CurrentAmount, e.g. 10 required and 3 done shows 7;
        /// the initial call stops here, so setup plays no animation and shows no check mark.
        /// </summary>
        private void UpdateAmountLabel(ITask task, bool initial = false)
        {
            _amountLabel.text = (task.RequiredAmount - task.CurrentAmount).ToString();

            if (initial)
            {
                return;
            }

            _animation.Play();

            if (task.Completed)
            {
                _checkMark.SetActive(true);
                _amountLabel.gameObject.SetActive(false);
            }
        }

        public void UpdateTask(ITask task)
        {
            UpdateAmountLabel(task);
        }

        public abstract void Collect(INode node, Action onComplete);
    }
}
