/*
 * Removes a bomb and hits the slots around it in waves. InternalExecute removes the bomb, collects
 * every non-water field slot covered by its waves and locks falling in each one. It then fires the
 * removing signal with the slot positions and two callbacks. The per-radius callback hits that
 * wave's slots as secondary removals with the bomb as source. The final callback unlocks all the
 * slots, accrues the bomb's bonus and finishes the removal through the base class.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Zenject;

namespace ObroMex.Match3
{
    public class RemoveBombElementCommand : RemoveElementCommand
    {
        [Inject] private HitSlotSignal _hitSlotSignal = default;
        [Inject] private AccrueBonusSignal _accrueBonusSignal = default;
        [Inject] private BombElementRemovingSignal _bombElementRemovingSignal = default;
        [Inject] private BombRemovingAnimationSignal _bombRemovingAnimationSignal = default;

        protected override void InternalExecute(IElement element, RemoveElementOptions options)
        {
            // The direct cast requires a Bomb; any other element throws an InvalidCastException.
            var bombElement = (Bomb)element;

            bombElement.Remove();

            var affectedSlots = GetAffectedSlots(bombElement).ToArray();
            // This Select has a side effect. ToArray makes it run right away, so each affected
            // slot is locked once before any signal fires.
            var slotPositions = affectedSlots.Select(slot =>
            {
                slot.LockFall();
                return slot.Position;
            }).ToArray();
            // The second argument is true when the removal came from another source, not from a
            // direct removal.
            _bombRemovingAnimationSignal.Fire(bombElement, options.Source != null);

            _bombElementRemovingSignal.Fire(bombElement, slotPositions, radius =>
                {
                    OnWaveExplode(bombElement, radius);
                }, () =>
                {
                    OnBombElementRemoved(affectedSlots, bombElement, options);
                });
        }

        private IEnumerable<Slot> GetAffectedSlotsByRadius(Bomb bombElement, int radius)
        {
            // Each wave is a flat list of coordinate pairs: entries i and i+1 are the x and y
            // offsets of one slot from the bomb, so a wave of 8 numbers gives four candidate
            // slots.
            var coords = Bomb.Waves[radius];
            for (var i = 0; i < coords.Length; i += 2)
            {
                var slot = bombElement.Slot.GetRelative(new Vector2Int(coords[i], coords[i + 1]));
                // Offsets that fall outside the field give null, and water slots are skipped.
                if (slot != null && !slot.Water)
                {
                    yield return slot;
                }
            }
        }

        private IEnumerable<Slot> GetAffectedSlots(Bomb bombElement)
        {
            var maxRadius = bombElement.GetNumberOfWaves();
            // Radii run from 0 to GetNumberOfWaves minus 1, each used as a direct index into
            // Bomb.Waves.
            for (int radius = 0; radius < maxRadius; ++radius)
            {
                foreach (var slot in GetAffectedSlotsByRadius(bombElement, radius))
                {
                    yield return slot;
                }
            }
        }

        private void OnWaveExplode(Bomb bombElement, int radius)
        {
            var removingOptions = new RemoveElementOptions()
            {
                Source = bombElement,
                Secondary = true,
            };
            foreach (var slot in GetAffectedSlotsByRadius(bombElement, radius))
            {
                _hitSlotSignal.Fire(slot, removingOptions);
            }
        }

        private void OnBombElementRemoved(Slot[] affectedSlots, Bomb bombElement, RemoveElementOptions options)
        {
            foreach (var slot in affectedSlots)
            {
                // These are the same slots locked in InternalExecute, now unlocked after the last
                // wave.
                slot.ReleaseFall();
            }

            _accrueBonusSignal.Fire(bombElement, options);
            OnElementRemoved(bombElement, options);
        }
    }
}
