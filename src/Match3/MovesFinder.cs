/*
 * Lists the moves a player could make. One kind toggles an explosive element that is not busy. The
 * other swaps two neighbours when the swap makes the elements react or makes a match.
 * FindPossibleMoves yields moves lazily, slot by slot, and ValidMoveExists stops at the first one.
 * Matches are tested by swapping the elements in place, asking MatchFinder, and swapping back, so
 * the field is briefly changed during enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ObroMex.Match3 {
    public class MovesFinder {
        private readonly Game _game;
        private readonly MatchFinder _matchFinder;

        public MovesFinder(Game game, MatchFinder matchFinder) {
            _game = game;
            _matchFinder = matchFinder;
        }
        
        public static bool ValidToggleMove(Slot slot) {
            return slot.Element != null && slot.Element.Explosive && slot.Element.NotBusy;
        }
        
        /// <summary>
        /// The first slot is the one moved: its element must exist and be movable, while the second
        /// slot may be empty; a wall between the slots or water in either one blocks the swap.
        /// </summary>
        public static bool ValidSwapMove(Slot slot, Slot secondSlot) {
            if (slot.Element == null || !ValidElementForSwap(slot.Element)) {
                return false;
            }

            if (!slot.Element.Moving)
                return false;

            if (secondSlot.Element != null && !ValidElementForSwap(secondSlot.Element))
                return false;
            
            if (slot.HasAWallWithSlot(secondSlot))
                return false;
            
            if (slot.Water || secondSlot.Water) {
                return false;
            }

            return true;
        }
        
        private static bool ValidElementForSwap(IElement element) {
            return element.Moving && element.CanMove();
        }

        private IEnumerable<Move> IterateBySlotMoves(Slot slot) {
            if (ValidToggleMove(slot)) {
                yield return new Move(MoveType.Toggle, slot);
            }

            // Tests only the (1,0) and then the (0,1) neighbour as dx goes from 1 to 0, so each
            // adjacent pair is checked once, from one side.
            for (int dx = 1, dy = 0; dx >= 0; dx--, dy++) {
                var sideSlot = slot.GetRelative(new Vector2Int(dx, dy));
                if (sideSlot == null) continue;
                var reactions = new List<Reaction>();
                var matches = new List<Match>();
                var directSwapIsValid = ValidSwapMove(slot, sideSlot);
                if (directSwapIsValid && slot.Element.IsReact(sideSlot.Element)) {
                    reactions.Add(new Reaction(slot.Element, sideSlot.Element));
                }

                var reverseSwapIsValid = ValidSwapMove(sideSlot, slot);
                if (reverseSwapIsValid && sideSlot.Element.IsReact(slot.Element)) {
                    reactions.Add(new Reaction(sideSlot.Element, slot.Element));
                }
                
                // The trial swap is undone before anything is yielded, so the matches reflect the
                // swapped layout and the field ends as it was.
                if (directSwapIsValid || reverseSwapIsValid) {
                    slot.SwapElement(sideSlot);
                    var match = _matchFinder.GetMatchInPoint(slot);
                    if (match != null) {
                        matches.Add(match);
                    }
                        
                    match = _matchFinder.GetMatchInPoint(sideSlot);
                    if (match != null) {
                        matches.Add(match);
                    }
                    
                    slot.SwapElement(sideSlot);
                }
                
                // Each valid direction becomes its own move with the same reactions and matches,
                // so one pair can give two swap moves, each listing its moved slot first.
                if (reactions.Count == 0 && matches.Count == 0) continue;
                
                var matchesArr = matches.ToArray();
                var reactionsArr = reactions.ToArray();
                if (directSwapIsValid) {
                    yield return new Move(MoveType.Swap, new[] { slot, sideSlot }, reactionsArr, matchesArr);
                }

                if (reverseSwapIsValid) {
                    yield return new Move(MoveType.Swap, new[] { sideSlot, slot }, reactionsArr, matchesArr);
                }
            }
        }

        public IEnumerable<Move> FindPossibleMoves() {
            foreach (var slot in _game.Field) {
                // Null entries in the field are holes and are skipped.
                if (slot == null) continue;
                foreach (var move in IterateBySlotMoves(slot)) {
                    yield return move;
                }
            }
        }

        /// <summary>
        /// Any stops at the first yielded move, so slots after the first playable one are never
        /// checked.
        /// </summary>
        public bool ValidMoveExists() {
            return FindPossibleMoves().Any();
        }
    }
}
