/*
 * Restarts the hint countdown and withdraws any hint currently shown.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ResetHintCommand : ICommand
    {
        [Inject] private Game _game = default;
        [Inject] private HintResetSignal _hintResetSignal = default;

        public void Execute()
        {
            // The timer resets even when no hint is shown.
            _game.HintTimer = 0.0f;
            if (_game.CurrentHint != null)
            {
                // The reset signal gets the hint before the reference is cleared.
                _hintResetSignal.Fire(_game.CurrentHint);
                _game.CurrentHint = null;
            }
        }
    }
}
