/*
 * Connects the exit window to the running game. On registration it fills the window with the
 * game's current tasks. On confirmed exit it fires the instant-exit signal first and then the
 * switch to the lobby.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ExitLevelWindowMediator : Mediator<ExitLevelWindow>
    {
        [Inject]
        private Game _game;

        [Inject]
        private SwitchToLobbySignal _switchToLobbySignal;

        [Inject]
        private ProcessInstantExitSignal _processInstantExitSignal;
        
        public override void OnRegister()
        {
            View.ExitLevelButtonClicked += OnExitButtonClicked;
            View.InitializeByMediator(_game.Tasks.ToArray());
        }

        public override void OnRemove()
        {
            View.ExitLevelButtonClicked -= OnExitButtonClicked;
        }

        private void OnExitButtonClicked()
        {
            _processInstantExitSignal.Fire();
            // InstantExit is true only when the game is not Opened.
            _switchToLobbySignal.Fire(new GameResult {InstantExit = !_game.Opened});
        }
    }
}
