/*
 * Flushes the injected ClickerEvents queue each time the command runs, with no conditions or
 * arguments.
 */
using Zenject;
using ObroMex.Clicker;

namespace ObroMex
{
    /// <summary>
    /// Сбрасывает события Clicker'а.
    /// </summary>
    public class FlushClickerEventsCommand : ICommand
    {
        [Inject]
        private ClickerEvents _clicker;

        public void Execute()
        {
            _clicker.Flush();
        }
    }
}
