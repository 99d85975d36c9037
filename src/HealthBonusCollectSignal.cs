using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the flying view that brings a lives bonus to the health panel.
    /// </summary>
    public class HealthBonusCollectSignal : Signal<BaseFlyBonusView>
    {
    }
}
