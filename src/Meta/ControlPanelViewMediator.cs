/*
 * Connects the control panel view to the game's signals. Acquire-started hides the rest of the UI
 * and shows the panel in accept/decline mode. Accepted or declined restores the UI and hides the
 * panel. Show and hide control-panel signals go straight to the view. View button events become
 * scale, reflect and archive signals, and selection events are re-fired as signals. The
 * _isAcquiring flag, set from acquire start until its end, is passed negated with scale and
 * reflect requests.
 */
using Zenject;
using UnityEngine;

namespace ObroMex.Meta
{
    public class ControlPanelViewMediator : Mediator<ControlPanelView>
    {
        [Inject]
        private ScaleDecorationSignal _scaleDecorationSignal;

        [Inject]
        private ReflectDecorationSignal _reflectDecorationSignal;

        [Inject]
        private ArchiveDecorationSignal _archiveDecorationSignal;

        [Inject]
        private HideUISignal _hideUISignal;

        [Inject]
        private ShowUISignal _showUISignal;

        [Inject]
        private DecorationSelectedSignal _decorationSelectedSignal;

        [Inject]
        private DecorationUnselectedSignal _decorationUnselectedSignal;

        [Inject]
        private DecorationAcquireStartedSignal _decorationAcquireStartedSignal;

        [Inject]
        private DecorationAcquireAcceptedSignal _decorationAcquireAcceptedSignal;

        [Inject]
        private DecorationAcquireDeclinedSignal _decorationAcquireDeclinedSignal;

        [Inject]
        private ShowControlPanelSignal _showControlPanelSignal;

        [Inject]
        private HideControlPanelSignal _hideControlPanelSignal;

        private bool _isAcquiring;

        public override void OnRegister()
        {
            _decorationAcquireStartedSignal.Listen(OnDecorationAcquireStarted);
            _decorationAcquireAcceptedSignal.Listen(OnDecorationAcquireAccepted);
            _decorationAcquireDeclinedSignal.Listen(OnDecorationAcquireDeclined);

            _showControlPanelSignal.Listen(View.ShowPanel);
            _hideControlPanelSignal.Listen(View.HidePanel);

            View.ScaleUpBtnClicked += OnScaleUpBtnClicked;
            View.ScaleDownBtnClicked += OnScaleDownBtnClicked;
            View.ReflectBtnClicked += OnReflectBtnClicked;
            View.ArchiveBtnClicked += OnArchiveBtnClicked;

            View.DecorationSelected += _decorationSelectedSignal.Fire;
            View.DecorationUnselected += _decorationUnselectedSignal.Fire;

            // Initialize runs after the event wiring, and its ResetPanel leaves the view in the
            // browsing layout.
            View.Initialize();
        }

        public override void OnRemove()
        {
            _decorationAcquireStartedSignal.Unlisten(OnDecorationAcquireStarted);
            _decorationAcquireAcceptedSignal.Unlisten(OnDecorationAcquireAccepted);
            _decorationAcquireDeclinedSignal.Unlisten(OnDecorationAcquireDeclined);

            _showControlPanelSignal.Unlisten(View.ShowPanel);
            _hideControlPanelSignal.Unlisten(View.HidePanel);
        }

        /// <summary>
        /// UI is hidden before the acquire panel appears. The onAccept and onDecline callbacks are
        /// handed to the view untouched and invoked from its buttons.
        /// </summary>
        private void OnDecorationAcquireStarted(Decoration decoration, int beauty, System.Action onAccept, System.Action onDecline)
        {
            _isAcquiring = true;

            _hideUISignal.Fire();

            View.ShowAcquirePanel(decoration, beauty, onAccept, onDecline);
        }

        private void OnDecorationAcquireAccepted(Decoration decoration, System.Action<Vector2, Vector2> onAccepted)
        {
            // Clearing the flag before HidePanel means later scale or reflect clicks carry true
            // again.
            _isAcquiring = false;

            _showUISignal.Fire();

            View.HidePanel();
        }

        private void OnDecorationAcquireDeclined(Decoration decoration)
        {
            _isAcquiring = false;

            _showUISignal.Fire();

            View.HidePanel();
        }

        private void OnScaleUpBtnClicked(Decoration decoration)
        {
            // Each click scales by a fixed step of 0.05. The last argument is true only outside
            // acquisition.
            _scaleDecorationSignal.Fire(decoration, 0.05f, !_isAcquiring);
        }

        private void OnScaleDownBtnClicked(Decoration decoration)
        {
            _scaleDecorationSignal.Fire(decoration, -0.05f, !_isAcquiring);
        }

        private void OnReflectBtnClicked(Decoration decoration)
        {
            _reflectDecorationSignal.Fire(decoration, !_isAcquiring);
        }

        private void OnArchiveBtnClicked(Decoration decoration)
        {
            // Archive carries no acquisition flag; the view hides its archive button during
            // acquisition anyway.
            _archiveDecorationSignal.Fire(decoration);
        }
    }
}
