/*
 * Drives the match-3 board through level starts, placed elements, taps, swaps and settling, then
 * checks which elements were removed, what spawned and which signals fired. Each test works on one
 * running game in sequence, so later steps rely on the board left by earlier ones.
 */
using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.Match3Play;

namespace ObroMex.Tests
{
    public class Match3SpecialsTests
    {
        [Fact]
        public void BombWavesFillTheSunMeterAndFourInARowMakesABomb()
        {
            var game = Start(2);
            // Level 2's first tutorial: tap its bomb twice. Its two waves reach the ring around it.
            var ring = game.Field[2, 4].SideEightNodes.Select(s => s.Element).ToArray();
            Assert.IsType<Bomb>(game.Field[2, 4].Element);
            // Starting at 10 leaves the meter short until the bomb's own score is added.
            game.CurrentArrowScore = 10;
            var emitted = false;
            Get<AccrueBonusEmitSignal>().Listen((sun, chip, done) => emitted = true);
            Tap(new Vector2Int(2, 4), 2);
            Settle();
            Assert.Equal(21, game.Moves);
            Assert.All(ring, e => Assert.True(e.Removed));
            // A level-1 bomb scores 2: 12 reached, a chip turns into a sun and the score is spent.
            Assert.True(emitted);
            Assert.Equal(0, game.CurrentArrowScore);

            // Four in a row leave a level-1 bomb where the swapped chip landed; the marked chip counts.
            var marks = game.Tasks.Single();
            // Read before the swap so the check compares against the count left after the bomb
            // waves.
            var collected = marks.CurrentAmount;
            Put(0, 0, new Chip(ElementColor.Turquoise));
            Put(1, 0, new Chip(ElementColor.Turquoise));
            Put(3, 0, new Chip(ElementColor.Turquoise));
            Put(2, 1, new MarkedChip(ElementColor.Turquoise));
            // Purple at (2,0) breaks the row until the swap drops the marked turquoise chip there,
            // making (0,0) to (3,0) four in a row.
            Put(2, 0, new Chip(ElementColor.Purple));
            Swap(new Vector2Int(2, 1), new Vector2Int(2, 0));
            Settle();
            Assert.Equal(1, Assert.IsType<Bomb>(game.Field[2, 0].Element).Level);
            Assert.Equal(collected + 1, marks.CurrentAmount);
        }

        [Fact]
        public void SunClearsTheReagentColourAndTwoSunsClearTheField()
        {
            var game = Start(7);
            var sun = Put(3, 3, new Sun());
            var reagent = Put(4, 3, new Chip(ElementColor.Turquoise));
            // These two chips touch neither swapped cell, so their removal shows the sun clears by
            // colour, not by neighbourhood.
            var turquoise = new[] { Put(1, 2, new Chip(ElementColor.Turquoise)), Put(5, 5, new Chip(ElementColor.Turquoise)) };
            Swap(new Vector2Int(3, 3), new Vector2Int(4, 3));
            Settle();
            Assert.True(sun.Removed);
            Assert.All(turquoise.Append(reagent), e => Assert.True(e.Removed));

            Put(3, 3, new Sun());
            Put(4, 3, new Sun());
            // Cells may be null, hence s?.Element; the snapshot holds every element on the board
            // before the two suns are swapped.
            var field = game.Field.Where(s => s?.Element != null).Select(s => s.Element).ToArray();
            var combo = false;
            Get<ComboSunElementsRemovingSignal>().Listen((a, b, hit, done) => combo = true);
            Swap(new Vector2Int(3, 3), new Vector2Int(4, 3));
            Settle();
            Assert.True(combo);
            Assert.All(field, e => Assert.True(e.Removed));
        }
    }
}
