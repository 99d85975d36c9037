using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries a booster type and the player's new amount of it.
    /// </summary>
    public class PlayerBoostersUpdateSignal : Signal<BoosterType, int>
    {
    }
}
