/*
 * Marks the game finished only once, clearing the selection and firing the finishing signal with
 * whether every task is complete. A game iteration is requested on every call, including repeats.
 */
using System.Linq;

using Zenject;

namespace ObroMex.Match3
{
    public class RequestGameFinishCommand : ICommand
    {
        [Inject] private Game _game = default;
        [Inject] private RequestGameIterationSignal _requestGameIterationSignal = default;
        [Inject] private ResetSelectionSignal _resetSelectionSignal = default;
        [Inject] private GameFinishingSignal _gameFinishingSignal = default;

        public void Execute()
        {
            if (!_game.Finished)
            {
                _game.Finished = true;

                _resetSelectionSignal.Fire();
                // All is true for an empty task list, so a level with no tasks reports success.
                _gameFinishingSignal.Fire(_game.Tasks.All(task => task.Completed));
            }

            _requestGameIterationSignal.Fire();
        }
    }
}
