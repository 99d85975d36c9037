using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Has no payload; the UI manager shows its hiding views again when it fires.
    /// </summary>
    public class ShowUISignal : Signal
    {
    }
}
