/*
 * Routes the global hide-UI and show-UI signals to the UI manager view while the mediator is
 * registered, and detaches them when it is removed.
 */
using Zenject;

namespace ObroMex
{
    public class UIManagerViewMediator : Mediator<UIManagerView>
    {
        [Inject] private HideUISignal _hideUISignal;
        [Inject] private ShowUISignal _showUISignal;

        public override void OnRegister()
        {
            _hideUISignal.Listen(View.HideUI);
            _showUISignal.Listen(View.ShowUI);
        }

        public override void OnRemove()
        {
            _hideUISignal.Unlisten(View.HideUI);
            _showUISignal.Unlisten(View.ShowUI);
        }
    }
}
