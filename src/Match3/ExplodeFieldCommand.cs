/*
 * Removes the current matches and any queued reactions. While the game runs, a match of four or
 * more slots spawns a bomb in one of its slots. Its chips are removed silently and their slots
 * locked against falling. The figure animation's callback then releases the bomb and the slots and
 * requests the next iteration. Smaller matches, and all matches once the game is finished, are
 * removed normally.
 */
using System.Collections.Generic;
using Zenject;

namespace ObroMex.Match3
{
    public class ExplodeFieldCommand : ICommand
    {
        [Inject]
        private Game _game;

        [Inject] 
        private MatchFinder _matchFinder;

        [Inject]
        private RequestGameIterationSignal _requestGameIterationSignal;
        
        [Inject]
        private RemoveElementSignal _removeElementSignal;

        [Inject]
        private FigureRemovingSignal _figureRemovingSignal;

        [Inject]
        private MatchRemovingSignal _matchRemovingSignal;
        
        public void Execute()
        {
            var matches = _matchFinder.GetMatches();

            foreach (var match in matches)
            {
                // Once the game is finished, large matches are removed plainly and spawn no bombs.
                if (!_game.Finished && match.Slots.Length >= 4)
                    ProcessBonusMatch(match);
                else
                {
                    var options = new RemoveElementOptions();
                    
                    foreach (var slot in match.Slots)
                    {
                        _removeElementSignal.Fire(slot.Element, options);
                    }

                    // The first slot's element decides whether the match is reported as splashed.
                    if (match.Slots[0].Element is ColoredElement colored)
                        _matchRemovingSignal.Fire(colored.IsSplashed);
                }
            }

            // Reactions queued by the game are removed with their reagent, then the queue is
            // cleared so none is handled twice.
            foreach (var reaction in _game.LastReactions)
            {
                var options = new RemoveElementOptions { Reagent = reaction.Reagent };
                _removeElementSignal.Fire(reaction.Element, options);
            }
            
            _game.LastReactions.Clear();
        }

        private void ProcessBonusMatch(Match match)
        {
            var chips = new List<Chip>();
            var slots = new List<Slot>();
            var removeOptions = new RemoveElementOptions();
            var silentOptions = removeOptions;
            silentOptions.Silent = true;
            
            foreach (var slot in match.Slots)
            {
                if (slot.Element is Chip chip)
                {
                    chips.Add(chip);
                    slots.Add(slot);
                    // Locks the slot so nothing falls into it while the figure animation plays;
                    // OnRemoveFigure unlocks it.
                    slot.LockFall();
                    
                    _removeElementSignal.Fire(slot.Element, silentOptions);
                }
                else
                {
                    _removeElementSignal.Fire(slot.Element, removeOptions);
                }
            }

            var amount = match.Slots.Length;
            // Bomb level grows with match size and is capped at 4: 4 slots give level 1, 6 give 3,
            // and 7 or more give 4.
            var bomb = new Bomb(amount <= 7 ? (amount - 3) : 4);
            var spawningSlot = SelectSlotForBonusSpawn(match);
            var prevElement = spawningSlot.Element;
            
            IElement bonusElement;
            
            // A decorated element keeps its decoration: a clone gets its primary element disposed
            // and replaced by the bomb.
            if (prevElement is IDecorator decorator)
            {
                var newDecorator = (IDecorator) decorator.Clone();
                newDecorator.GetPrimaryElement().Dispose();
                    
                newDecorator.SetPrimaryElement(bomb);
                    
                bonusElement = newDecorator;
            }
            else bonusElement = bomb;
            
            spawningSlot.SetElement(bonusElement);
            // The bomb stays caught until the figure animation calls back.
            bonusElement.Catch();
            
            prevElement?.Dispose();
            
            _figureRemovingSignal.Fire(chips.ToArray(), bonusElement, prevElement,
                () => OnRemoveFigure(bonusElement, slots.ToArray()));
        }

        /// <summary>
        /// The bomb spawns in the first match slot the player just swapped, or at the match centre
        /// if none was swapped.
        /// </summary>
        private Slot SelectSlotForBonusSpawn(Match match)
        {
            foreach (var slot in match.Slots)
            {
                if (_game.LastSwappedSlots.Contains(slot))
                    return slot;
            }
            
            return match.Center;
        }

        private void OnRemoveFigure(IElement bonusElement, Slot[] slots)
        {
            bonusElement.Release();
            
            foreach (var slot in slots)
            {
                slot.ReleaseFall();
            }
            
            _requestGameIterationSignal.Fire();
        }
    }
}
