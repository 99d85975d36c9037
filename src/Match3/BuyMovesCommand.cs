/*
 * Buys extra moves with hard currency. The price and contents come from a tier picked by how many
 * purchases were already made. Execute charges, adds moves and boosters, and logs each gain and
 * the spend. When the tier includes bonus elements, a coroutine swaps them one by one onto random
 * idle chips after Execute has returned.
 */
using System.Collections;
using System.Linq;
using ObroMex.Clicker;
using Zenject;
using Random = UnityEngine.Random;

namespace ObroMex.Match3
{
    public class BuyMovesCommand : ICommand
    {
        [Inject]
        private Game _game;

        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private Player _player;

        [Inject]
        private ClickerEvents _clicker;

        [Inject]
        private IRoutineRunner _routineRunner;
        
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

        [Inject]
        private ElementReplaceSignal _elementReplaceSignal;

        [Inject]
        private MovesUpdateSignal _movesUpdateSignal;

        /// <summary>
        /// Holds the game in animation while the bonuses are placed, then releases it once the loop
        /// ends.
        /// </summary>
        private IEnumerator SpawnBonusElementRoutine(MovesShopItem.BonusElementType[] bonusElements)
        {
            _game.Animate(true);

            // Only idle chips are candidates, and each chosen slot is removed from the list so no
            // slot gets two bonuses.
            var slots = _game.Field
                .Where(slot => slot?.Element is Chip && slot.Element.NotBusy)
                .ToList();
            
            foreach (var bonusType in bonusElements)
            {
                var bonusElement = GetSpawningElementByType(bonusType);

                // With fewer candidates than bonuses, the rest are dropped.
                if (slots.Count == 0) break;

                var index = Random.Range(0, slots.Count);
                var slot = slots[index];
                slots.RemoveAt(index);

                var chip = slot.Element;
                slot.SetElement(bonusElement);
                // The new element stays caught until the replace animation calls its Release.
                bonusElement.Catch();

                _elementReplaceSignal.Fire(chip, bonusElement, bonusElement.Release);

                // Spaces the swaps 0.15 seconds apart.
                yield return new UnityEngine.WaitForSeconds(.15f);
            }
            
            _game.Release(true);
        }
        
        public void Execute()
        {
            var tierCount = _gameSettings.MovesShopItemsByAttempt.Length;
            // The purchase count picks the tier and is capped at the last one: with 3 tiers,
            // counts 0, 1 and 2 pick tiers 0, 1 and 2, and count 5 picks tier 2.
            var shopItem = tierCount <= _game.NumOfMovesPurchases
                ? _gameSettings.MovesShopItemsByAttempt[tierCount - 1]
                : _gameSettings.MovesShopItemsByAttempt[_game.NumOfMovesPurchases];
            
            if (_player.TakeHardCurrency(shopItem.Price))
            {
                _hardCurrencyUpdateSignal.Fire(_player.HardCurrency);
                // Releases the game held when moves ran out.
                _game.Release(true);

                ++_game.NumOfMovesPurchases;
                _game.Moves += shopItem.Moves;
                _movesUpdateSignal.Fire(_game.Moves);

                foreach (var boosterType in shopItem.BoostersTypes)
                {
                    _player.AccrueBoosters(boosterType, 1);
                    _playerBoostersUpdateSignal.Fire(boosterType, _player.GetBoostersAmount(boosterType));

                    var transactionEvent = new TransactionEvent
                    {
                        LevelId = _game.LevelData.Id,
                        LevelTime = _game.LevelData.Data.System.Time,
                        Cohort = _game.LevelData.Cohort,
                        Debit = Constants.DebitSource,
                        Type = ClickerUtils.ConvertBoosterType(boosterType),
                        Amount = 1,
                        Ref = Constants.TransactionRefBuyMoves,
                        RefId = _game.NumOfMovesPurchases + 1
                    };

                    _clicker.PushEvent(transactionEvent);
                }

                // The coroutine runs later, so the purchase and profile-save signals below fire
                // before any bonus appears.
                if (shopItem.BonusElementsTypes.Length > 0)
                {
                    _routineRunner.StartCoroutine(
                        SpawnBonusElementRoutine(shopItem.BonusElementsTypes));
                }
                
                _itemBoughtSignal.Fire();
                _savePlayerProfileSignal.Fire();

                var currencyTransactionEvent = new TransactionEvent
                {
                    LevelId = _game.LevelData.Id,
                    LevelTime = _game.LevelData.Data.System.Time,
                    Cohort = _game.LevelData.Cohort,
                    Debit = Constants.DebitSink,
                    Type = Constants.TransactionTypeCrystall,
                    Amount = shopItem.Price,
                    Ref = Constants.TransactionRefBuyMoves,
                    RefId = _game.NumOfMovesPurchases + 1
                };

                _clicker.PushEvent(currencyTransactionEvent); 
            }
            
            else
                _hardCurrencyLackSignal.Fire();
        }

        /// <summary>
        /// Maps a bonus type to a new bomb of level 1 to 4 or to a sun; any other value throws.
        /// </summary>
        private static IElement GetSpawningElementByType(MovesShopItem.BonusElementType type)
        {
            switch (type)
            {
                case MovesShopItem.BonusElementType.Bomb1:
                    return new Bomb { Level = 1 };
                case MovesShopItem.BonusElementType.Bomb2:
                    return new Bomb { Level = 2 };
                case MovesShopItem.BonusElementType.Bomb3:
                    return new Bomb { Level = 3 };
                case MovesShopItem.BonusElementType.Bomb4:
                    return new Bomb { Level = 4 };
                case MovesShopItem.BonusElementType.Sun:
                    return new Sun();
                default:
                    throw new System.Exception("Unknown element type");
            }
        }
    }
}
