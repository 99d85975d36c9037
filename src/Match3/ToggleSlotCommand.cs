/*
 * Turns pointer input on a field position into selections, swaps, toggles and booster use. Execute
 * drops input while the game is not running, is locked or is out of moves. It then applies any
 * tutorial restriction and routes to booster handling when a booster is active, or to standard
 * handling otherwise. Standard handling keeps its state in Game: ActiveElement for the selection,
 * LastToggledSlot for swipes and SecondSlotInteraction for the tap-twice toggle.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class ToggleSlotCommand : ICommand<Vector2Int, SlotInteractionType>
    {
        [Inject] private Game _game;
        [Inject] private ApplyBoosterSignal _applyBoosterSignal;
        [Inject] private ActivateBoosterSignal _activateBoosterSignal;
        [Inject] private DeactivateBoosterSignal _deactivateBoosterSignal;
        [Inject] private MakeSwapMoveSignal _makeSwapMoveSignal;
        [Inject] private MakeToggleMoveSignal _makeToggleMoveSignal;
        [Inject] private ResetHintSignal _resetHintSignal;
        [Inject] private ResetSelectionSignal _resetSelectionSignal;
        [Inject] private ElementSelectionSignal _elementSelectionSignal;
        [Inject] private ElementTouchedSignal _elementTouchedSignal;

        private void ProcessBoosterInput(Vector2Int position, SlotInteractionType interactionType)
        {
            // A position outside the field becomes a null slot, which PointerUp treats as
            // cancelling the booster.
            var slot = Utils.VectorWithinBounds(position, Vector2Int.zero, _game.Field.Size) ? _game.Field[position] : null;
            
            // A press or a swipe moves the selection to the removable element under the pointer.
            // An empty or non-removable target only clears the selection.
            if (interactionType == SlotInteractionType.PointerDown || interactionType == SlotInteractionType.Swipe)
            {
                if (_game.ActiveElement != null)
                    _resetSelectionSignal.Fire();
                
                if (slot?.Element != null && slot.Element.Removable)
                {
                    _game.ActiveElement = slot.Element;
                    _elementSelectionSignal.Fire(_game.ActiveElement);
                }
            }
            else if (interactionType == SlotInteractionType.PointerUp)
            {
                // Releasing over a slot applies the booster there; releasing off the field
                // deactivates it.
                if (slot != null)
                {
                    _resetSelectionSignal.Fire();
                    _applyBoosterSignal.Fire(slot);
                }
                else
                    _deactivateBoosterSignal.Fire();
            }
        }

        private void ProcessStandardInput(Vector2Int position, SlotInteractionType interactionType)
        {
            var slot = Utils.VectorWithinBounds(position, Vector2Int.zero, _game.Field.Size) ? _game.Field[position] : null;
            
            // Null and water slots swallow every interaction type.
            if (slot == null || slot.Water)
                return;
            
            var tutorial = _game.GetCurrentMoveTutorial();

            // pointer down
            if (interactionType == SlotInteractionType.PointerDown)
            {
                // Recorded on every press so that a following Swipe knows its starting slot.
                _game.LastToggledSlot = slot;
                
                if (_game.ActiveElement != null)
                {
                    // A press on the selected element, or on one of its four side neighbours,
                    // keeps the selection so that the release can complete a swap or a toggle.
                    if (ReferenceEquals(_game.ActiveElement, slot.Element) || Utils.Manhattan(_game.ActiveElement.Slot.Position, slot.Position) == 1)
                        return;
                }

                _game.SecondSlotInteraction = false;
                
                if (_game.ActiveElement != null)
                    _resetSelectionSignal.Fire();
                
                if (slot.Element != null && slot.Element.NotBusy)
                {
                    _elementTouchedSignal.Fire(slot.Element);
                    
                    // Every non-busy element is reported as touched, but only moving or explosive
                    // ones become the selection.
                    if (slot.Element.Moving || slot.Element.Explosive)
                    {
                        _game.ActiveElement = slot.Element;
                        _elementSelectionSignal.Fire(_game.ActiveElement);
                    }
                }
            }
            else if (interactionType == SlotInteractionType.PointerUp)
            {
                if (_game.ActiveElement == null)
                    return;
                
                // swap
                if (Utils.Manhattan(_game.ActiveElement.Slot.Position, slot.Position) == 1)
                {
                    // Releasing on a side neighbour of the selection swaps when that neighbour is
                    // empty or holds a non-busy moving element. Otherwise the selection stays.
                    if (slot.Element == null || (slot.Element.NotBusy && slot.Element.Moving))
                    {
                        var element = _game.ActiveElement;
                        
                        _resetSelectionSignal.Fire();
                        _makeSwapMoveSignal.Fire(new Slot[] {element.Slot, slot});
                    }
                }
                // toggle
                else if (ReferenceEquals(_game.ActiveElement.Slot, slot))
                {
                    // The first release on the selected slot only arms SecondSlotInteraction. For
                    // example, pressing and releasing explosive A selects and arms it; the next
                    // press on A keeps the selection, and that release fires the toggle move
                    // unless the tutorial forbids it.
                    if (_game.SecondSlotInteraction)
                    {
                        _game.SecondSlotInteraction = false;
                        
                        if (slot.Element != null && slot.Element.Explosive)
                        {
                            _resetSelectionSignal.Fire();
                            
                            if (tutorial == null || !tutorial.Options.PreventToggleMoving)
                                _makeToggleMoveSignal.Fire(slot);
                        }
                    }
                    else
                        _game.SecondSlotInteraction = true;
                }
            }
            // swipe
            else if (interactionType == SlotInteractionType.Swipe)
            {
                // Swipes ignore ActiveElement and swap LastToggledSlot with a side neighbour. The
                // source needs a moving, non-busy element; the target needs the same or no element
                // at all.
                if (_game.LastToggledSlot == null || Utils.Manhattan(_game.LastToggledSlot.Position, slot.Position) != 1)
                    return;

                if (_game.LastToggledSlot.Element != null && _game.LastToggledSlot.Element.Moving && _game.LastToggledSlot.Element.NotBusy)
                {
                    if (slot.Element == null || (slot.Element.Moving && slot.Element.NotBusy))
                    {
                        _resetSelectionSignal.Fire();
                        _makeSwapMoveSignal.Fire(new Slot[] { _game.LastToggledSlot, slot });
                    }
                }
            }
        }
        
        public void Execute(Vector2Int position, SlotInteractionType interactionType)
        {
            if (!_game.Started || _game.Finished || _game.UILockedNow || _game.Moves == 0)
                return;
            
            // Any accepted input clears the current hint, even if it leads to no action.
            _resetHintSignal.Fire();

            var tutorial = _game.GetCurrentMoveTutorial();

            // A tutorial with ActiveSlots limits input to the listed positions.
            if (tutorial?.Options.ActiveSlots != null && !tutorial.Options.ActiveSlots.Any(slot => slot.Equals(position)))
                return;

            if (_game.ActiveBooster.HasValue)
                ProcessBoosterInput(position, interactionType);
            else
                ProcessStandardInput(position, interactionType);
        }
    }
}
