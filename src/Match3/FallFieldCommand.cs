/*
 * Drops falling elements one step toward free slots. Execute first works out two sets per column,
 * then goes through slots from row 0 upward and moves each movable falling element into its first
 * usable exit. Each finished move calls back to run Execute again and request an iteration, so
 * falling goes on step by step until nothing moves.
 */
using System.Collections.Generic;
using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    public class FallFieldCommand : ICommand
    {
        [Inject]
        private Game _game;

        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private RequestGameIterationSignal _requestGameIterationSignal;

        [Inject]
        private ResetSelectionSignal _resetSelectionSignal;

        [Inject]
        private ElementFallingSignal _elementFallingSignal;
        
        /// <summary>
        /// Slots that can still receive an element from above, filled by the pass from the highest
        /// y down.
        /// </summary>
        private readonly HashSet<Slot> _underFreeElementSlots = new HashSet<Slot>();
        /// <summary>
        /// Slots with an empty or removed slot somewhere below them in the column, filled by the
        /// pass from row 0 up.
        /// </summary>
        private readonly HashSet<Slot> _mustFallSlots = new HashSet<Slot>();

        private void UpdateSlotHashes()
        {
            _underFreeElementSlots.Clear();
            _mustFallSlots.Clear();

            for (int x = 0; x < _game.Field.Size.x; x++)
            {
                {
                    bool topFree = false;
                    for (int y = _game.Field.Size.y - 1; y >= 0; y--)
                    {
                        var slot = _game.Field[x, y];
                        if (slot != null)
                        {
                            // An emitter starts a free run; a slot's element then sets the run to
                            // whether that element is falling.
                            if (slot.Emitter) topFree = true;

                            if (slot.Element != null)
                                topFree = slot.Element.Falling;

                            // A top wall cuts the run at this slot, and a closed slot or a bottom
                            // wall cuts it for the slots below.
                            if (slot.HasAWall(WallType.Top)) topFree = false;
                            if (topFree) _underFreeElementSlots.Add(slot);

                            if (slot.Closed || slot.HasAWall(WallType.Bottom))
                                topFree = false;
                        }
                    }
                }

                {
                    bool needFall = false;
                    for (int y = 0; y < _game.Field.Size.y; y++)
                    {
                        var slot = _game.Field[x, y];
                        // Water slots are skipped and leave the running flag unchanged for the
                        // slots above.
                        if (slot != null && !slot.Water)
                        {
                            if (slot.Element != null)
                            {
                                // An empty slot or a removed element starts a run, and any element
                                // that is not falling ends it.
                                if (slot.Element.Removed) needFall = true;
                                if (!slot.Element.Falling) needFall = false;
                            }
                            else needFall = true;

                            if (slot.Closed || slot.HasAWall(WallType.Bottom))
                                needFall = false;

                            if (needFall) _mustFallSlots.Add(slot);
                        }
                    }
                }
            }
        }

        private void OnElementMovingCompleted(IElement element)
        {
            element.NotifyMoveCompleted();
            Execute();
            _requestGameIterationSignal.Fire();
        }
        
        public void Execute()
        {
            
            // The sets are built once at the start of the pass, so moves made during this pass do
            // not change them.
            UpdateSlotHashes();

            for (var y = 0; y < _game.Field.Size.y; y++)
            {
                for (var x = 0; x < _game.Field.Size.x; x++)
                {
                    var slot = _game.Field[x, y];

                    if (slot?.Element == null || !slot.Element.Falling) continue;

                    if (!slot.Element.CanMove()) continue;

                    Slot exitSlot = null;
                    var type = ExitNodeType.Primary;

                    foreach (var node in slot.ExitNodes)
                    {
                        // A locked exit stops the search outright, so the exits after it are not
                        // tried either.
                        if (node.Slot.LockedForFall) break;

                        if (node.Slot.Element != null) continue;


                        if (node.Type == ExitNodeType.Side)
                        {
                            // A sideways move is refused while the element can still drop straight
                            // down, or when the side slot is about to be fed from above.
                            if (_mustFallSlots.Contains(slot) ||
                                _underFreeElementSlots.Contains(node.Slot)) continue;
                        }

                        exitSlot = node.Slot;
                        type = node.Type;
                        break;
                    }
                    if (exitSlot != null)
                    {
                        // A fall-blocking element locks the slot it leaves for the configured
                        // time.
                        if (slot.Element.FallBlocking)
                            slot.LockFall(_gameSettings.FallingLockTime);
                        
                        exitSlot.SwapElement(slot);
                        exitSlot.Element.Move();

                        // Moving the selected element cancels the selection.
                        if (exitSlot.Element == _game.ActiveElement)
                            _resetSelectionSignal.Fire();

                        // The flag tells the animation whether the move goes through a portal.
                        _elementFallingSignal.Fire(exitSlot.Element, type == ExitNodeType.Portal,
                            () => OnElementMovingCompleted(exitSlot.Element));
                    }
                }
            }
        }
    }
}
