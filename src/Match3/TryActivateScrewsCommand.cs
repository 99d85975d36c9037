/*
 * Carries out a pending screw activation once the field is at rest. The request flag is cleared
 * and the UI unlocked. Then each Screw rotates the elements in its eight surrounding slots by
 * ScrewDistance steps, skipping slots an earlier screw already rotated in this pass. Moved
 * elements stay caught until that screw's animation calls back, and at the end the screw move
 * counter restarts and the full countdown is broadcast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace ObroMex.Match3
{
    public class TryActivateScrewsCommand : ICommand
    {
        [Inject] private Game _game;
        [Inject] private ScrewMovesUpdateSignal _screwMovesUpdateSignal;
        [Inject] private ScrewActivateSignal _screwActivateSignal;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal;
       
        public void Execute()
        {
            if (!_game.ScrewsActivationRequested || _game.Finished || !_game.FieldAtRest())
                return;
            
            _game.ScrewsActivationRequested = false;
            _game.ReleaseUI();
            
            var rotatedSlots = new HashSet<Slot>();
            
            foreach (var slot in _game.Field)
            {
                if (!(slot?.Element is Screw screw))
                    continue;

                // Water slots, slots already turned by another screw, and slots holding elements
                // that fail IsValidElement stay fixed. Empty slots do take part.
                bool CanRotate(Slot sideSlot) => !rotatedSlots.Contains(sideSlot) && !sideSlot.Water && IsValidElement(sideSlot.Element);

                var slots = slot.SideEightNodes.Where(CanRotate).ToList();
                var elements = slots.Select(sideSlot => sideSlot.Element).ToList();
                
                // With fewer than two slots nothing rotates, but the screw's signal still fires
                // with whatever elements it found.
                if (slots.Count > 1)
                {
                    // Each step shifts the list by one. With [a, b, c], a normal screw gives [b,
                    // c, a] and a reversed one gives [c, a, b]. A distance equal to the count, 3
                    // here, leaves the order unchanged.
                    for (var i = 0; i < _game.LevelSettings.ScrewDistance; i++)
                    {
                        if (screw.Reversed)
                        {
                            elements.Insert(0, elements.ElementAt(elements.Count - 1));
                            elements.RemoveAt(elements.Count - 1);
                        }
                        else
                        {
                            elements.Add(elements.ElementAt(0));
                            elements.RemoveAt(0);
                        }
                    }

                    for (var i = 0; i < slots.Count; i++)
                    {
                        slots[i].SetElement(elements[i]);
                        rotatedSlots.Add(slots[i]);
                    }
                }
                
                // Empty cells rotate along with the rest but are not caught or animated.
                var filteredElements = elements
                    .Where(e => e != null)
                    .ToArray();
                
                foreach (var element in filteredElements)
                    element.Catch();

                _screwActivateSignal.Fire(screw, filteredElements, () => OnElementsMoved(filteredElements));
            }
            
            _game.ScrewsMovesCounter = 0;
            _screwMovesUpdateSignal.Fire(_game.LevelSettings.ScrewFrequency - _game.ScrewsMovesCounter);
        }
        
        private void OnElementsMoved(IElement[] elements)
        {
            foreach (var element in elements)
                element.Release();

            _requestGameIterationSignal.Fire();
        }

        private bool IsValidElement(IElement element)
        {
            return element == null ||
                   element is ColoredElement ||
                   element is Trash ||
                   element is Bomb ||
                   element is Shell ||
                   element is Sun ||
                   element is IceDecorator ||
                   element is BoxDecorator;
        }
    }
}
