using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the transition overlay shows itself when it fires.
    /// </summary>
    public class TransitionOverlayShowSignal : Signal
    {
    }
}
