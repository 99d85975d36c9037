using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired when a purchase needs more hard currency than the player has.
    /// </summary>
    public class HardCurrencyLackSignal : Signal
    {
    }
}
