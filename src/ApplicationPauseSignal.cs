using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired by ProjectSignalsKernel when the application goes to the background.
    /// </summary>
    public class ApplicationPauseSignal : Signal
    {
    }
}
