/*
 * Carries out a player's swap of two slot elements, and swaps them back when the swap produces
 * nothing. Execute checks the pair, records it as the game's last swapped slots and locks falling
 * in both slots. SwapElements then swaps the elements in the model and fires an animation signal
 * whose callback releases the elements and continues. OnForwardSwap looks for a reaction or a
 * match at either slot: if one is found the move is completed and announced, and if not the same
 * swap runs again as a back swap. OnComplete unlocks the slots, locks the slots behind their exit
 * nodes and requests a game iteration.
 */
using System;
using System.Collections.Generic;

using Zenject;

namespace ObroMex.Match3
{
    public class MakeSwapMoveCommand : ICommand<Slot[]>
    {
        [Inject] private Game _game = default;
        [Inject] private MatchFinder _matchFinder = default;
        [Inject] private MoveMadeSignal _moveMadeSignal = default;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal = default;
        [Inject] private ElementsSwappingSignal _elementsSwappingSignal = default;

        public void Execute(Slot[] slots)
        {
            // A swap needs exactly two slots, so any other count is ignored and nothing changes.
            if (slots.Length != 2)
            {
                return;
            }

            if (!MovesFinder.ValidSwapMove(slots[0], slots[1]))
            {
                return;
            }

            // The list is cleared before the slots are added, so it holds only this move's pair.
            _game.LastSwappedSlots.Clear();
            foreach (var slot in slots)
            {
                _game.LastSwappedSlots.Add(slot);
                // Falling is locked so the slots keep their contents while the swap animates.
                // OnComplete releases the lock after either outcome.
                slot.LockFall();
            }

            SwapElements(slots, OnForwardSwap, false);
        }

        private void SwapElements(Slot[] slots, Action<Slot[]> onComplete, bool isBack)
        {
            var animatedElements = new List<IElement>();
            foreach (var slot in slots)
            {
                // A slot may be empty; only the elements that are present are caught and handed to
                // the animation.
                if (slot.Element != null)
                {
                    slot.Element.Catch();
                    animatedElements.Add(slot.Element);
                }
            }

            // The model swap happens before the signal fires, so when OnForwardSwap runs the slots
            // already hold their new elements.
            slots[0].SwapElement(slots[1]);

            _elementsSwappingSignal.Fire(animatedElements.ToArray(), isBack, () =>
            {
                OnSwapElements(slots, onComplete);
            });
        }

        private void OnSwapElements(Slot[] slots, Action<Slot[]> onComplete)
        {
            foreach (var slot in slots)
            {
                // The null check is needed because either slot may be empty.
                slot.Element?.Release();
            }

            onComplete(slots);
        }

        private void OnForwardSwap(Slot[] slots)
        {
            var hasMatches = false;
            // Reactions are checked in both directions, and each direction that reacts adds its
            // own Reaction, so a mutual reaction records two entries.
            if (slots[0].Element != null && slots[0].Element.IsReact(slots[1].Element))
            {
                _game.LastReactions.Add(new Reaction(slots[0].Element, slots[1].Element));
                hasMatches = true;
            }

            if (slots[1].Element != null && slots[1].Element.IsReact(slots[0].Element))
            {
                _game.LastReactions.Add(new Reaction(slots[1].Element, slots[0].Element));
                hasMatches = true;
            }

            // This short-circuits: match finding runs only when no reaction was found, and the
            // second slot is checked only if the first has no match.
            hasMatches = hasMatches || _matchFinder.HasMatchInPoint(slots[0]) || _matchFinder.HasMatchInPoint(slots[1]);
            if (hasMatches)
            {
                OnComplete(slots);

                _moveMadeSignal.Fire();
            }
            else
            {
                // Swapping again restores the original elements. OnComplete still runs after the
                // back animation, but the move signal does not fire.
                SwapElements(slots, OnComplete, true);
            }
        }

        private void OnComplete(Slot[] slots)
        {
            foreach (var slot in slots)
            {
                slot.ReleaseFall();
                foreach (var exitNode in slot.ExitNodes)
                {
                    // The slots reached through exit nodes get LockFall with 0.2f, while the
                    // swapped slots themselves are released.
                    exitNode.Slot.LockFall(0.2f);
                }
            }

            _requestGameIterationSignal.Fire();
        }
    }
}
