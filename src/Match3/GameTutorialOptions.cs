using UnityEngine;

namespace ObroMex.Match3
{
    /// <summary>
    /// An in-level tutorial step, read from the level's tutorial file (camelCase keys, enum names).
    /// Hint holds one cell (a simple hint) or two (an element and its swap target); ActiveSlots,
    /// when set, are the only cells that take input.
    /// </summary>
    public class GameTutorialOptions : TutorialOptions
    {
        public enum ExitConditionType
        {
            Backdrop,
            Confirm,
            Move
        }

        public Vector2Int[] Hint { get; set; }
        public Vector2Int[] ActiveSlots { get; set; }
        public Vector2Int[] LightedSlots { get; set; }
        public Vector2Int? SlotPointer { get; set; }
        public bool PreventToggleMoving { get; set; }
        public ExitConditionType ExitCondition { get; set; }
    }
}
