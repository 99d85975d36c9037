/*
 * When the game is running, out of moves and the field has settled, holds the game in animation
 * and offers the next tier of moves for sale.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class CheckForMovesCommand : ICommand
    {
        [Inject]
        private Game _game;
        
        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private EndMovesSignal _endMovesSignal;

        public void Execute()
        {
            if (!_game.Finished && _game.Moves == 0 && _game.FieldAtRest())
            {
                _game.Animate(true);
                var tierCount = _gameSettings.MovesShopItemsByAttempt.Length;
                // Uses the same capped tier as BuyMovesCommand, so the offer matches the price
                // charged.
                var shopItem = tierCount <= _game.NumOfMovesPurchases
                    ? _gameSettings.MovesShopItemsByAttempt[tierCount - 1]
                    : _gameSettings.MovesShopItemsByAttempt[_game.NumOfMovesPurchases];
                _endMovesSignal.Fire(shopItem);
            }
        }
    }
}
