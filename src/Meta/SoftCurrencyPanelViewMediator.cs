/*
 * Keeps the soft currency panel's number in step with the player's balance while coin rewards are
 * still flying into it. _lockAmount holds coins already in the balance but not yet landed, and
 * each displayed value is the balance minus that amount. The label therefore catches up as each
 * fly animation's callback runs. OnRegister subscribes to the currency, bonus-collect and
 * world-loaded signals and shows the full balance. It then starts the match result reward
 * animation if a GameResult was injected.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class SoftCurrencyPanelViewMediator : Mediator<SoftCurrencyPanelView>
    {
        [Inject]
        private Player _player;
        [Inject]
        private PushWindowSignal _pushWindowSignal;
        [Inject]
        private SoftCurrencyUpdateSignal _softCurrencyUpdateSignal;
        [Inject]
        private SoftCurrencyBonusCollectSignal _softCurrencyBonusCollectSignal;
        [Inject]
        private WorldLoadedSignal _worldLoadedSignal;
        [Inject(Optional = true)]
        private Match3.GameResult _gameResult;
        
        /// <summary>
        /// Sum of rewards still in flight: it is raised when an animation starts and lowered by the
        /// same amount in its completion callback. For example, a balance of 500 with a 50 reward
        /// shows 450, then 500 once the reward lands.
        /// </summary>
        private int _lockAmount;
        
        public override void OnRegister()
        {
            _softCurrencyUpdateSignal.Listen(OnSoftCurrencyUpdate);
            _softCurrencyBonusCollectSignal.Listen(OnSoftCurrencyBonusCollect);
            _worldLoadedSignal.Listen(OnWorldSwitched);
            View.PanelButtonClicked += OnPanelButtonClicked;
            
            View.Initialize(_player.SoftCurrency);

            TryCollectGameReward();
        }

        public override void OnRemove()
        {
            _softCurrencyUpdateSignal.Unlisten(OnSoftCurrencyUpdate);
            _softCurrencyBonusCollectSignal.Unlisten(OnSoftCurrencyBonusCollect);
            _worldLoadedSignal.Unlisten(OnWorldSwitched);
        }

        private void TryCollectGameReward()
        {
            if (null != _gameResult && _gameResult.SoftCurrencyReward > 0)
            {
                _lockAmount += _gameResult.SoftCurrencyReward;

                // Here a reward is starting to fly, so true is passed; completion callbacks and
                // plain updates pass false.
                View.UpdateSoftCurrency(_player.SoftCurrency - _lockAmount, true);
                View.CollectGameReward(_gameResult.SoftCurrencyReward, () =>
                {
                    _lockAmount -= _gameResult.SoftCurrencyReward;
                    View.UpdateSoftCurrency(_player.SoftCurrency - _lockAmount, false);
                });
            }
        }

        /// <summary>
        /// The signal's amount is taken as the new total, minus coins still in flight, so the label
        /// does not count rewards that have not landed yet.
        /// </summary>
        private void OnSoftCurrencyUpdate(int amount)
        {
            View.UpdateSoftCurrency(amount - _lockAmount, false);
        }
        
        private void OnSoftCurrencyBonusCollect(int amount, BaseFlyBonusView view)
        {
            _lockAmount += amount;
            
            View.UpdateSoftCurrency(_player.SoftCurrency - _lockAmount, true);
            View.CollectBonus(view, () =>
            {
                _lockAmount -= amount;
                View.UpdateSoftCurrency(_player.SoftCurrency - _lockAmount, false);
            });
        }

        private void OnWorldSwitched(World world)
        {
            View.HideAllBonuses();
        }

        private void OnPanelButtonClicked()
        {
            _pushWindowSignal.Fire(typeof(SoftCurrencyWindow), WindowOptions.Empty);
        }
    }
}
