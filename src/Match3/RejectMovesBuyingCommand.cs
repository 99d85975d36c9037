/*
 * Declining the purchase of moves releases the game and then requests that the game finish, the
 * same steps as for float moves.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class RejectMovesBuyingCommand : ICommand
    {
        [Inject] private Game _game = default;
        [Inject] private RequestGameFinishSignal _requestGameFinishSignal = default;

        public void Execute()
        {
            _game.Release(true);
            _requestGameFinishSignal.Fire();
        }
    }
}
