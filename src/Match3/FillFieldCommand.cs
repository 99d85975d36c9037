/*
 * Puts a new generated element into each empty emitter slot that is not locked against falling.
 * When each entry animation finishes, falling is started and a game iteration is requested.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class FillFieldCommand : ICommand
    {
        [Inject]
        private Game _game;

        [Inject]
        private Generator _generator;

        [Inject]
        private RequestGameIterationSignal _requestGameIterationSignal;

        [Inject]
        private FallFieldSignal _fallFieldSignal;

        [Inject]
        private ElementEmitSignal _elementEmitSignal;

        public void Execute()
        {
            var field = _game.Field;

            foreach (var slot in field)
            {
                if (slot != null && slot.Element == null && slot.Emitter && !slot.LockedForFall)
                {
                    var element = _generator.Get();
                    slot.SetElement(element);
                    // The element is marked as moving until the emit animation's callback notifies
                    // it.
                    element.Move();

                    _elementEmitSignal.Fire(element, () => OnElementEmitCompleted(element));
                }
            }
        }

        private void OnElementEmitCompleted(IElement element)
        {
            element.NotifyMoveCompleted();
            
            _fallFieldSignal.Fire();
            
            _requestGameIterationSignal.Fire();
        }
    }
}
