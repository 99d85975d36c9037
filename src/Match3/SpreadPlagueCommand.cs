/*
 * When a spread has been requested, turns one element next to a plague source into a new Plague.
 * Sources are Plague or PlagueFactory elements, looked at through decorators, and the candidates
 * are their four side neighbours. Coloured candidates are preferred; Sun and Bomb are used only
 * when no coloured one exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class SpreadPlagueCommand : ICommand
    {
        [Inject] private Game _game;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal;
        [Inject] private ElementReplaceSignal _elementReplaceSignal;
        
        public void Execute()
        {
            if (!_game.PlagueSpreadRequested)
                return;
            
            var coloredElementSlots = new List<Slot>();
            var boosterElementSlots = new List<Slot>();
            
            foreach (var plagueSlot in _game.Field)
            {
                if (plagueSlot == null)
                    continue;

                var element = plagueSlot.Element;
                
                if (element is IDecorator decorator)
                    element = decorator.GetPrimaryElement();
                
                if (!(element is Plague) && !(element is PlagueFactory))
                    continue;

                // Neighbours that are empty, busy or behind a wall are ignored. A neighbour shared
                // by two sources is added twice, which doubles its chance of being picked.
                foreach (var sideSlot in plagueSlot.SideFourNodes)
                {
                    if (sideSlot.Element == null || !sideSlot.Element.NotBusy || plagueSlot.HasAWallWithSlot(sideSlot))
                        continue;

                    switch (sideSlot.Element)
                    {
                        case ColoredElement _:
                            coloredElementSlots.Add(sideSlot);
                            break;
                        case Sun _:
                        case Bomb _:
                            boosterElementSlots.Add(sideSlot);
                            break;
                    }
                }
            }

            var slots = coloredElementSlots.Count > 0 ? coloredElementSlots : boosterElementSlots;
            
            if (slots.Count > 0)
            {
                var slot = slots[Random.Range(0, slots.Count)];
                var initialElement = slot.Element;
                // The new plague stays caught until the replace animation calls OnSpawned.
                // OnSpawned releases it and requests a game iteration.
                var plague = new Plague();
                    
                slot.SetElement(plague);
                    
                plague.Catch();
                    
                _elementReplaceSignal.Fire(initialElement, plague, () => OnSpawned(plague));
                    
                // The flag is cleared only after a successful spread, so a request that found no
                // candidates stays pending for the next call.
                _game.PlagueSpreadRequested = false;
            }
        }

        private void OnSpawned(Plague plague)
        {
            plague.Release();
            _requestGameIterationSignal.Fire();
        }
    }
}
