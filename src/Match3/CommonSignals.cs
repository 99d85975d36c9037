/*
 * Declares Zenject signals for the game's lifecycle and flow: init, start, iteration, falling and
 * shuffling, switching between game and lobby, buying boosters and prefetching level data.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class InitGameSignal : Signal {
    }

    public class StartGameSignal : Signal {
    }

    public class RequestGameIterationSignal : Signal {
    }

    public class MainIterationSignal : Signal { }

    public class FallFieldSignal : Signal { }

    public class ShuffleFieldSignal : Signal<bool> { }

    public class SwitchToGameSignal : Signal<StartGameOptions> { }

    public class SwitchToLobbySignal : Signal<GameResult> { }
    
    public class BuyBoosterSignal : Signal<BoosterType> { }
    
    public class PrefetchLevelDataSignal : Signal<int> { }
}
