/*
 * Routes game-flow signals to the game view and to window requests. When the scene appears, the
 * view gets the level tasks, and the start-game signal is fired once the start plate has shown.
 * Each shortage, shop, win, loss or out-of-moves signal becomes a PushWindowSignal carrying a
 * window type and matching options built from the signal's arguments or the game's state. Every
 * listener added in OnRegister is removed in OnRemove.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class GameViewMediator : Mediator<GameView>
    {
        [Inject]
        private Game _game;

        [Inject]
        private StartGameSignal _startGameSignal;
        [Inject]
        private PushWindowSignal _pushWindowSignal;
        [Inject]
        private SceneAppearSignal _sceneAppearSignal;
        [Inject]
        private HardCurrencyLackSignal _hardCurrencyLackSignal;
        [Inject]
        private PlayerHealthLackSignal _playerHealthLackSignal;
        [Inject]
        private BoosterLackSignal _boosterLackSignal;
        [Inject]
        private ItemBoughtSignal _itemBoughtSignal;
        [Inject]
        private CompleteLevelSignal _completeLevelSignal;
        [Inject]
        private LossLevelSignal _lossLevelSignal;
        [Inject]
        private EndMovesSignal _endMovesSignal;
        [Inject]
        private EndFloatsMovesSignal _endFloatsMovesSignal;

        public override void OnRegister()
        {
            _sceneAppearSignal.Listen(OnSceneAppear);
            _hardCurrencyLackSignal.Listen(OnHardCurrencyLack);
            _playerHealthLackSignal.Listen(OnHealthLack);
            _boosterLackSignal.Listen(OnBoosterLack);
            // Purchase feedback goes straight to the view's sound method; no window is opened.
            _itemBoughtSignal.Listen(View.ItemBought);
            _completeLevelSignal.Listen(OnCompleteLevel);
            _lossLevelSignal.Listen(OnLossLevel);
            _endMovesSignal.Listen(OnEndMoves);
            _endFloatsMovesSignal.Listen(OnEndFloatsMoves);
        }

        public override void OnRemove()
        {
            _sceneAppearSignal.Unlisten(OnSceneAppear);
            _hardCurrencyLackSignal.Unlisten(OnHardCurrencyLack);
            _playerHealthLackSignal.Unlisten(OnHealthLack);
            _boosterLackSignal.Unlisten(OnBoosterLack);
            _itemBoughtSignal.Unlisten(View.ItemBought);
            _completeLevelSignal.Unlisten(OnCompleteLevel);
            _lossLevelSignal.Unlisten(OnLossLevel);
            _endMovesSignal.Unlisten(OnEndMoves);
            _endFloatsMovesSignal.Unlisten(OnEndFloatsMoves);
        }

        private void OnSceneAppear()
        {
            // Tasks are copied into an array for the start plate. Passing Fire as the completion
            // means the game start waits until the plate has finished showing.
            View.Initialize(_game.Tasks.ToArray(), _startGameSignal.Fire);
        }

        private void OnHardCurrencyLack()
        {
            // A lack of hard currency opens the game store with default options.
            _pushWindowSignal.Fire(
                typeof(GameStoreWindow),
                new GameStoreWindowOptions());
        }

        private void OnHealthLack()
        {
            // The health store needs no settings, so it gets the shared empty options.
            _pushWindowSignal.Fire(
                typeof(HealthStoreWindow),
                WindowOptions.Empty);
        }

        /// <summary>
        /// The lacking booster's type goes into the options, so the purchase window offers that
        /// booster.
        /// </summary>
        private void OnBoosterLack(BoosterType boosterType)
        {
            _pushWindowSignal.Fire(
                typeof(BuyBoosterWindow),
                new BuyBoosterWindowOptions
                {
                    Type = boosterType
                });
        }

        /// <summary>
        /// The four reward values are copied unchanged into the completion window's options.
        /// </summary>
        private void OnCompleteLevel(int levelReward, int movesReward, int starsReward, int totalReward)
        {
            _pushWindowSignal.Fire(
                typeof(CompleteLevelWindow),
                new CompleteLevelWindowOptions
                {
                    LevelReward = levelReward,
                    MovesReward = movesReward,
                    StarsReward = starsReward,
                    TotalReward = totalReward
                });
        }

        /// <summary>
        /// The loss window gets the current level from the game, not from the signal.
        /// </summary>
        private void OnLossLevel()
        {
            _pushWindowSignal.Fire(
                typeof(RepeatLevelWindow),
                new RepeatLevelWindowOptions
                {
                    Level = _game.Level
                });
        }

        /// <summary>
        /// Opens the out-of-moves window with the moves shop item carried by the signal.
        /// </summary>
        private void OnEndMoves(MovesShopItem shopItem)
        {
            _pushWindowSignal.Fire(
                typeof(EndMovesWindow),
                new EndMovesWindowOptions
                {
                    ShopItem = shopItem
                });
        }

        /// <summary>
        /// The moves count from the signal is stored in the window's StandartMoves field next to
        /// the floats shop item.
        /// </summary>
        private void OnEndFloatsMoves(FloatsMovesShopItem shopItem, int moves)
        {
            _pushWindowSignal.Fire(
                typeof(EndFloatsMovesWindow),
                new EndFloatsMovesWindowOptions
                {
                    ShopItem = shopItem,
                    StandartMoves = moves
                });
        }
    }
}
