/*
 * Only sets the game's main-iteration flag; repeated requests before it is handled leave the same
 * single flag.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class RequestGameIterationCommand : ICommand
    {
        [Inject] private Game _game = default;

        public void Execute()
        {
            _game.MainIterationRequested = true;
        }
    }
}
