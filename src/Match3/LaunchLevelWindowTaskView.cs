/*
 * Shows one task from level data: an atlas sprite, and a description, both looked up through
 * TaskHelpers.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace ObroMex.Match3
{
    public class LaunchLevelWindowTaskView : View
    {
        [SerializeField]
        private Image _taskIcon;

        [SerializeField]
        private Text _taskLabel;

        [SerializeField]
        private SpriteAtlas _taskIconsAtlas;

        public void Initialize(LevelData.Task task)
        {
            _taskIcon.sprite = _taskIconsAtlas.GetSprite(TaskHelpers.GetTaskIconByTaskData(task));
            _taskLabel.text = TaskHelpers.GetTaskDescriptionByTaskData(task);
        }
    }
}
