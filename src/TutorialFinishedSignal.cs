using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired when a running tutorial finishes.
    /// </summary>
    public class TutorialFinishedSignal : Signal
    {
    }
}
