/*
 * Handles the repeat-level window. Repeat asks for the current level's data to be fetched, and the
 * window stays open until the fetch result arrives. Success opens a fixed launch window for the
 * fetched level. A fetch error or a reject goes back to the lobby with an empty GameResult.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class RepeatLevelWindowMediator : Mediator<RepeatLevelWindow>
    {
        [Inject]
        private Game _game;

        [Inject]
        private PrefetchLevelDataSignal _prefetchLevelDataSignal;

        [Inject]
        private SwitchToLobbySignal _switchToLobbySignal;

        [Inject]
        private PushWindowSignal _pushWindowSignal;

        [Inject]
        private LevelFetchedSignal _levelFetchedSignal;

        [Inject]
        private LevelFetchingErrorSignal _levelFetchingErrorSignal;
        
        public override void OnRegister()
        {
            _levelFetchedSignal.Listen(OnLevelFetched);
            _levelFetchingErrorSignal.Listen(OnLevelFetchingError);
            View.RepeatButtonClicked += OnRepeatButtonClicked;
            View.RejectButtonClicked += OnRejectButtonClicked;
        }

        public override void OnRemove()
        {
            _levelFetchedSignal.Unlisten(OnLevelFetched);
            _levelFetchingErrorSignal.Unlisten(OnLevelFetchingError);
            View.RepeatButtonClicked -= OnRepeatButtonClicked;
            View.RejectButtonClicked -= OnRejectButtonClicked;
        }
        
        /// <summary>
        /// This window closes before the launch window is pushed. Fixed is set here as well, on top
        /// of the launch options' UIHiding default.
        /// </summary>
        private void OnLevelFetched(Level levelData)
        {
            View.Close();
            _pushWindowSignal.Fire(typeof(LaunchLevelWindow), new LaunchLevelWindowOptions { LevelData = levelData, Fixed = true});
        }

        /// <summary>
        /// A failed fetch cannot retry from here, so the player returns to the lobby.
        /// </summary>
        private void OnLevelFetchingError()
        {
            View.Close();
            _switchToLobbySignal.Fire(new GameResult());
        }

        /// <summary>
        /// This only fires the prefetch; the window's fate depends on which fetch signal answers.
        /// </summary>
        public void OnRepeatButtonClicked()
        {
            _prefetchLevelDataSignal.Fire(_game.Level);
        }

        private void OnRejectButtonClicked()
        {
            View.Close();
            _switchToLobbySignal.Fire(new GameResult());
        }
    }
}
