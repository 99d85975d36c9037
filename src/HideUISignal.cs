using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the UI manager hides its hiding views when it fires.
    /// </summary>
    public class HideUISignal : Signal
    {
    }
}
