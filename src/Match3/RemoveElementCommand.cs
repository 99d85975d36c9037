/*
 * Base removal of a single element and its side effects. Execute rejects an element that cannot be
 * removed and instead hits the floor under it, unless the call is a recoil; it clears the
 * selection if the element was active, then calls InternalExecute. The default InternalExecute
 * marks the element removed and hits the floor and neighbours that react. It then either animates
 * the removal or, when Silent, completes it at once, and puts the element's next state into the
 * same slot. OnElementRemoved signals the removal, empties the slot if this element still holds
 * it, disposes of the element and requests a game iteration.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class RemoveElementCommand : ICommand<IElement, RemoveElementOptions>
    {
        [Inject] protected Game Game = default;
        [Inject] protected RemoveElementSignal RemoveElementSignal = default;
        [Inject] private RemoveFloorSignal _removeFloorSignal = default;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal = default;
        [Inject] private ElementRemovingSignal _elementRemovingSignal = default;
        [Inject] private ElementSpawnSignal _elementSpawnSignal = default;
        [Inject] private NodeRemovedSignal _nodeRemovedSignal = default;
        [Inject] private ResetSelectionSignal _resetSelectionSignal = default;

        public void Execute(IElement element, RemoveElementOptions options)
        {
            if (!element.Removable || !element.CanBeRemoved(options))
            {
                // RecoilSource is set only on side removals from RemoveSideElements. For those, an
                // element that cannot be removed leaves its floor untouched.
                if (options.RecoilSource == null && element.Slot.Floor != null)
                {
                    _removeFloorSignal.Fire(element.Slot.Floor, options);
                }

                return;
            }

            if (element == Game.ActiveElement)
            {
                _resetSelectionSignal.Fire();
            }

            InternalExecute(element, options);
        }

        protected virtual void InternalExecute(IElement element, RemoveElementOptions options)
        {
            element.Remove();

            RemoveSideElements(element, options);

            if (!options.Silent)
            {
                _elementRemovingSignal.Fire(element, () =>
                {
                    OnElementRemoved(element, options);
                });
            }

            // The successor goes into the slot before the removal animation ends, so the check in
            // OnElementRemoved leaves it in place.
            var spawnNext = element.NextState();
            if (spawnNext != null)
            {
                element.Slot.SetElement(spawnNext);
                // The new element stays caught until its spawn animation ends, when
                // OnElementSpawned releases it.
                spawnNext.Catch();
                _elementSpawnSignal.Fire(spawnNext, () =>
                {
                    OnElementSpawned(spawnNext);
                });
            }

            // A silent removal finishes right away, after the successor spawn, so it also keeps
            // the successor in the slot.
            if (options.Silent)
            {
                OnElementRemoved(element, options);
            }
        }

        protected virtual void OnElementRemoved(IElement element, RemoveElementOptions options)
        {
            _nodeRemovedSignal.Fire(element, options);

            // The slot is cleared only if it still holds this element, not a successor or a later
            // arrival.
            if (element.Slot.Element == element)
            {
                element.Slot.Element = null;
            }
            element.Dispose();
            _requestGameIterationSignal.Fire();
        }

        protected void RemoveSideElements(IElement element, RemoveElementOptions options)
        {
            // Side removals use a modified copy of the options: they are never silent and carry
            // this element as RecoilSource.
            var sideElementOptions = options;
            sideElementOptions.Silent = false;
            sideElementOptions.RecoilSource = element;

            if (element.Slot.Floor != null && element.Slot.Floor.RemoveOnRemoveOver)
            {
                _removeFloorSignal.Fire(element.Slot.Floor, sideElementOptions);
            }

            // Neighbours with RemoveOnRemoveNear go through the removal signal, so Execute's
            // checks apply to them too.
            foreach (var sideSlot in element.Slot.SideFourNodes)
            {
                if (sideSlot.Element != null && sideSlot.Element.RemoveOnRemoveNear)
                {
                    RemoveElementSignal.Fire(sideSlot.Element, sideElementOptions);
                }
            }
        }

        protected void OnElementSpawned(IElement element)
        {
            // This pairs with the Catch in InternalExecute.
            element.Release();
            _requestGameIterationSignal.Fire();
        }
    }
}
