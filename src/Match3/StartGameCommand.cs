/*
 * Marks the game as started; ToggleSlotCommand ignores all input until then.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class StartGameCommand : ICommand
    {
        [Inject] private Game _game;
        
        public void Execute()
        {
            _game.Started = true;
        }
    }
}
