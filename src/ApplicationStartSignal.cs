using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired once by ProjectSignalsKernel when the project starts; the start-up commands are bound
    /// to it in order.
    /// </summary>
    public class ApplicationStartSignal : Signal
    {
    }
}
