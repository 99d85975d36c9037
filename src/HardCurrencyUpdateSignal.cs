using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the player's new hard currency total.
    /// </summary>
    public class HardCurrencyUpdateSignal : Signal<int>
    {
    }
}
