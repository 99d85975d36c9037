/*
 * Drives the booster button for the shovel. The count and enabled state come from the player at
 * registration. Booster updates for other types are ignored. A click either activates the shovel
 * or deactivates whatever booster is active.
 */
using Zenject;


namespace ObroMex.Match3 {
    public class ShovelButtonViewMediator : Mediator<BoosterButtonView> {
        [Inject]
        private Player _player;
        [Inject]
        private Game _game;
        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private ActivateBoosterSignal _activateBoosterSignal;
        [Inject]
        private DeactivateBoosterSignal _deactivateBoosterSignal;
        [Inject]
        private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;

        public override void OnRegister () {
            _playerBoostersUpdateSignal.Listen (OnBoostersUpdate);

            View.ToggleButtonClicked += OnToggleButtonClicked;
            // The second argument is the negation of the shovel's availability.
            View.Initialize (_player.GetBoostersAmount (BoosterType.Shovel), !_player.BoosterIsAvailable (BoosterType.Shovel));
        }

        public override void OnRemove () {
            _playerBoostersUpdateSignal.Unlisten (OnBoostersUpdate);
        }

        private void OnBoostersUpdate (BoosterType boosterType, int amount) {
            if (boosterType != BoosterType.Shovel)
                return;

            View.UpdateBoostersAmount (amount);
        }

        private void OnToggleButtonClicked () {
            // Any active booster, not only the shovel, makes the click a deactivation, so the
            // button also cancels another booster.
            if (!_game.ActiveBooster.HasValue) {
                _activateBoosterSignal.Fire (BoosterType.Shovel);
            }
            else {
                _deactivateBoosterSignal.Fire ();
            }
        }
    }
}
