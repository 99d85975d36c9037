using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired by ProjectSignalsKernel when the application quits.
    /// </summary>
    public class ApplicationQuitSignal : Signal
    {
    }
}
