using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired by ProjectSignalsKernel when the application returns from the background.
    /// </summary>
    public class ApplicationUnpauseSignal : Signal
    {
    }
}
