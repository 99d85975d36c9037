/*
 * Plays match-3 levels to check start-up boosters, idle hints and the tutorials of level 1. Start
 * builds a level, optionally with start-up boosters, and Get resolves a signal or service from the
 * level's scene. The tests make moves with Swap or SwapAny and call Settle before reading the
 * result.
 */
using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.Match3Play;

namespace ObroMex.Tests
{
    public class Match3BoostersTests
    {
        [Fact]
        public void StartupBoostersPlaceBombsAndSunsAndAreChargedOnTheFirstMove()
        {
            var all = new[] { BoosterType.StartWithBombs, BoosterType.StartWithSun, BoosterType.StartWithSunAndBombs };
            // Level 3 starts with all three start-up boosters.
            var game = Start(3, all);
            var player = TestGame.Project.Resolve<Player>();
            var placed = game.Field.Select(s => s?.Element).ToArray();
            // Across the three boosters the field gets two level-2 bombs, one level-3 bomb and two
            // suns.
            Assert.Equal(new[] { 2, 2, 3 }, placed.OfType<Bomb>().Select(b => b.Level).OrderBy(l => l));
            Assert.Equal(2, placed.OfType<Sun>().Count());
            Assert.Equal(all, game.UsedStartupBoosters);
            // The boosters count as used at start, but none is charged yet: each count is still 1.
            Assert.All(all, type => Assert.Equal(1, player.GetBoostersAmount(type)));

            SwapAny();
            Settle();
            // The first move charges every start-up booster, taking each count to 0.
            Assert.All(all, type => Assert.Equal(0, player.GetBoostersAmount(type)));
            Assert.Equal(all, game.UsedBoosters);
        }

        [Fact]
        public void AnIdleFieldShowsTheLongestMatchAsAHintUntilTheNextTouch()
        {
            var game = Start(3);
            Hint shown = null;
            Get<HintShowingSignal>().Listen(hint => shown = hint);
            // Time runs ten times faster so the idle hint timer expires quickly.
            Time.timeScale = 10f;
            TestGame.Run(() => shown != null);
            Assert.InRange(game.HintTimer, 0, 1f);
            // The longest match among plain swaps with no reactions; the hint should highlight
            // exactly that many elements.
            var longest = Get<MovesFinder>().FindPossibleMoves().Where(m => m.Type == MoveType.Swap && m.Reactions.Length == 0)
                .Max(m => m.Matches.Max(x => x.Slots.Length));
            Assert.Equal(HintType.Swap, shown.Type);
            Assert.Equal(longest, shown.HighlightedElements.Length);
            // The hinted element and its target are neighbours, one step apart.
            Assert.Equal(1, Utils.Manhattan(shown.Element.Slot.Position, shown.TargetSlot.Position));

            Hint reset = null;
            Get<HintResetSignal>().Listen(hint => reset = hint);
            // A pointer-down on any cell, here (0, 7), resets the hint that is shown.
            Get<ToggleSlotSignal>().Fire(new Vector2Int(0, 7), SlotInteractionType.PointerDown);
            Assert.Same(shown, reset);
            Assert.Null(game.CurrentHint);
        }

        [Fact]
        public void TutorialsLeadTheFirstMovesOfLevelOne()
        {
            // With no arguments Start plays level 1, whose first moves have tutorials.
            var game = Start();
            // The first move's tutorial points at its swap.
            Assert.True(game.CurrentMoveTutorialProcessed);
            Assert.False(game.LockedForTutorial);
            Assert.Equal(new Vector2Int(2, 3), game.CurrentHint.Element.Slot.Position);
            Assert.Equal(new Vector2Int(3, 3), game.CurrentHint.TargetSlot.Position);
            // Only its two cells can be touched.
            Swap(new Vector2Int(0, 3), new Vector2Int(1, 3));
            Settle();
            Assert.Equal(20, game.Moves);

            GameTutorialOptions next = null;
            Get<GameTutorialShowSignal>().Listen(options => next = options);
            Swap(new Vector2Int(2, 3), new Vector2Int(3, 3));
            // Waits only until the move is counted, before the field settles, so the lock can
            // still be seen.
            TestGame.Run(() => game.MadeMoves == 1);
            // The next move has its tutorial: input stays locked until the field settles.
            Assert.True(game.LockedForTutorial);
            Settle();
            Assert.Equal(GameTutorialOptions.ExitConditionType.Confirm, next.ExitCondition);
            Assert.Null(next.ActiveSlots);

            // No idle hint while a move has its tutorial.
            Get<TryShowBestHintSignal>().Fire();
            Assert.Null(game.CurrentHint);
        }
    }
}
