/*
 * Buys a booster pack with hard currency. It looks up the shop item for the type, charges its
 * price, credits its amount, refreshes the UI and saves the profile. It then logs two analytics
 * transactions, a currency sink and a booster source.
 */
using System.Linq;
using ObroMex.Clicker;
using Zenject;

namespace ObroMex.Match3
{
    public class BuyBoosterCommand : ICommand<BoosterType>
    {
        [Inject]
        private Player _player;
        
        [Inject]
        private GameSettings _gameSettings;
        
        [Inject]
        private ClickerEvents _clicker;
        
        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;
        
        [Inject]
        private HardCurrencyUpdateSignal _hardCurrencyUpdateSignal;

        [Inject]
        private HardCurrencyLackSignal _hardCurrencyLackSignal;

        [Inject]
        private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;
        
        [Inject]
        private ItemBoughtSignal _itemBoughtSignal;
        
        public void Execute(BoosterType boosterType)
        {
            // First throws if no shop item is configured for this booster type.
            var shopItem = _gameSettings.BoostShopItems
                .First(item => item.BoosterType == boosterType);

            if (_player.TakeHardCurrency(shopItem.Price))
            {
                _player.AccrueBoosters(shopItem.BoosterType, shopItem.Amount);
                _hardCurrencyUpdateSignal.Fire(_player.HardCurrency);
                _playerBoostersUpdateSignal.Fire(shopItem.BoosterType, _player.GetBoostersAmount(shopItem.BoosterType));
                _itemBoughtSignal.Fire();
                _savePlayerProfileSignal.Fire();

                // The currency spent is logged as a sink.
                var transactionEvent = new TransactionEvent
                {
                    LevelId = _player.Level,
                    Cohort = _player.Cohort,
                    Debit = Constants.DebitSink,
                    Type = Constants.TransactionTypeCrystall,
                    Amount = shopItem.Price,
                    Ref = Constants.TransactionRefBuyBooster,
                    RefId = ClickerUtils.ConvertBoosterType(boosterType)
                };

                _clicker.PushEvent(transactionEvent);

                // The boosters gained are logged as a source of the shop item's amount.
                transactionEvent = new TransactionEvent
                {
                    LevelId = _player.Level,
                    Cohort = _player.Cohort,
                    Debit = Constants.DebitSource,
                    Type = ClickerUtils.ConvertBoosterType(boosterType),
                    Amount = shopItem.Amount,
                    Ref = Constants.TransactionRefBuyBooster,
                    RefId = ClickerUtils.ConvertBoosterType(boosterType)
                };

                _clicker.PushEvent(transactionEvent);
            }
            
            else
                _hardCurrencyLackSignal.Fire();
        }
    }
}
