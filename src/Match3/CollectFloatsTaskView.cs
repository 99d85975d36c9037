/*
 * Task view for float tasks that flies a float, skinned in the collected element's color, from
 * that element's board cell into this panel entry.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class CollectFloatsTaskView : BaseTaskView
    {
        [Inject]
        private FieldView _fieldView;

        [Inject]
        private TaskFloatView.Factory _taskFloatViewFactory;

        public override void Collect(INode node, Action onComplete)
        {
            // Both casts throw if the node is not an IElement and a ColoredElement; the element's
            // grid cell is converted to world space and then to a main-camera screen point.
            var element = (IElement) node;
            var worldPosition = _fieldView.GridToWorldPosition(element.Slot.Position);
            var screenPosition = Camera.main.WorldToScreenPoint(worldPosition);

            var floatView = _taskFloatViewFactory.Create();
            floatView.transform.SetParent(transform, worldPositionStays: false);
            floatView.Initialize(((ColoredElement)node).Color);
            floatView.Emit(screenPosition, onComplete);
        }
    }
}
