using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the transition and preloader overlays hide themselves when it fires.
    /// </summary>
    public class TransitionOverlayHideSignal : Signal
    {
    }
}
