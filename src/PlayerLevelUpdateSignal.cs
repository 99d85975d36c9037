using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the player's new level.
    /// </summary>
    public class PlayerLevelUpdateSignal : Signal<int>
    {
    }
}
