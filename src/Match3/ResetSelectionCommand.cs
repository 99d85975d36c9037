/*
 * Clears the current selection and tells listeners which element was deselected; nothing fires
 * when nothing is selected.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ResetSelectionCommand : ICommand
    {
        [Inject] private Game _game = default;
        [Inject] private SelectionResetSignal _selectionResetSignal = default;

        public void Execute()
        {
            if (_game.ActiveElement != null)
            {
                var element = _game.ActiveElement;
                // The field is cleared before the signal fires, so handlers already see no active
                // element.
                _game.ActiveElement = null;
                _selectionResetSignal.Fire(element);
            }
        }
    }
}
