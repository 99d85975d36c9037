using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the flying view that brings a booster bonus to the play button.
    /// </summary>
    public class BoosterBonusCollectSignal : Signal<BaseFlyBonusView>
    {
    }
}
