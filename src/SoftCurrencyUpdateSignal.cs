using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the player's new soft currency total.
    /// </summary>
    public class SoftCurrencyUpdateSignal : Signal<int>
    {
    }
}
