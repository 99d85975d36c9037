/*
 * Binds the currency panel to the player. It listens for currency update signals, opens the game
 * store window when the add button is clicked, and seeds the panel with the player's current hard
 * currency.
 */
namespace ObroMex
{
    using Zenject;

    public class HardCurrencyPanelViewMediator : Mediator<HardCurrencyPanelView>
    {
        [Inject]
        private Player _player;

        [Inject]
        private PushWindowSignal _pushWindowSignal;

        [Inject]
        private HardCurrencyUpdateSignal _hardCurrencyUpdateSignal;

        public override void OnRegister()
        {
            _hardCurrencyUpdateSignal.Listen(OnHardCurrencyUpdate);
            // Must come before Initialize, which captures the event's handlers at that moment for
            // the button listener.
            View.AddButtonClicked += OnAddButtonClicked;
            View.Initialize(_player.HardCurrency);
        }

        public override void OnRemove()
        {
            _hardCurrencyUpdateSignal.Unlisten(OnHardCurrencyUpdate);
        }

        private void OnHardCurrencyUpdate(int amount)
        {
            // Not forced, so the label counts gradually to the new amount.
            View.UpdateHardCurrency(amount);
        }

        private void OnAddButtonClicked()
        {
            _pushWindowSignal.Fire(typeof(GameStoreWindow), new GameStoreWindowOptions());
        }
    }
}
