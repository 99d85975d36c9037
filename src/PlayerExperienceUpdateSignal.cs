using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the player's new experience total.
    /// </summary>
    public class PlayerExperienceUpdateSignal : Signal<int>
    {
    }
}
