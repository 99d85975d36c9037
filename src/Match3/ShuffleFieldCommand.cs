/*
 * Reshuffles the free chips when the board needs it. Execute alternates two loops: one shuffles
 * until a valid move exists, the other recolors one chip per match until no match is left. Each
 * can undo the other, and both draw on one shared budget of 100 steps. If there are no free chips
 * or no move is left afterwards, it requests the end of the game. Otherwise it catches the chips,
 * plays the shuffle, and on completion releases them and requests a new game iteration.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class ShuffleFieldCommand : ICommand<bool>
    {
        [Inject] private Game _game;
        [Inject] private Generator _generator;
        [Inject] private MatchFinder _matchFinder;
        [Inject] private MovesFinder _movesFinder;
        [Inject] private RequestGameFinishSignal _requestGameFinishSignal;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal;
        [Inject] private ResetHintSignal _resetHintSignal;
        [Inject] private ResetSelectionSignal _resetSelectionSignal;
        [Inject] private FieldShufflingSignal _fieldShufflingSignal;
        
        /// <summary>
        /// With force set, the first shuffle runs even when a move already exists. That pass spends
        /// none of the limit, because || short-circuits before --limit.
        /// </summary>
        public void Execute(bool force)
        {
            _resetHintSignal.Fire();
            _resetSelectionSignal.Fire();
            
            var availableSlots = _game.Field
                .Where(slot => slot != null && !slot.Protected && slot.Element is Chip && slot.Element.NotBusy)
                .ToArray();
            
            if (availableSlots.Length == 0)
            {
                Debug.Log("No slots for shuffling");
                _requestGameFinishSignal.Fire();
                return;
            }

            var initialElements = availableSlots.Select(slot => slot.Element).ToArray();
            // Both inner loops share this budget. Once it reaches zero, each loop stops at its
            // next check, both flags end up false and the outer loop exits.
            var limit = 100;
            var shufflingRequired = true;
            var fieldCleaningRequired = true;
            
            while (shufflingRequired || fieldCleaningRequired)
            {
                if (shufflingRequired)
                {
                    while (force || (!_movesFinder.ValidMoveExists() && (--limit) > 0))
                    {
                        Debug.Log("Field shuffling");
                        ShuffleField(availableSlots);
                        fieldCleaningRequired = true;
                        force = false;
                    }
                    
                    shufflingRequired = false;
                }

                if (fieldCleaningRequired)
                {
                    var matches = _matchFinder.GetMatches().ToArray();
                    
                    // Recoloring can leave or create matches, or remove the only move. So the
                    // matches are read again and another shuffle pass is requested.
                    while (matches.Length > 0 && (--limit) > 0)
                    {
                        Debug.Log("Cleaning of matches");
                        ClearMatches(matches);
                        matches = _matchFinder.GetMatches().ToArray();
                        shufflingRequired = true;
                    }

                    fieldCleaningRequired = false;
                }
            }

            if (limit <= 0)
                Debug.Log("Limit is reached");

            if (!_movesFinder.ValidMoveExists())
            {
                Debug.Log("No moves, finish game");
                _requestGameFinishSignal.Fire();
                return;
            }
            
            var caughtElements = availableSlots
                .Select(slot =>
                {
                    slot.Element.Catch();
                    return slot.Element;
                }).ToArray();
            
            _game.Animate(false);
            // The second argument holds the original elements not found among the caught ones,
            // that is, those swapped out by recoloring.
            _fieldShufflingSignal.Fire(caughtElements, initialElements.Except(caughtElements).ToArray(), () => OnComplete(caughtElements));
        }

        private void ShuffleField(Slot[] slots)
        {
            // Recoloring one chip before each shuffle changes the set of colours, so successive
            // passes are not only permutations of the same chips.
            ReplaceSlotElement(slots.First());
            
            var elements = slots.Select(slot => slot.Element).ToArray();
            
            elements.Shuffle();
            
            for (var i = 0; i < elements.Length; i++)
                slots[i].SetElement(elements[i]);
        }

        private void ClearMatches(Match[] matches)
        {
            foreach (var match in matches)
            {
                // A match with no eligible chip is left as it is. Random.Range with ints excludes
                // its upper bound, so any index from 0 to Length - 1 can be picked.
                var slots = match.Slots.Where(slot => !slot.ProtectedOnStart && slot.Element is Chip).ToArray();
                
                if (slots.Length > 0)
                {
                    var slot = slots[Random.Range(0, slots.Length)];
                    ReplaceSlotElement(slot);
                }
            }
        }

        /// <summary>
        /// Only ColoredElement instances change. A clone gets a random colour, which can equal the
        /// old one, and takes the slot, and the old element is disposed.
        /// </summary>
        private void ReplaceSlotElement(Slot slot)
        {
            if (slot.Element is ColoredElement element)
            {
                var replacement = (ColoredElement) element.Clone();
                replacement.Color = _generator.GetRandomColor();
                
                slot.SetElement(replacement);
                
                element.Dispose();
            }
        }

        private void OnComplete(IElement[] caughtElements)
        {
            foreach (var element in caughtElements)
                element.Release();
            
            _game.Release(false);
            _requestGameIterationSignal.Fire();
        }
    }
}
