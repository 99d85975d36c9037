/*
 * Declares payload-free signals for finished game init, game start and level sync.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class GameInitedSignal : Signal { }
    
    public class GameStartedSignal : Signal { }
    
    public class LevelsSyncFinishedSignal : Signal { }
}
