/*
 * Declares a Zenject signal that carries a single DailyBonus.Reward value.
 */
using Zenject;
using ObroMex.Meta;

public class DailyBonusTakenSignal : Signal<DailyBonus.Reward> { }
