using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries whether sound effects are now muted.
    /// </summary>
    public class EffectsStateUpdateSignal : Signal<bool>
    {
    }
}
