/*
 * Switches the game into the given bot mode and requests an iteration so the change takes effect.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ActivateBotModeCommand : ICommand<BotMode>
    {
        [Inject]
        private Game _game;
        
        [Inject]
        private RequestGameIterationSignal _requestGameIterationSignal;
        
        public void Execute(BotMode mode)
        {
            _game.BotMode = mode;
            _game.BotEnabled = true;
            
            _requestGameIterationSignal.Fire();
        }
    }
}
