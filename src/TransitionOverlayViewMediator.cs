/*
 * Connects the overlay view to its show and hide signals for as long as the mediator is
 * registered. OnRemove detaches the same method groups.
 */
using Zenject;

namespace ObroMex
{
    public class TransitionOverlayViewMediator : Mediator<TransitionOverlayView>
    {
        [Inject] private TransitionOverlayShowSignal _transitionOverlayShowSignal;
        [Inject] private TransitionOverlayHideSignal _transitionOverlayHideSignal;

        public override void OnRegister()
        {
            _transitionOverlayShowSignal.Listen(View.Show);
            _transitionOverlayHideSignal.Listen(View.Hide);
        }

        public override void OnRemove()
        {
            // Delegates made from the same method on the same View compare equal, so these remove
            // the listeners added in OnRegister.
            _transitionOverlayShowSignal.Unlisten(View.Show);
            _transitionOverlayHideSignal.Unlisten(View.Hide);
        }
    }
}
