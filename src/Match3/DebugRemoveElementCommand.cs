/*
 * Debug tool that removes whatever sits at a field point, bypassing normal rules, while the game
 * is running and the UI is not locked.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class DebugRemoveElementCommand : ICommand<Vector2Int>
    {
        [Inject]
        private Game _game;

        [Inject]
        private HitSlotSignal _hitSlotSignal;

        [Inject]
        private ResetHintSignal _resetHintSignal;

        public void Execute(Vector2Int point)
        {
            if (!_game.Started || _game.Finished || _game.UILockedNow) return;

            _resetHintSignal.Fire();
            
            // Points with no slot are ignored.
            var slot = _game.Field[point];
            if (slot == null) return;

            // Sudo and Secondary mark the hit as a forced, secondary removal.
            _hitSlotSignal.Fire(slot,
                new RemoveElementOptions { Sudo = true, Secondary = true });
        }
    }
}
