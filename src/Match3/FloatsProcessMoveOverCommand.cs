/*
 * Finishes float processing after a move once the field settles. It releases the UI lock taken by
 * FloatsProcessMoveCommand and ends processing if a float sits in a top slot. Otherwise it lifts
 * floats one slot and, when a spawn was requested, turns random chips on float emitter slots into
 * floats. Each moved or spawned element is caught before its animation signal and released in that
 * signal's callback, which then requests another game iteration.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class FloatsProcessMoveOverCommand : ICommand {
        [Inject] private Game _game;
        [Inject] private GameSettings _gameSettings;
        [Inject] private Generator _generator;
        [Inject] private EndFloatsMovesSignal _endFloatsMovesSignal;
        [Inject] private FloatRaiseUpSignal _floatRaiseUpSignal;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal;
        [Inject] private ElementReplaceSignal _elementReplaceSignal;

        public void Execute() {
            // Runs only after a request, in an unfinished game and on a settled field, so the
            // move's own falling and removals are over before floats are judged.
            if (!_game.FloatsProcessingRequested || _game.Finished || !_game.FieldAtRest()) return;

            _game.ReleaseUI();
            // Clearing the flag here means each request is handled once.
            _game.FloatsProcessingRequested = false;

            // Any float in a top slot sends the end-floats signal instead of raising or spawning.
            var gameOver = _game.Field.Any(slot => slot != null && slot.IsTop() && slot.Element is Float);

            if (gameOver) {
                _game.Animate(true);
                // The signal gets the floats moves shop item, plus that item's Moves when no moves
                // are left and 0 otherwise.
                _endFloatsMovesSignal.Fire(_gameSettings.FloatsMovesShopItem, _game.Moves == 0 ? _gameSettings.FloatsMovesShopItem.Moves : 0);
                return;
            }

            // Raising comes before spawning, so floats created in this call are not lifted in the
            // same pass.
            RaiseUpFloats();

            if (_game.FloatsSpawnRequested) {
                _game.FloatsSpawnRequested = false;
                SpawnFloats();
            }
        }

        private void SpawnFloats() {
            // The generator decides how many floats to place, and zero skips the slot scan.
            var count = _generator.GetFloatsLimit();

            if (count == 0) return;

            var slots = _game.Field.
                Where(slot => slot != null && slot.FloatEmitter && slot.Element is Chip && slot.Element.NotBusy).
                ToList();

            // Each pick removes its slot from the list, so slots are distinct. With a limit of 3
            // and 2 candidates, only 2 floats appear.
            for (; count > 0; count--) {
                if (slots.Count == 0) break;

                var index = Random.Range(0, slots.Count);
                var slot = slots[index];

                slots.RemoveAt(index);

                var previousElement = slot.Element;
                // The new float keeps the color of the chip it replaces.
                var element = new Float(((Chip) previousElement).Color);

                // Caught so it fails NotBusy checks until the replace animation calls
                // OnElementSpawned.
                element.Catch();
                slot.SetElement(element);
                _elementReplaceSignal.Fire(previousElement, element, () => OnElementSpawned(element));
            }
        }

        private void OnElementSpawned(Float element) {
            element.Release();
            _requestGameIterationSignal.Fire();
        }

        private void RaiseUpFloats() {
            // Holds floats already raised in this pass, so a float rises at most one slot even if
            // the loop reaches it again in its new slot.
            var used = new HashSet<Float>();

            foreach (var slot in _game.Field.Reverse()) {
                if (!(slot?.Element is Float floatElement)) continue;
                if (!floatElement.NotBusy) continue;
                if (used.Contains(floatElement)) continue;
                // A wall on the top side blocks the swap.
                if (slot.HasAWall(WallType.Top)) continue;

                var topSlot = slot.Top;
                var upperElement = topSlot.Element;

                // A float rises only by swapping with a falling, idle element directly above it.
                // An empty slot above leaves it in place.
                if (upperElement == null) continue;
                if (!upperElement.Falling) continue;
                if (!upperElement.NotBusy) continue;

                // Both elements stay caught until OnElementRaisedUp releases them after the
                // animation.
                floatElement.Catch();
                upperElement.Catch();
                slot.SwapElement(topSlot);

                used.Add(floatElement);

                _floatRaiseUpSignal.Fire(floatElement, upperElement, () => OnElementRaisedUp(floatElement, upperElement));
            }
        }

        private void OnElementRaisedUp(Float floatElement, IElement element) {
            floatElement.Release();
            element.Release();
            _requestGameIterationSignal.Fire();
        }
    }
}
