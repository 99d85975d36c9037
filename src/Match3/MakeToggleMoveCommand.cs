/*
 * Carries out a single-slot toggle move. A non-null slot that passes MovesFinder.ValidToggleMove
 * has its element sent for removal with default options, and then the move is counted.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class MakeToggleMoveCommand : ICommand<Slot>
    {
        [Inject] private RemoveElementSignal _removeElementSignal = default;
        [Inject] private MoveMadeSignal _moveMadeSignal = default;

        public void Execute(Slot slot)
        {
            if (slot == null || !MovesFinder.ValidToggleMove(slot))
            {
                return;
            }

            _removeElementSignal.Fire(slot.Element, default);
            _moveMadeSignal.Fire();
        }
    }
}
