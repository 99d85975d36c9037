using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired when a tutorial starts running.
    /// </summary>
    public class TutorialStartedSignal : Signal
    {
    }
}
