using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Carries the hard currency amount won and the flying view that brings it to the panel.
    /// </summary>
    public class HardCurrencyBonusCollectSignal : Signal<int, BaseFlyBonusView>
    {
    }
}
