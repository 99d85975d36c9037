using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the bound command saves the player profile.
    /// </summary>
    public class SavePlayerProfileSignal : Signal
    {
    }
}
