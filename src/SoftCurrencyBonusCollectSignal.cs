using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the soft currency amount won and the flying view that brings it to the panel.
    /// </summary>
    public class SoftCurrencyBonusCollectSignal : Signal<int, BaseFlyBonusView>
    {
    }
}
