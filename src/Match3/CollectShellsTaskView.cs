/*
 * Task view for shell tasks that spawns a pooled TaskShellView under itself and emits it from the
 * collected element's screen position.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class CollectShellsTaskView : BaseTaskView
    {
        [Inject]
        private FieldView _fieldView;

        [Inject]
        private TaskShellView.Factory _taskShellViewFactory;

        public override void Collect(INode node, Action onComplete)
        {
            // The node must be an IElement; its grid cell is converted to world space, then to a
            // main-camera screen point.
            var element = (IElement) node;
            var worldPosition = _fieldView.GridToWorldPosition(element.Slot.Position);
            var screenPosition = Camera.main.WorldToScreenPoint(worldPosition);

            var shell = _taskShellViewFactory.Create();
            shell.transform.SetParent(transform, worldPositionStays: false);
            shell.Emit(screenPosition, onComplete);
        }
    }
}
