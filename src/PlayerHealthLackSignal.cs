using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Fired when a level cannot start because the player has no lives.
    /// </summary>
    public class PlayerHealthLackSignal : Signal
    {
    }
}
