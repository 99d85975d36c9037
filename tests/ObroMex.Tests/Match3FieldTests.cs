using System.Collections.Generic;
using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.Match3Play;

namespace ObroMex.Tests
{
    public class Match3FieldTests
    {
        [Fact]
        public void WallsBlockSwapsAndFallsAndPortalsFeedTheirExit()
        {
            var game = Start(7);
            TestGame.Project.Resolve<Player>().Boosters[BoosterType.Shovel] = 2;
            var portalFalls = new List<IElement>();
            Get<ElementFallingSignal>().Listen((e, portal, done) => { if (portal) portalFalls.Add(e); });

            // A wall between two cells: no swap, no move spent.
            var pair = new[] { game.Field[2, 6].Element, game.Field[3, 6].Element };
            Swap(new Vector2Int(2, 6), new Vector2Int(3, 6));
            Settle();
            Assert.Equal(pair, new[] { game.Field[2, 6].Element, game.Field[3, 6].Element });
            Assert.Equal(25, game.Moves);

            // Nothing drops through the wall under (4,2) (nor out of a closed cell, the same check):
            // the cell below fills from the side.
            // (Turquoise: a colour this level never makes, so no match takes it away.)
            var walled = Put(4, 2, new Chip(ElementColor.Turquoise));
            Shovel(4, 1);
            Assert.Same(walled, game.Field[4, 2].Element);
            Assert.NotNull(game.Field[4, 1].Element);

            // No swap across that wall either, though the chip above would make a row below it.
            Put(3, 1, new Chip(ElementColor.Turquoise));
            Put(4, 1, new Chip(ElementColor.Purple));
            Put(5, 1, new Chip(ElementColor.Turquoise));
            Swap(new Vector2Int(4, 1), new Vector2Int(4, 2));
            Settle();
            Assert.Same(walled, game.Field[4, 2].Element);
            Assert.Equal(25, game.Moves);

            // Column 6 has no emitter: its top cell is fed through the portal at (0,4).
            Shovel(6, 0);
            Assert.NotEmpty(portalFalls);
            Assert.All(game.Field.Where(s => s != null), s => Assert.NotNull(s.Element));
        }

        [Fact]
        public void WaterTakesNoInputAndFallsPassOverIt()
        {
            var game = Start(6);
            TestGame.Project.Resolve<Player>().Boosters[BoosterType.Shovel] = 1;
            var above = game.Field[3, 4].Element;
            Swap(new Vector2Int(3, 4), new Vector2Int(3, 3));
            Settle();
            Assert.Same(above, game.Field[3, 4].Element);
            Assert.Equal(25, game.Moves);

            Shovel(3, 2);
            Assert.Same(above, game.Field[3, 2].Element);
            Assert.Null(game.Field[3, 3].Element);
        }

        [Fact]
        public void NoMoveLeftShufflesAllButProtectedCells()
        {
            var game = Start(4);
            // A pattern of five colours in which no swap makes a row of three.
            foreach (var slot in game.Field.Where(s => s != null))
            {
                var chip = new Chip((ElementColor)((slot.Position.x + 2 * slot.Position.y) % 5));
                if (slot.Element is Chip)
                    slot.SetElement(chip);
                else if (slot.Element is CoveringDecorator cover)
                    cover.SetPrimaryElement(chip);
            }
            Assert.False(Get<MovesFinder>().ValidMoveExists());
            IElement[] shuffled = null;
            Get<FieldShufflingSignal>().Listen((elements, removed, done) => shuffled = elements);
            Get<RequestGameIterationSignal>().Fire();
            Settle();
            Assert.True(Get<MovesFinder>().ValidMoveExists());
            Assert.NotEmpty(shuffled);
            Assert.DoesNotContain(shuffled, e => e.Slot.Protected);
        }
    }
}
