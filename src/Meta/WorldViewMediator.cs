/*
 * Connects a WorldView to the game's signals in both directions. OnRegister routes the
 * acquisition, archive, reflect, scale, select and unselect signals into view methods, and turns
 * the view's moved, selected and unselected events into fires of the move, select and unselect
 * signals. An acquisition goes from started to either accepted or declined: started spawns a view,
 * accepted ends the acquiring state, and declined removes the view. OnRemove undoes each signal
 * listen.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class WorldViewMediator : Mediator<WorldView>
    {
        [Inject]
        private MoveDecorationSignal _moveDecorationSignal;

        [Inject]
        private SelectDecorationSignal _selectDecorationSignal;

        [Inject]
        private UnselectDecorationSignal _unselectDecorationSignal;

        [Inject]
        private DecorationAcquireStartedSignal _decorationAcquireStartedSignal;

        [Inject]
        private DecorationAcquireAcceptedSignal _decorationAcquireAcceptedSignal;

        [Inject]
        private DecorationAcquireDeclinedSignal _decorationAcquireDeclinedSignal;

        [Inject]
        private DecorationArchivedSignal _decorationArchivedSignal;

        [Inject]
        private DecorationReflectedSignal _decorationReflectedSignal;

        [Inject]
        private DecorationScaledSignal _decorationScaledSignal;

        [Inject]
        private DecorationSelectedSignal _decorationSelectedSignal;

        [Inject]
        private DecorationUnselectedSignal _decorationUnselectedSignal;

        public override void OnRegister()
        {
            _decorationAcquireStartedSignal.Listen(OnDecorationAcquireStarted);
            _decorationAcquireAcceptedSignal.Listen(OnDecorationAcquireAccepted);
            _decorationAcquireDeclinedSignal.Listen(OnDecorationAcquireCanceled);
            _decorationArchivedSignal.Listen(View.RemoveDecoration);
            _decorationReflectedSignal.Listen(View.ReflectDecoration);
            _decorationScaledSignal.Listen(View.ScaleDecoration);
            _decorationSelectedSignal.Listen(View.SelectDecoration);
            _decorationUnselectedSignal.Listen(View.UnselectDecoration);

            View.DecorationMoved += OnDecorationMoved;
            View.DecorationSelected += OnDecorationSelectedInView;
            // Fire is bound directly as the handler, so every unselect in the view fires the
            // signal with no arguments.
            View.DecorationUnselected += _unselectDecorationSignal.Fire;
        }

        public override void OnRemove()
        {
            _decorationAcquireStartedSignal.Unlisten(OnDecorationAcquireStarted);
            _decorationAcquireAcceptedSignal.Unlisten(OnDecorationAcquireAccepted);
            _decorationAcquireDeclinedSignal.Unlisten(OnDecorationAcquireCanceled);
            _decorationArchivedSignal.Unlisten(View.RemoveDecoration);
            _decorationReflectedSignal.Unlisten(View.ReflectDecoration);
            _decorationScaledSignal.Unlisten(View.ScaleDecoration);
            _decorationSelectedSignal.Unlisten(View.SelectDecoration);
            _decorationUnselectedSignal.Unlisten(View.UnselectDecoration);
        }

        /// <summary>
        /// Only the decoration is used here; it becomes the view's acquiring decoration.
        /// </summary>
        private void OnDecorationAcquireStarted(Decoration decoration, int beauty, Action onAccept, Action onDecline)
        {
            View.AddDecoration(decoration);
        }

        /// <summary>
        /// AcceptDecoration passes the model position and the world position to onAccepted.
        /// </summary>
        private void OnDecorationAcquireAccepted(Decoration decoration, Action<Vector2, Vector2> onAccepted)
        {
            View.AcceptDecoration(decoration, onAccepted);
        }

        /// <summary>
        /// Declining removes the spawned view and clears the acquiring state through
        /// RemoveDecoration.
        /// </summary>
        private void OnDecorationAcquireCanceled(Decoration decoration)
        {
            View.RemoveDecoration(decoration);
        }

        /// <summary>
        /// Forwards the position in model coordinates. save is false while the decoration is still
        /// being acquired.
        /// </summary>
        private void OnDecorationMoved(Decoration decoration, Vector2 position, bool save)
        {
            _moveDecorationSignal.Fire(decoration, position, save);
        }

        private void OnDecorationSelectedInView(Decoration decoration)
        {
            _selectDecorationSignal.Fire(decoration);
        }
    }
}
