/*
 * Counts moves on levels with floats. When floats are on the field or the counter reaches the
 * level's FloatsFrequency, it flags float processing, records whether a spawn is due and locks the
 * UI for FloatsProcessMoveOverCommand to pick up.
 */
using System.Linq;
using Zenject;

namespace ObroMex.Match3 {
    public class FloatsProcessMoveCommand : ICommand {
        [Inject] private Game _game;

        public void Execute() {
            if (!_game.ContainsFloatsMechanics) return;

            _game.FloatsMovesCounter++;

            var floatsOnField = _game.Field.Any(slot => slot?.Element is Float);
            // Example: with FloatsFrequency 3, a spawn is requested once the counter reaches 3.
            var spawnRequested = _game.FloatsMovesCounter >= _game.LevelSettings.FloatsFrequency;

            if (floatsOnField || spawnRequested) {
                _game.FloatsProcessingRequested = true;
                _game.FloatsSpawnRequested = spawnRequested;
                _game.LockUI();
            }
        }
    }
}
