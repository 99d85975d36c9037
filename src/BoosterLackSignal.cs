using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the booster type the player tried to use but has none of.
    /// </summary>
    public class BoosterLackSignal : Signal<BoosterType>
    {
    }
}
