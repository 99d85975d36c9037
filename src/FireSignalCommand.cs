/*
 * Resolves the TSignal instance from the injected DiContainer on each run and fires it, so one
 * generic command serves any signal with a parameterless Fire.
 */
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Вызывает сигнал указанного типа.
    /// </summary>
    public class FireSignalCommand<TSignal> : ICommand where TSignal : ISignal
    {
        [Inject]
        private DiContainer _container;

        public void Execute()
        {

            _container.Resolve<TSignal>().Fire();
        }
    }
}
