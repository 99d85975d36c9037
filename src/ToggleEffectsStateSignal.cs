using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the bound command mutes or unmutes sound effects.
    /// </summary>
    public class ToggleEffectsStateSignal : Signal
    {
    }
}
