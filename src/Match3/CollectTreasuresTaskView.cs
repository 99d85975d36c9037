/*
 * Task view for treasure tasks that spawns a pooled TaskChestView under itself and emits it from
 * the collected element's screen position.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class CollectTreasuresTaskView : BaseTaskView
    {
        [Inject]
        private FieldView _fieldView;

        [Inject]
        private TaskChestView.Factory _taskChestViewFactory;

        public override void Collect(INode node, Action onComplete)
        {
            // The node must be an IElement; its grid cell is converted to world space, then to a
            // main-camera screen point.
            var element = (IElement) node;
            var worldPosition = _fieldView.GridToWorldPosition(element.Slot.Position);
            var screenPosition = Camera.main.WorldToScreenPoint(worldPosition);

            var chest = _taskChestViewFactory.Create();
            chest.transform.SetParent(transform, worldPositionStays: false);
            chest.Emit(screenPosition, onComplete);
        }
    }
}
