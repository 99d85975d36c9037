/*
 * Unselecting only fires the hide-control-panel signal; ArchiveDecorationCommand calls this
 * command directly after archiving.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class UnselectDecorationCommand : ICommand
    {
        [Inject] 
        private HideControlPanelSignal _hideControlPanelSignal;
        
        public void Execute()
        {
            _hideControlPanelSignal.Fire();
        }
    }
}
