/*
 * Handles the soft-currency window's two buttons. Each closes the window first. Play then requests
 * level data, and info pushes the game-loop window. Handlers attach in OnRegister and detach in
 * OnRemove.
 */
using ObroMex.Match3;
using Zenject;

namespace ObroMex.Meta {
    public class SoftCurrencyWindowMediator : Mediator<SoftCurrencyWindow> {
        #region Injects

        [Inject] private Player _player;

        [Inject] private PrefetchLevelDataSignal _prefetchLevelDataSignal;
        [Inject] private PushWindowSignal _pushWindowSignal;

        #endregion

        #region Life cycle methods

        public override void OnRegister() {
            View.PlayButtonClicked += OnPlayButtonClicked;
            View.InfoButtonClicked += OnInfoButtonClicked;
        }

        public override void OnRemove() {
            View.PlayButtonClicked -= OnPlayButtonClicked;
            View.InfoButtonClicked -= OnInfoButtonClicked;
        }
        
        #endregion

        #region Private methods

        private void OnPlayButtonClicked() {
            View.Close();
            // Always prefetches the player's current level, not a chosen one.
            _prefetchLevelDataSignal.Fire(_player.Level);
        }

        private void OnInfoButtonClicked() {
            View.Close();
            _pushWindowSignal.Fire(typeof(GameLoopWindow), WindowOptions.Empty);
        }

        #endregion
    }
}
