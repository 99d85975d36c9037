/*
 * Toggles a decoration's Reflection flag and announces it through the reflected signal. It
 * requests a world save only when save is true.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class ReflectDecorationCommand : ICommand<Decoration, bool>
    {
        [Inject] 
        private SaveCurrentWorldSignal _saveCurrentWorldSignal;
        
        [Inject] 
        private DecorationReflectedSignal _decorationReflectedSignal;
        
        public void Execute(Decoration decoration, bool save)
        {
            // Reflect flips the flag, so two calls return the decoration to its earlier state.
            decoration.Reflect();
            
            _decorationReflectedSignal.Fire(decoration);
            
            if (save)
            {
                _saveCurrentWorldSignal.Fire();
            }
        }
    }
}
