/*
 * Finds runs of three or more like elements on the game field. GetMatchInPoint and HasMatchInPoint
 * walk outward from one slot in four directions and need two like neighbours on one axis.
 * GetMatches scans every row and column, merges runs that share slots, then removes shared slots
 * from later runs. A slot qualifies only when its element is Matching and can be matched. Two
 * elements match only if each accepts the other.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ObroMex.Match3 {
    public class MatchFinder {
        private readonly Game _game;
        /// <summary>
        /// Right and left add to the horizontal count, down and up to the vertical count.
        /// </summary>
        private static Vector2Int[] SideDirections = {
            Vector2Int.right,
            Vector2Int.down,
            Vector2Int.left,
            Vector2Int.up
        };

        public MatchFinder(Game game) {
            _game = game;
        }

        /// <summary>
        /// withMoving also admits an element that is moving now; only the column scan uses it, once
        /// a run is three long.
        /// </summary>
        private static bool ValidSlotForMatching(Slot slot, bool withMoving = false) {
            return slot.Element != null && slot.Element.Matching &&
                   (slot.Element.CanBeMatched() || withMoving && slot.Element.MovingNow);
        }

        /// <summary>
        /// Checks both ways, so an element that accepts another without being accepted back does
        /// not match.
        /// </summary>
        private static bool HasMatch(Slot slot, Slot anotherSlot) {
            return slot.Element.IsMatch(anotherSlot.Element) && anotherSlot.Element.IsMatch(slot.Element);
        }

        public Match GetMatchInPoint(Slot slot) {
            if (!ValidSlotForMatching(slot)) {
                return null;
            }

            var pickedItems = new List<Slot>();
            var horizontalSides = 0;
            var verticalSides = 0;
            foreach (var direction in SideDirections) {
                var checkedSlot = slot.GetRelative(direction);
                // The walk stops at the field edge, a slot that cannot match, or an unlike
                // element; every slot passed is kept.
                while (checkedSlot != null && ValidSlotForMatching(checkedSlot) && HasMatch(slot, checkedSlot)) {
                    if (direction.x != 0) {
                        horizontalSides++;
                    } else {
                        verticalSides++;
                    }

                    pickedItems.Add(checkedSlot);
                    checkedSlot = checkedSlot.GetRelative(direction);
                }
            }

            // One axis with two is enough, and slots picked on the other axis stay in the match
            // too; e.g. two like neighbours to the right and one above give a four-slot match.
            if (horizontalSides >= 2 || verticalSides >= 2) {
                pickedItems.Add(slot);
                return new Match(pickedItems.ToArray());
            }

            return null;
        }

        /// <summary>
        /// Same walk as GetMatchInPoint, but it returns as soon as either axis reaches two and
        /// builds no match.
        /// </summary>
        public bool HasMatchInPoint(Slot slot) {
            if (!ValidSlotForMatching(slot)) {
                return false;
            }

            var horizontalSides = 0;
            var verticalSides = 0;
            foreach (var direction in SideDirections) {
                var checkedSlot = slot.GetRelative(direction);
                while (checkedSlot != null && ValidSlotForMatching(checkedSlot) && HasMatch(slot, checkedSlot)) {
                    if (direction.x != 0 && ++horizontalSides >= 2) {
                        return true;
                    }

                    if (direction.y != 0 && ++verticalSides >= 2) {
                        return true;
                    }

                    checkedSlot = checkedSlot.GetRelative(direction);
                }
            }

            return horizontalSides >= 2 || verticalSides >= 2;
        }
        
        public Match[] GetMatches() {
            var field = _game.Field;
            var stacks = new List<List<Slot>>();
            var stackSlots = new List<Slot>();
            Slot prevSlot = null;
            // Rows run from the highest y down to zero; x goes one past the last column, so a run
            // touching the edge is closed by a null slot and saved.
            for (int y = field.Size.y - 1; y >= 0; y--) {
                stackSlots.Clear();
                prevSlot = null;
                for (var x = 0; x <= field.Size.x; x++) {
                    var slot = Utils.CoordsWithinBounds(x, y, Vector2Int.zero, field.Size) ? field[x, y] : null;
                    var matchable = slot != null && ValidSlotForMatching(slot);
                    // A run breaks on a slot that cannot match or an unlike neighbour, and is
                    // saved if it holds three or more; a matchable current slot then starts the
                    // next run.
                    if (!matchable || prevSlot == null || !HasMatch(slot, prevSlot)) {
                        if (stackSlots.Count >= 3) {
                            stacks.Add(stackSlots.ToList());
                        }

                        stackSlots.Clear();
                        prevSlot = null;
                    }

                    if (matchable) {
                        stackSlots.Add(slot);
                        prevSlot = slot;
                    }
                }
            }

            for (var x = 0; x < field.Size.x; x++) {
                stackSlots.Clear();
                prevSlot = null;
                for (var y = 0; y <= field.Size.y; y++) {
                    var slot = Utils.CoordsWithinBounds(x, y, Vector2Int.zero, field.Size) ? field[x, y] : null;
                    // A column run that reaches an element which is moving but cannot be matched
                    // takes it in; the final filter then drops that whole run, together with
                    // anything merged into it.
                    var matchable = slot != null && ValidSlotForMatching(slot, stackSlots.Count >= 3);
                    if (!matchable || prevSlot == null || !HasMatch(slot, prevSlot)) {
                        if (stackSlots.Count >= 3) {
                            stacks.Add(stackSlots.ToList());
                        }

                        stackSlots.Clear();
                        prevSlot = null;
                    }

                    if (matchable) {
                        stackSlots.Add(slot);
                        prevSlot = slot;
                    }
                }
            }

            // Merges any two runs that share a slot, e.g. a row and a column crossing, into one.
            // The absorbed run is set to null so later passes skip it; after a merge the grown run
            // is checked again against every later run.
            for (var i = 0; i < stacks.Count; i++) {
                for (var j = i + 1; j < stacks.Count; j++) {
                    var stack = stacks[i];
                    var anotherStack = stacks[j];
                    if (stack == null || anotherStack == null) continue;
                    foreach (var slot in stack) {
                        if (anotherStack.Contains(slot)) {
                            stacks[i] = stack.Concat(anotherStack).Distinct().ToList();
                            stacks[j] = null;
                            j = i;
                            break;
                        }
                    }
                }
            }

            // Removes from each later run every slot that an earlier run holds, so no slot sits in
            // two matches; a run left empty is dropped by the filter below.
            for (var i = 0; i < stacks.Count; i++) {
                for (var j = i + 1; j < stacks.Count; j++) {
                    var stack = stacks[i];
                    var anotherStack = stacks[j];
                    if (stack == null || anotherStack == null) continue;
                    foreach (var slot in stack) {
                        var index = anotherStack.IndexOf(slot);
                        if (index >= 0) {
                            anotherStack.RemoveAt(index);
                        }
                    }
                }
            }

            // Keeps only non-empty runs in which every element can be matched now.
            return stacks.Where(line => line != null && line.Count > 0 && line.All(slot => slot.Element.CanBeMatched()))
                .Select(line => new Match(line.ToArray())).ToArray();
        }
    }
}
