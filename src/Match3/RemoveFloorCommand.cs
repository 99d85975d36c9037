/*
 * Removes a floor layer from a slot. A floor that cannot be removed is ignored. Otherwise the
 * floor is marked removed, its removal animation starts with a completion callback, and any next
 * floor state goes into the slot right away with its own spawn signal. OnFloorRemoved signals the
 * removal, clears the slot's floor only if it still holds this floor, and disposes of it.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class RemoveFloorCommand : ICommand<IFloor, RemoveElementOptions>
    {
        [Inject] private NodeRemovedSignal _nodeRemovedSignal = default;
        [Inject] private FloorRemovingSignal _floorRemovingSignal = default;
        [Inject] private FloorSpawnSignal _floorSpawnSignal = default;

        public void Execute(IFloor floor, RemoveElementOptions options)
        {
            // Unlike element removal, a rejected floor causes no further hit.
            if (!floor.Removable || !floor.CanBeRemoved(options))
            {
                return;
            }

            floor.Remove();
            _floorRemovingSignal.Fire(floor, () =>
            {
                OnFloorRemoved(floor, options);
            });

            var spawnNext = floor.NextState();
            if (spawnNext != null)
            {
                // The next floor state is put in the slot before the removal animation completes,
                // so OnFloorRemoved does not clear it.
                floor.Slot.SetFloor(spawnNext);
                _floorSpawnSignal.Fire(spawnNext);
            }
        }

        private void OnFloorRemoved(IFloor floor, RemoveElementOptions options)
        {
            _nodeRemovedSignal.Fire(floor, options);

            if (floor.Slot.Floor == floor)
            {
                floor.Slot.Floor = null;
            }
            floor.Dispose();
        }
    }
}
