/*
 * Checks how a match-3 level ends. Running out of moves opens an offer to buy more: buying it
 * needs enough hard currency, each later offer comes from further down the list, and rejecting it
 * loses the level. Leaving before the level is opened counts as an instant fail that keeps the
 * life, and the bot plays a level through and goes on to the next.
 */
using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.Match3Play;

namespace ObroMex.Tests
{
    public class Match3EndTests
    {
        /// <summary>
        /// Plays the level's last move and returns the offer that follows. Every call adds a new
        /// listener, but each one writes only to its own call's local, so an earlier offer cannot
        /// come back as the result.
        /// </summary>
        private static MovesShopItem LastMove(Game game)
        {
            MovesShopItem offer = null;
            Get<EndMovesSignal>().Listen(item => offer = item);
            game.Moves = 1;
            SwapAny();
            TestGame.Run(() => offer != null);
            Assert.True(game.UILockedNow);
            return offer;
        }

        [Fact]
        public void OutOfMovesBuysMovesThenRejectsLosesAndRepeats()
        {
            var game = Start(3);
            var player = TestGame.Project.Resolve<Player>();
            var offer = LastMove(game);
            var lack = false;
            Get<HardCurrencyLackSignal>().Listen(() => lack = true);
            // One short of the price, so buying raises the lack signal instead.
            player.PromoHardCurrency = offer.Price - 1;
            Get<BuyMovesSignal>().Fire();
            Assert.True(lack);

            player.PromoHardCurrency = offer.Price;
            Get<BuyMovesSignal>().Fire();
            // Paying exactly the price leaves 0 hard currency and sets the level to the offer's
            // moves.
            Assert.Equal(offer.Moves, game.Moves);
            Assert.Equal(0, player.HardCurrency);
            Settle();
            Assert.False(game.UILockedNow);

            // The second offer is the next in the list and adds a shovel and a level-2 bomb.
            offer = LastMove(game);
            Assert.Equal(new[] { BoosterType.Shovel }, offer.BoostersTypes);
            player.PromoHardCurrency = offer.Price;
            var shovels = player.GetBoostersAmount(BoosterType.Shovel);
            var bombs = game.Field.Count(s => s?.Element is Bomb { Level: 2 });
            Get<BuyMovesSignal>().Fire();
            Settle();
            Assert.Equal(shovels + 1, player.GetBoostersAmount(BoosterType.Shovel));
            Assert.Equal(bombs + 1, game.Field.Count(s => s?.Element is Bomb { Level: 2 }));

            // Rejecting the third loses the level.
            LastMove(game);
            var lost = false;
            Get<LossLevelSignal>().Listen(() => lost = true);
            Get<RejectMovesBuyingSignal>().Fire();
            TestGame.Run(() => lost);
            Assert.True(game.Finished);
            // Losing leaves the player at level 3.
            Assert.Equal(3, player.Level);
            Assert.Contains(TestGame.QueuedEvents(), e => e.EventType == "game_fail");

            // The repeat window fetches the level again and its launch window reloads the game.
            var fetched = Fetch(Scene, game.Level);
            Assert.Equal(3, fetched.Id);
            var again = Switch(Scene, new StartGameOptions(fetched, new BoosterType[0]));
            Assert.NotSame(game, again);
            Assert.Equal(3, again.Level);
            Assert.Equal(25, again.Moves);
        }

        [Fact]
        public void ExitBeforeOpeningIsInstantKeepsTheLifeAndCountsAsAFail()
        {
            // The exit window reports a fail, then leaves, instant while the level is not opened.
            var game = Start();
            var health = TestGame.Project.Resolve<Player>().Health;
            Get<ProcessInstantExitSignal>().Fire();
            Assert.Equal("game_fail", TestGame.QueuedEvents().Last().EventType);
            Assert.True(ToLobby(new GameResult { InstantExit = !game.Opened }).InstantExit);
            // Compared to two decimals: the instant exit takes no life.
            Assert.Equal(health, TestGame.Project.Resolve<Player>().Health, 2);
        }
    
        [Fact]
        public void BotPlaysTheLevelThroughAndStartsTheNextOne()
        {
            var game = Start();
            var appeared = TestGame.Appeared();
            Get<ActivateBotModeSignal>().Fire(BotMode.Chain);
            TestGame.Run(appeared, 60);
            Assert.True(game.Finished);
            Assert.True(game.MadeMoves > 0);
            // The bot takes no reward: the next level is loaded straight away.
            Assert.Equal(1, TestGame.Project.Resolve<Player>().Level);
            // Current is the game now in the scene: level 2 with the bot still on, while the
            // player's level stays 1.
            Assert.Equal(2, Current.Level);
            Assert.True(Current.BotEnabled);
        }
    }
}
