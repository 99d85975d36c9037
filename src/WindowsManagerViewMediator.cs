using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Opens and closes windows on the push and pop signals, and passes the manager's UI hide and
    /// show requests on to the UI manager through the signals.
    /// </summary>
    public class WindowsManagerViewMediator : Mediator<WindowsManagerView>
    {
        [Inject] private PushWindowSignal _pushWindowSignal;
        [Inject] private PopWindowSignal _popWindowSignal;
        [Inject] private HideUISignal _hideUISignal;
        [Inject] private ShowUISignal _showUISignal;

        /// <summary>
        /// The view's stack is created before any window can be pushed.
        /// </summary>
        public override void OnRegister()
        {
            View.Initialize();

            _pushWindowSignal.Listen(View.PushWindow);
            _popWindowSignal.Listen(View.PopWindow);

            View.UIHide += _hideUISignal.Fire;
            View.UIShow += _showUISignal.Fire;
        }

        public override void OnRemove()
        {
            _pushWindowSignal.Unlisten(View.PushWindow);
            _popWindowSignal.Unlisten(View.PopWindow);

            View.UIHide -= _hideUISignal.Fire;
            View.UIShow -= _showUISignal.Fire;
        }
    }
}
