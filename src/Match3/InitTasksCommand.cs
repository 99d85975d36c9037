/*
 * Runs Setup on every task of the game, passing the game itself.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class InitTasksCommand : ICommand {
        [Inject] private Game _game;

        public void Execute() {
            foreach (var task in _game.Tasks) {
                task.Setup(_game);
            }
        }
    }
}
