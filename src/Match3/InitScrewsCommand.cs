/*
 * Marks the game as having screws and gives every Screw held directly by a slot the level's
 * ScrewFrequency as its initial moves. Decorators are not unwrapped, and the loop does not stop
 * early.
 */
using Zenject;

namespace ObroMex.Match3 {
    public class InitScrewsCommand : ICommand {
        [Inject] private Game _game;

        public void Execute() {
            foreach (var slot in _game.Field) {
                if (!(slot?.Element is Screw screw)) continue;

                _game.ContainsScrewsMechanics = true;
                screw.InitialMoves = _game.LevelSettings.ScrewFrequency;
            }
        }
    }
}
