using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired when a purchase needs more soft currency than the player has.
    /// </summary>
    public class SoftCurrencyLackSignal : Signal
    {
    }
}
