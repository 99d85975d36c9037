/*
 * Hits a slot by firing the remove signal for its element, or for its floor only when there is no
 * element. A slot with neither is left alone, and the options are passed through unchanged.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class HitSlotCommand : ICommand<Slot, RemoveElementOptions> {
        [Inject] private RemoveElementSignal _removeElementSignal;
        [Inject] private RemoveFloorSignal _removeFloorSignal;

        public void Execute(Slot slot, RemoveElementOptions options) {
            if (slot.Element != null) {
                _removeElementSignal.Fire(slot.Element, options);
            } else if (slot.Floor != null) {
                _removeFloorSignal.Fire(slot.Floor, options);
            }
        }
    }
}
