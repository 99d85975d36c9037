/*
 * Shows one in-game task: an atlas icon and a verb from TaskHelpers, plus the task's current and
 * required amounts.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class WindowTaskView : View
    {
        [SerializeField]
        private Image _taskIcon;

        [SerializeField]
        private Text _taskVerbLabel;

        [SerializeField]
        private Text _taskCurrentAmountLabel;

        [SerializeField]
        private Text _taskRequiredAmountLabel;

        [SerializeField]
        private SpriteAtlas _taskIconsAtlas;

        public void Initialize(ITask task)
        {
            _taskIcon.sprite = _taskIconsAtlas.GetSprite(TaskHelpers.GetTaskIconNameByTask(task));
            _taskVerbLabel.text = TaskHelpers.GetTaskVerbByTask(task);
            // The amounts are read once here and are not refreshed by this view afterwards.
            _taskCurrentAmountLabel.text = task.CurrentAmount.ToString();
            _taskRequiredAmountLabel.text = task.RequiredAmount.ToString();
        }
    }
}
