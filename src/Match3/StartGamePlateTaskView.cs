/*
 * Fills one task row of the start-of-level plate: an icon from a sprite atlas looked up by a name
 * derived from the task, and a text description of the task.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using Zenject;


namespace ObroMex.Match3 {
    public class StartGamePlateTaskView : View {
        [SerializeField]
        private Image _taskIcon;

        [SerializeField]
        private Text _taskLabel;

        [SerializeField]
        private SpriteAtlas _taskIconsAtlas;

        public void Initialize (ITask task) {
            _taskIcon.sprite = _taskIconsAtlas.GetSprite (TaskHelpers.GetTaskIconNameByTask (task));
            _taskLabel.text = TaskHelpers.GetTaskDescriptionByTask (task);
        }
    }
}
