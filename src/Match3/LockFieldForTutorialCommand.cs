/*
 * Resets the per-move tutorial flag. When a move tutorial is current, it locks the UI, using
 * LockedForTutorial so the lock is taken only once.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class LockFieldForTutorialCommand : ICommand {
        [Inject] private Game _game;

        public void Execute() {
            _game.CurrentMoveTutorialProcessed = false;

            if (_game.GetCurrentMoveTutorial() != null && !_game.LockedForTutorial) {
                _game.LockUI();
                _game.LockedForTutorial = true;
            }
        }
    }
}
