/*
 * Buys extra moves with hard currency at a fixed price. After charging, it releases the game,
 * counts the purchase, refreshes moves, stores the state, saves the profile and logs the spend.
 */
using ObroMex.Clicker;
using Zenject;

namespace ObroMex.Match3
{
    public class BuyFloatsMovesCommand : ICommand
    {
        [Inject]
        private Player _player;

        [Inject]
        private Game _game;

        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private ClickerEvents _clicker;

        [Inject]
        private HardCurrencyUpdateSignal _hardCurrencyUpdateSignal;

        [Inject]
        private MovesUpdateSignal _movesUpdateSignal;

        [Inject]
        private ItemBoughtSignal _itemBoughtSignal;

        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;

        [Inject]
        private HardCurrencyLackSignal _hardCurrencyLackSignal;

        [Inject]
        private SaveFloatsSignal _saveFloatsSignal;

        public void Execute()
        {
            var shopItem = _gameSettings.FloatsMovesShopItem;

            if (_player.TakeHardCurrency(shopItem.Price))
            {
                _hardCurrencyUpdateSignal.Fire(_player.HardCurrency);
                // Releases the game held when moves ran out, so play can continue.
                _game.Release(true);

                ++_game.NumOfFloatMovesPurchases;

                // Moves are set only when none are left; otherwise the count stays as it is,
                // though the price is still taken and the purchase counted.
                if (_game.Moves == 0)
                    _game.Moves = shopItem.Moves;

                _movesUpdateSignal.Fire(_game.Moves);
                _saveFloatsSignal.Fire();
                _itemBoughtSignal.Fire();
                _savePlayerProfileSignal.Fire();

                var transactionEvent = new TransactionEvent
                {
                    LevelId = _game.LevelData.Id,
                    LevelTime = _game.LevelData.Data.System.Time,
                    Cohort = _game.LevelData.Cohort,
                    Debit = Constants.DebitSink,
                    Type = Constants.TransactionTypeCrystall,
                    Amount = shopItem.Price,
                    Ref = Constants.TransactionRefBuyGameplayStuff
                };

                _clicker.PushEvent(transactionEvent);
            }
            else _hardCurrencyLackSignal.Fire();
        }
    }
}
