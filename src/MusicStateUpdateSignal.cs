using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries whether music is now muted.
    /// </summary>
    public class MusicStateUpdateSignal : Signal<bool>
    {
    }
}
