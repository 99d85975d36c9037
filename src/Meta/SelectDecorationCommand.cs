/*
 * Selecting only fires the show-control-panel signal with the decoration;
 * UnselectDecorationCommand fires the matching hide signal.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class SelectDecorationCommand:ICommand<Decoration>
    {
        [Inject] 
        private ShowControlPanelSignal _showControlPanelSignal;

        public void Execute(Decoration decoration)
        {
            _showControlPanelSignal.Fire(decoration);
        }
    }
}
