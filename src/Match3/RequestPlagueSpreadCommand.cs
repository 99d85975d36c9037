/*
 * Sets the plague-spread request only on levels with plague mechanics; on other levels the request
 * is ignored.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class RequestPlagueSpreadCommand : ICommand
    {
        [Inject] private Game _game = default;

        public void Execute()
        {
            if (_game.ContainsPlagueMechanics)
            {
                _game.PlagueSpreadRequested = true;
            }
        }
    }
}
