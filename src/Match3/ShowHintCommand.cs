/*
 * Makes the given hint current. A hint already shown is reset first, then the selection is cleared
 * and the new hint is announced.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ShowHintCommand : ICommand<Hint>
    {
        [Inject] private Game _game;
        [Inject] private MovesFinder _movesFinder;
        [Inject] private ResetHintSignal _resetHintSignal;
        [Inject] private ResetSelectionSignal _resetSelectionSignal;
        [Inject] private HintShowingSignal _hintShowingSignal;
        
        public void Execute(Hint hint)
        {
            if (_game.CurrentHint != null)
                _resetHintSignal.Fire();
            
            _game.CurrentHint = hint;
            _resetSelectionSignal.Fire();
            _hintShowingSignal.Fire(hint);
        }
    }
}
