/*
 * Plays level 1 and a level with no data. A swipe between neighbouring chips makes a match,
 * refills the field and, once the level is opened, costs a life. A swap with no match is played
 * back for free. Completing the tasks burns leftover suns and bombs, pays coins and raises the
 * level, and a game started without level data builds a random all-tile field.
 */
using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.Match3Play;

namespace ObroMex.Tests
{
    public class Match3PlayTests
    {
        [Fact]
        public void SwapMatchesFallsFillsAndSwapsBackWithoutMatch()
        {
            var game = Start();
            var player = TestGame.Project.Resolve<Player>();
            var health = player.Health;
            Assert.True(game.Started);
            // Level 1 starts with 20 moves and a single task.
            Assert.Equal(20, game.Moves);
            var tiles = game.Tasks.Single();

            // Pressing one chip and dragging onto the next swaps them.
            Get<ToggleSlotSignal>().Fire(new Vector2Int(2, 3), SlotInteractionType.PointerDown);
            Get<ToggleSlotSignal>().Fire(new Vector2Int(3, 3), SlotInteractionType.Swipe);
            Settle();
            Assert.Equal(19, game.Moves);
            Assert.True(game.Opened);
            // The first move opens the level and takes one life; health is compared to two
            // decimals.
            Assert.Equal(health - 1, player.Health, 2);
            Assert.True(((BaseTask)tiles).CurrentAmount > 0);
            // After the fall and refill, every slot in the field holds an element again.
            Assert.All(game.Field.Where(s => s != null), s => Assert.NotNull(s.Element));

            // A swap that makes no match is played back and costs no move.
            var swaps = Get<MovesFinder>().FindPossibleMoves().Select(m => m.Slots[0].Position + m.Slots.Last().Position).ToList();
            // The first slot with a right neighbour whose swap is not among the possible moves.
            var dud = game.Field.First(s => s?.Right != null && !swaps.Contains(s.Position + s.Position + Vector2Int.right));
            var pair = new[] { dud.Element, dud.Right.Element };
            var back = false;
            Get<ElementsSwappingSignal>().Listen((e, isBack, done) => back |= isBack);
            Swap(dud.Position, dud.Right.Position);
            Settle();
            Assert.True(back);
            Assert.Equal(19, game.Moves);
            // The two elements are back in their own cells.
            Assert.Equal(pair, new[] { dud.Element, dud.Right.Element });
        }
    
        [Fact]
        public void CompletingTheTasksRewardsLevelsUpAndGoesBackToTheLobby()
        {
            var game = Start();
            var player = TestGame.Project.Resolve<Player>();
            var coins = player.SoftCurrency;
            var health = player.Health;
            // A sun left on the field is burned before the rewards are counted.
            var sun = Put(6, 6, new Sun());
            int[] reward = null;
            Get<CompleteLevelSignal>().Listen((level, moves, stars, total) =>
            {
                reward = new[] { level, moves, stars, total };
                // At the moment of completion no bomb or sun may remain.
                Assert.DoesNotContain(game.Field, s => s?.Element is Bomb || s?.Element is Sun);
            });
            PlayOut();
            TestGame.Run(() => reward != null, 20);
            Assert.True(game.Tasks.All(t => t.Completed));
            Assert.True(sun.Removed);
            // Bombs fill the sun meter only from level 2 on.
            Assert.Equal(0, game.CurrentArrowScore);
            Assert.Equal(1f, Time.timeScale);
            // Level 1 pays 20, plus half of it with half the moves left or more, plus 5 a star.
            Assert.Equal(new[] { 20, game.Moves >= 10 ? 10 : game.Moves * 2 * 20 / 40, player.Stars * 5 }, reward.Take(3));
            Assert.Equal(reward.Take(3).Sum(), reward[3]);
            Assert.Equal(2, player.Level);
            // A won level ends with the same health it started with.
            Assert.Equal(health, player.Health, 2);
            Assert.Equal(coins + reward[3], player.SoftCurrency);
            Assert.Equal(2, PlayerPrefs.GetInt("level"));

            // The complete window's submit takes the reward to the lobby.
            Assert.Equal(reward[3], ToLobby(new GameResult { Win = true, SoftCurrencyReward = reward[3] }).SoftCurrencyReward);
        }
    
        [Fact]
        public void WithoutLevelDataARandomTiledLevelIsPlayed()
        {
            Start();
            // Empty options carry no level data, so the game builds a random level numbered -1.
            var game = Switch(Scene, new StartGameOptions());
            Assert.Equal(-1, game.Level);
            Assert.Equal(new Vector2Int(10, 8), game.Field.Size);
            Assert.All(game.Field, s => Assert.IsType<Tile>(s.Floor));
            // 80 is one tile for each of the 10 × 8 cells.
            Assert.Equal(80, game.Tasks.Single().RequiredAmount);
            Assert.Equal(20, game.Moves);
            SwapAny();
            Settle();
            Assert.Equal(19, game.Moves);
            // One move clears at least a three-match's worth of tiles.
            Assert.InRange(game.Tasks.Single().CurrentAmount, 3, 80);
        }
    }
}
