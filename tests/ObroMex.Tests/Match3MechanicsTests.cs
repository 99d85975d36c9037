/*
 * Checks the obstacles that act between moves on levels 5 and 6. Plague spreads by one each move
 * unless a match removes one, and screws turn the movable elements of their eight-cell ring every
 * third move. Floats rise and new ones spawn up to a limit, and a float in the top row stops the
 * game with an offer that makes them sink when bought. Put places a chosen element in a cell, so
 * the result of a move is known ahead.
 */
using System.Collections.Generic;
using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.Match3Play;

namespace ObroMex.Tests
{
    public class Match3MechanicsTests
    {
        /// <summary>
        /// Every plague on the field; null slots are holes in the field and are skipped.
        /// </summary>
        private static IElement[] Plagues(Game game) => game.Field.Where(s => s?.Element is Plague).Select(s => s.Element).ToArray();

        [Fact]
        public void PlagueSpreadsEachMoveUnlessOneIsRemovedAndScrewsTurnEveryThirdMove()
        {
            var game = Start(5);
            // Ring cells before each iteration, to compare with where each screw puts them.
            var rings = new Dictionary<Slot, Slot[]>();
            var before = new Dictionary<Slot, IElement[]>();
            foreach (var screwSlot in game.Field.Where(s => s?.Element is Screw))
                rings[screwSlot] = screwSlot.SideEightNodes.ToArray();
            // Snapshots every ring at each main iteration, so the screw check compares against the
            // elements just before the turn.
            Get<MainIterationSignal>().Listen(() =>
            {
                foreach (var ring in rings)
                    before[ring.Key] = ring.Value.Select(s => s.Element).ToArray();
            });
            var turned = new List<Screw>();
            Get<ScrewActivateSignal>().Listen((screw, elements, done) =>
            {
                turned.Add(screw);
                // Only coloured elements and empty cells move with the ring; the other ring cells
                // are left out of the comparison.
                var ring = rings[screw.Slot].Where(s => s.Element is ColoredElement || s.Element == null).ToArray();
                var old = ring.Select(s => before[screw.Slot][rings[screw.Slot].ToList().IndexOf(s)]).ToArray();
                // With step 1 each slot takes the next slot's old element; reversed screws use
                // length − 1, which is −1 modulo the length. With 5 movable cells, slot 0 gets
                // old[1] going forward and old[4] reversed.
                var step = screw.Reversed ? old.Length - 1 : 1;
                Assert.Equal(Enumerable.Range(0, old.Length).Select(i => old[(i + step) % old.Length]), ring.Select(s => s.Element));
            });

            var plagues = Plagues(game);
            // A move whose matches all lie in rows 3 and up, away from the bottom rows, so no
            // plague is removed and one more spreads.
            var move = Get<MovesFinder>().FindPossibleMoves().First(m => m.Matches.Length > 0 && m.Matches.All(x => x.Slots.All(s => s.Position.y >= 3)));
            Swap(move.Slots[0].Position, move.Slots[1].Position);
            Settle();
            Assert.Equal(plagues.Length + 1, Plagues(game).Length);

            // A match beside the plague at (1,0) removes it: no plague spreads on that move.
            Put(0, 1, new Chip(ElementColor.Turquoise));
            Put(2, 1, new Chip(ElementColor.Turquoise));
            Put(1, 2, new Chip(ElementColor.Turquoise));
            Put(1, 1, new Chip(ElementColor.Purple));
            plagues = Plagues(game);
            var beside = game.Field[1, 0].Element;
            Swap(new Vector2Int(1, 2), new Vector2Int(1, 1));
            Settle();
            Assert.DoesNotContain(beside, Plagues(game));
            // The plagues that were already there all remain.
            Assert.Subset(plagues.ToHashSet(), Plagues(game).ToHashSet());
            Assert.Empty(turned);

            // The third move locks input until both screws have turned their rings.
            SwapAny();
            TestGame.Run(() => game.MadeMoves == 3);
            Assert.True(game.UILockedNow);
            Settle();
            Assert.Equal(2, turned.Count);
            // The screw move counter is back at 0 after both turns.
            Assert.Equal(0, game.ScrewsMovesCounter);
        }
    
        [Fact]
        public void FloatsRiseSpawnUpToTheirLimitAndTheTopRowOffersMoves()
        {
            var game = Start(6);
            var player = TestGame.Project.Resolve<Player>();
            // One float (of a colour no match takes) under a limit of two.
            var lady = Put(2, 1, new Float(ElementColor.Turquoise));
            Put(4, 1, new Chip(ElementColor.Turquoise));
            var raised = new List<Float>();
            Get<FloatRaiseUpSignal>().Listen((f, e, done) => raised.Add(f));
            // Three moves give the float time to rise and the emitter time to spawn a second
            // float, which reaches the limit.
            for (var i = 0; i < 3; i++)
            {
                SwapAny();
                Settle();
            }
            Assert.Contains(lady, raised);
            var floats = game.Field.Where(s => s?.Element is Float).Select(s => s.Element).ToArray();
            Assert.Equal(2, floats.Length);
            Assert.Contains(floats, f => f != lady && f.Slot.FloatEmitter);

            // A float in the top row stops the game with an offer; buying it clears what is under
            // the floats, so they sink.
            var top = Put(0, 7, new Float(ElementColor.Turquoise));
            FloatsMovesShopItem offer = null;
            Get<EndFloatsMovesSignal>().Listen((item, moves) => offer = item);
            SwapAny();
            TestGame.Run(() => offer != null);
            player.PromoHardCurrency = offer.Price;
            Get<BuyFloatsMovesSignal>().Fire();
            Settle();
            Assert.Equal(0, player.HardCurrency);
            Assert.Equal(1, game.NumOfFloatMovesPurchases);
            // The top float has sunk below row 7, and the game goes on.
            Assert.True(top.Slot.Position.y < 7);
            Assert.False(game.Finished);
        }
    }
}
