/*
 * Changes a decoration's scale by a delta while keeping it within 0.5 to 1.5, fires the scaled
 * signal, and saves the world only when asked.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class ScaleDecorationCommand : ICommand<Decoration, float, bool>
    {
        [Inject] 
        private SaveCurrentWorldSignal _saveCurrentWorldSignal;
        
        [Inject] 
        private DecorationScaledSignal _decorationScaledSignal;
        
        public void Execute(Decoration decoration, float delta, bool save)
        {
            // A step that would leave the range is dropped entirely, not clamped. At scale 1.25, a
            // delta of 0.5 (giving 1.75) is ignored, while 0.25 reaches exactly 1.5 and is
            // applied.
            if ((delta < 0 && decoration.Scale + delta < 0.5f) || (delta > 0 && decoration.Scale + delta > 1.5f))
            {
                return;
            }
            
            decoration.Resize(decoration.Scale + delta);
            
            _decorationScaledSignal.Fire(decoration);
            
            if (save)
            {
                _saveCurrentWorldSignal.Fire();
            }
        }
    }
}
