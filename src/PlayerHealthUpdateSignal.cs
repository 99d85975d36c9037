using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the player's new health (lives).
    /// </summary>
    public class PlayerHealthUpdateSignal : Signal<float>
    {
    }
}
