using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the bound command mutes or unmutes music.
    /// </summary>
    public class ToggleMusicStateSignal : Signal
    {
    }
}
