/*
 * Reworks a starting field so that it has a valid move and no ready-made matches, by giving new
 * random colors to unprotected colored elements. Execute alternates two loops. One rebuilds the
 * whole field while no valid move exists; the other recolors one random unprotected slot per match
 * while matches remain. A change made by either loop can undo the other's result, so each change
 * sets the other loop to run again. Both loops share a budget of 100 iterations, so a field that
 * cannot settle still stops. ReplaceSlotElement clones the colored element, or a decorator's
 * primary element, with a new color and disposes of the old one.
 */
using System.Linq;

using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    public class PrepareFieldCommand : ICommand
    {
        [Inject] private Game _game = default;
        [Inject] private MovesFinder _movesFinder = default;
        [Inject] private MatchFinder _matchFinder = default;
        [Inject] private Generator _generator = default;

        public void Execute()
        {
            // A field whose slots are all null or empty is left alone.
            if (_game.Field.All(slot => slot?.Element == null))
            {
                return;
            }

            // This is a shared budget. The budget is decremented inside each loop condition before
            // the comparison, so at most 99 rebuild or clean steps run in total; the first check
            // turns 100 into 99, which is still greater than 0.
            var iterations = 100;
            var validMoveExists = true;
            var matchesExist = true;
            // The two flags mean "check again" rather than the state of the field. The outer loop
            // ends once a moves pass and a matches pass have both run without changing anything.
            while (validMoveExists || matchesExist)
            {
                if (validMoveExists)
                {
                    while (!_movesFinder.ValidMoveExists() && ((iterations -= 1) > 0))
                    {
                        Debug.Log("Field rebuilding");
                        RebuildField();
                        matchesExist = true;
                    }

                    validMoveExists = false;
                }

                if (matchesExist)
                {
                    var matches = _matchFinder.GetMatches().ToArray();
                    while (matches.Length > 0 && ((iterations -= 1) > 0))
                    {
                        Debug.Log("Cleaning of matches");
                        ClearMatches(matches);
                        matches = _matchFinder.GetMatches().ToArray();
                        validMoveExists = true;
                    }

                    matchesExist = false;
                }
            }

            // When the budget runs out, the field may still lack a move or still hold matches; the
            // only result is a log line.
            if (iterations <= 0)
            {
                Debug.Log("Limit is reached");
            }
        }

        private void RebuildField()
        {
            foreach (var slot in _game.Field)
            {
                // Slots marked ProtectedOnStart keep their element through a rebuild.
                if (slot?.Element != null && !slot.ProtectedOnStart)
                {
                    ReplaceSlotElement(slot);
                }
            }
        }

        private void ClearMatches(Match[] matches)
        {
            foreach (var match in matches)
            {
                // A match whose slots are all protected is skipped, so it stays, and the match
                // loop repeats until the budget runs out.
                var manipulableSlots = match.Slots.Where(slot => !slot.ProtectedOnStart).ToArray();
                if (manipulableSlots.Length > 0)
                {
                    // Unity's integer Random.Range excludes the maximum, so the index lies between
                    // 0 and Length minus 1.
                    var randomSlot = manipulableSlots[Random.Range(0, manipulableSlots.Length)];
                    ReplaceSlotElement(randomSlot);
                }
            }
        }

        private void ReplaceSlotElement(Slot slot)
        {
            var decorator = slot.Element as IDecorator;
            // On decorated elements the color is read from the primary element. Elements that are
            // not colored are left unchanged.
            var coloredElement = (decorator == null ? slot.Element : decorator.GetPrimaryElement()) as ColoredElement;
            if (coloredElement != null)
            {
                var newElement = (ColoredElement)coloredElement.Clone();
                newElement.Color = _generator.GetRandomColor();
                if (decorator != null)
                {
                    decorator.SetPrimaryElement(newElement);
                }
                else
                {
                    slot.SetElement(newElement);
                }

                // The old element is disposed of only after its clone has taken its place.
                coloredElement.Dispose();
            }
        }
    }
}
