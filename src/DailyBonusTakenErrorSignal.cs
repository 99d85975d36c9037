/*
 * Declares a Zenject signal with no payload, fired without arguments.
 */
using Zenject;

public class DailyBonusTakenErrorSignal : Signal { }
