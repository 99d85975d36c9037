/*
 * Requests the end of the game once every task is completed; a task list that is empty also counts
 * as complete.
 */
using System.Linq;
using Zenject;

namespace ObroMex.Match3
{
    public class CheckTasksCompletionCommand : ICommand
    {
        [Inject]
        private Game _game;
        
        [Inject]
        private RequestGameFinishSignal _requestGameFinishSignal;

        public void Execute()
        {
            if (_game.Finished) return;
            if (_game.Tasks.All(task => task.Completed))
                _requestGameFinishSignal.Fire();
        }
    }
}
