using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the player's new cheater flag.
    /// </summary>
    public class PlayerCheaterUpdateSignal : Signal<bool>
    {
    }
}
