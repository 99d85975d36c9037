/*
 * Asks for a field shuffle when the field is settled and no valid move remains.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class CheckNeedShuffleFieldCommand : ICommand
    {
        [Inject]
        private Game _game;
        
        [Inject]
        private MovesFinder _movesFinder;

        [Inject]
        private ShuffleFieldSignal _shuffleFieldSignal;

        public void Execute()
        {
            if (_game.FieldAtRest() && !_movesFinder.ValidMoveExists())
            {
                // The shuffle signal is fired with false.
                _shuffleFieldSignal.Fire(false);
            }
        }
    }
}
