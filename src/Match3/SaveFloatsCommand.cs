/*
 * Finds every slot holding a Float. For each one, it fires a secondary removal for every
 * non-booster element at a smaller y in the same column, down to y = 0.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class SaveFloatsCommand : ICommand
    {
        [Inject] private Game _game;
        [Inject] private RemoveElementSignal _removeElementSignal;

        public void Execute()
        {
            foreach (var slot in _game.Field)
            {
                if (slot?.Element is Float)
                {
                    for (var y = slot.Position.y - 1; y >= 0; y--)
                    {
                        var checkingSlot = _game.Field[slot.Position.x, y];
                        switch (checkingSlot?.Element)
                        {
                            case Float _:
                                continue;
                            // The break only leaves the switch, so the scan goes on down the
                            // column. Null slots, empty slots and boosters match no case and are
                            // skipped.
                            case IElement element when !element.IsBooster:
                                _removeElementSignal.Fire(checkingSlot.Element, new RemoveElementOptions {Secondary = true});
                                break;
                        }
                    }
                }
            }
        }
    }
}
