/*
 * Turns a pending main-iteration request into one signal. The flag is cleared before firing, so a
 * request raised by a signal handler stays pending for the next run.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class MainIterationCommand : ICommand {
        [Inject] private Game _game;
        [Inject] private MainIterationSignal _mainIterationSignal;

        public void Execute() {
            if (_game.MainIterationRequested) {
                _game.MainIterationRequested = false;
                _mainIterationSignal.Fire();
            }
        }
    }
}
