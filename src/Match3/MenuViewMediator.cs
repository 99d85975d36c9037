/*
 * Binds the in-game menu view to game state and signals. Incoming mute-state and game-finishing
 * signals are forwarded to the view. The view's button events are turned into signals: the effects
 * and music toggles, and an exit that either asks for confirmation or leaves at once. Listeners
 * are attached before the view is initialized, and the same signal listeners are removed in
 * OnRemove.
 */
using Zenject;


namespace ObroMex.Match3 {
    public class MenuViewMediator : Mediator<MenuView> {
        [Inject]
        private Game _game;
        [Inject]
        private IAudioPlayer _audioPlayer;

        [Inject]
        private PushWindowSignal _pushWindowSignal;
        [Inject]
        private ToggleEffectsStateSignal _toggleEffectsStateSignal;
        [Inject]
        private ToggleMusicStateSignal _toggleMusicStateSignal;
        [Inject]
        private SwitchToLobbySignal _switchToLobbySignal;
        [Inject]
        private EffectsStateUpdateSignal _effectsStateUpdateSignal;
        [Inject]
        private MusicStateUpdateSignal _musicStateUpdateSignal;
        [Inject]
        private GameFinishingSignal _gameFinishingSignal;

        public override void OnRegister () {
            _effectsStateUpdateSignal.Listen (View.UpdateEffectsState);
            _musicStateUpdateSignal.Listen (View.UpdateMusicState);
            // When the game finishes, the menu button is hidden whatever the result.
            _gameFinishingSignal.Listen (OnGameFinishing);

            View.ExitButtonClicked += OnExitButtonClicked;
            // These handlers must be attached before View.Initialize, because Initialize binds the
            // Invoke of the event's delegate as it stands at that moment.
            View.EffectsStateToggleButtonClicked += _toggleEffectsStateSignal.Fire;
            View.MusicStateToggleButtonClicked += _toggleMusicStateSignal.Fire;

            // Starts the icons from the audio player's current mute flags; later changes arrive
            // through the two update signals.
            View.Initialize (_audioPlayer.MuteEffects, _audioPlayer.MuteMusic);
        }

        public override void OnRemove () {
            _effectsStateUpdateSignal.Unlisten (View.UpdateEffectsState);
            _musicStateUpdateSignal.Unlisten (View.UpdateMusicState);
            _gameFinishingSignal.Unlisten (OnGameFinishing);

            View.ExitButtonClicked -= OnExitButtonClicked;
        }

        /// <summary>
        /// While the game is open the player gets a confirmation window; otherwise the game returns
        /// to the lobby at once with a result marked as an instant exit.
        /// </summary>
        private void OnExitButtonClicked () {
            if (_game.Opened) {
                var windowOptions = new ExitLevelWindowOptions ();
                _pushWindowSignal.Fire (typeof (ExitLevelWindow), windowOptions);
            }
            else {
                var gameResult = new GameResult ();
                gameResult.InstantExit = true;

                _switchToLobbySignal.Fire (gameResult);
            }
        }

        private void OnGameFinishing (bool win) {
            View.Hide ();
        }
    }
}
