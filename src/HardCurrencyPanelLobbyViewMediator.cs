/*
 * Links the lobby hard-currency panel to the player and to the game signals. The panel shows the
 * player's balance minus _lockAmount, which is the sum of bonuses still flying toward it, so the
 * shown number catches up only as each bonus lands. Loading a world disposes leftover fly views,
 * and the add button opens the store window.
 */
using ObroMex.Meta;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    public class HardCurrencyPanelLobbyViewMediator : Mediator<HardCurrencyPanelLobbyView>
    {
        [Inject] Player _player;
        [Inject] PushWindowSignal _pushWindowSignal;
        [Inject] private HardCurrencyUpdateSignal _hardCurrencyUpdateSignal;
        [Inject] private HardCurrencyBonusCollectSignal _hardCurrencyBonusCollectSignal;
        [Inject] private WorldLoadedSignal _worldLoadedSignal;

        /// <summary>
        /// Total of in-flight bonus amounts not yet shown; it rises on each collect and falls in
        /// that collect's completion callback.
        /// </summary>
        private int _lockAmount;

        public override void OnRegister()
        {
            _hardCurrencyUpdateSignal.Listen(OnHardCurrencyUpdate);
            _hardCurrencyBonusCollectSignal.Listen(OnHardCurrencyBonusCollect);
            _worldLoadedSignal.Listen(OnWorldSwitched);

            // Subscribed before Initialize because the view binds the button to the event's
            // delegate during that call.
            View.AddButtonClicked += OnAddButtonClicked;
            View.Initialize(_player.HardCurrency);
        }

        public override void OnRemove()
        {
            _hardCurrencyUpdateSignal.Unlisten(OnHardCurrencyUpdate);
            _hardCurrencyBonusCollectSignal.Unlisten(OnHardCurrencyBonusCollect);
            _worldLoadedSignal.Unlisten(OnWorldSwitched);
        }

        private void OnHardCurrencyUpdate(int amount)
        {
            // With an update of 120 and a 20 bonus still in flight, the panel counts toward 100.
            View.UpdateHardCurrency(amount - _lockAmount);
        }

        private void OnHardCurrencyBonusCollect(int amount, BaseFlyBonusView view)
        {
            _lockAmount += amount;
            // Jumps without counting to the balance minus every in-flight bonus, e.g. balance 150
            // after collecting 30 shows 120 until that bonus lands.
            View.UpdateHardCurrency(_player.HardCurrency - _lockAmount, true);

            View.CollectBonus(view, () =>
            {
                // On landing, this bonus is released from the lock and the label counts up to
                // include it.
                _lockAmount -= amount;
                View.UpdateHardCurrency(_player.HardCurrency - _lockAmount);
            });
        }

        private void OnWorldSwitched(World world)
        {
            View.HideAllBonuses();
        }

        private void OnAddButtonClicked()
        {
            _pushWindowSignal.Fire(typeof(GameStoreWindow), new GameStoreWindowOptions());
        }
    }
}
