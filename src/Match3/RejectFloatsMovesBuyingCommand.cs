/*
 * Declining the purchase of float moves releases the game and then requests that the game finish.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class RejectFloatsMovesBuyingCommand : ICommand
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
