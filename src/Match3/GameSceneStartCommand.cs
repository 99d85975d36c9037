/*
 * Prepares the game from optional start options, then fires the init signal. Without options,
 * LevelData stays null and startup boosters become an empty array. The bot is switched on only
 * when a bot mode is given.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class GameSceneStartCommand : ICommand {
        [Inject] private Game _game;
        [Inject] private InitGameSignal _initGameSignal;
        [InjectOptional] private StartGameOptions _gameOptions;

        public void Execute() {
            Input.multiTouchEnabled = true;

            _game.LevelData = _gameOptions?.LevelData;
            _game.StartupBoosters = _gameOptions?.Boosters ?? new BoosterType[0];

            if (_gameOptions?.BotMode != null) {
                _game.BotEnabled = true;
                _game.BotMode = _gameOptions.BotMode.Value;
            }

            _initGameSignal.Fire();
        }
    }
}
