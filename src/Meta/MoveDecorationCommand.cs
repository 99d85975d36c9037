/*
 * Sets a decoration's position and requests a world save only when save is true, so a caller can
 * apply positions in between without writing each one.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class MoveDecorationCommand : ICommand<Decoration, Vector2, bool>
    {
        [Inject] 
        private SaveCurrentWorldSignal _saveCurrentWorldSignal;
        
        public void Execute(Decoration decoration, Vector2 position, bool save)
        {
            decoration.Position = position;

            if (save)
            {
                _saveCurrentWorldSignal.Fire();
            }
        }
    }
}
