/*
 * Wires the tasks panel to the game: it builds one view for each current game task, forwards task
 * update and collect signals to the panel, and removes those listeners in OnRemove.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class TasksPanelViewMediator : Mediator<TasksPanelView>
    {
        [Inject]
        private Game _game;

        [Inject]
        private TaskUpdateSignal _taskUpdateSignal;

        [Inject]
        private TaskCollectSignal _taskCollectSignal;

        public override void OnRegister()
        {
            _taskUpdateSignal.Listen(View.UpdateTask);
            _taskCollectSignal.Listen(View.CollectTask);
            View.Initialize(_game.Tasks.ToArray());
        }

        public override void OnRemove()
        {
            _taskUpdateSignal.Unlisten(View.UpdateTask);
            _taskCollectSignal.Unlisten(View.CollectTask);
        }
    }
}
