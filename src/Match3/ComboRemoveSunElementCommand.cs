/*
 * Removes a sun that is part of a two-sun combo. One sun of the pair is marked secondary, so only
 * the other one sweeps the field when the combo animation calls back.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ComboRemoveSunElementCommand : RemoveElementCommand
    {
        [Inject]
        private Game _game;
        
        [Inject]
        private HitSlotSignal _hitSlotSignal;

        [Inject]
        private ComboSunElementsRemovingSignal _comboSunElementsRemovingSignal;

        protected override void InternalExecute(IElement element, RemoveElementOptions options)
        {
            var sunElement = (Sun) element;

            if (!sunElement.CanBeRemoved(options)) return;

            var partnerSun = (Sun) options.Reagent;

            // If this sun is not already secondary it becomes the leader, and its partner is
            // marked secondary so the partner's removal skips the sweep.
            if (!sunElement.Secondary) partnerSun.Secondary = true;
            
            sunElement.Remove();
            
            _comboSunElementsRemovingSignal.Fire(
                sunElement, partnerSun,
                () => OnRemoveElements(sunElement),
                () => OnElementRemoved(sunElement, options));
        }
        
        private void OnRemoveElements(Sun sunElement)
        {
            // Only the leading sun hits the field.
            if (sunElement.Secondary) return;
            
            // Hits every slot on the field, marking each hit as secondary and sourced from this
            // sun.
            var options = new RemoveElementOptions { Source = sunElement, Secondary = true };

            foreach (var slot in _game.Field)
            {
                if (slot == null) continue;

                _hitSlotSignal.Fire(slot, options);
            }
        }
    }
}
