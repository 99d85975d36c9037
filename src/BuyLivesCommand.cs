/*
 * Spends hard currency on a full lives refill at the price from ApplicationSettings. If the charge
 * succeeds, lives are refilled, the currency, purchase, save and health signals fire, and a
 * spending transaction is queued for Clicker. If it fails, only the lack-of-currency signal fires.
 */
using ObroMex.Clicker;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Заправка на сумму в жестких деньгах.
    /// </summary>
    public class BuyLivesCommand : ICommand
    {
        [Inject]
        private Player _player;

        [Inject]
        private ApplicationSettings _settings;

        [Inject]
        private ClickerEvents _clicker;

        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;

        [Inject]
        private HardCurrencyUpdateSignal _hardCurrencyUpdateSignal;

        [Inject]
        private HardCurrencyLackSignal _hardCurrencyLackSignal;

        [Inject]
        private PlayerHealthUpdateSignal _playerHealthUpdateSignal;

        [Inject]
        private ItemBoughtSignal _itemBoughtSignal;

        public void Execute()
        {
            int amount = _settings.LivesPrice;

            // The bool result of TakeHardCurrency picks the branch; on false no other signal fires
            // and no transaction is queued.
            if (_player.TakeHardCurrency(amount))
            {
                _player.RefillLives();
                // HardCurrency and Health are read after TakeHardCurrency and RefillLives, so
                // listeners get the values left by those calls.
                _hardCurrencyUpdateSignal.Fire(_player.HardCurrency);
                _itemBoughtSignal.Fire();
                _savePlayerProfileSignal.Fire();
                _playerHealthUpdateSignal.Fire(_player.Health);

                // The amount logged is the settings price, not a difference between two balances,
                // recorded as a hard-currency sink for the lives purchase.
                _clicker.PushEvent(new TransactionEvent
                {
                    LevelId = _player.Level,
                    Cohort = _player.Cohort,
                    Debit = Constants.DebitSink,
                    Type = Constants.TransactionTypeCrystall, // hard
                    Amount = amount,
                    Ref = Constants.TransactionRefBuyLives
                });
            }
            else
            {
                _hardCurrencyLackSignal.Fire();
            }
        }
    }
}
