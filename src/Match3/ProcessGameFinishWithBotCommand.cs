/*
 * Drives automated play when a bot is enabled, and acts only while the field is at rest. A
 * finished game loads either the next level or the same level, depending on the bot mode, and
 * switches to it with no boosters. If loading fails, the game is released. An unfinished game with
 * float mechanics fires the save-floats signal when any top slot holds a Float.
 */
using System.Linq;

using Zenject;

namespace ObroMex.Match3
{
    public class ProcessGameFinishWithBotCommand : ICommand
    {
        [Inject] private Player _player = default;
        [Inject] private Game _game = default;
        [Inject] private ILevelDataManager _levelDataManager = default;
        [Inject] private SaveFloatsSignal _saveFloatsSignal = default;
        [Inject] private SwitchToGameSignal _switchToGameSignal = default;

        public async void Execute()
        {
            // The command does nothing while the field is still moving.
            if (!_game.BotEnabled || !_game.FieldAtRest())
            {
                return;
            }

            if (_game.Finished)
            {
                _game.Animate(true);

                // Chain mode goes on to the next level; Single mode reloads the same level.
                var levelData = await _levelDataManager.LoadLevelDataCachedAsync(
                    _game.BotMode == BotMode.Chain ? _game.Level + 1 : _game.Level, _player.Cohort, _player.Chain);
                if (levelData != null)
                {
                    // Bot games always start with an empty booster array and keep the current bot
                    // mode.
                    _switchToGameSignal.Fire(new StartGameOptions(levelData, new BoosterType[0], _game.BotMode));
                }
                else
                {
                    // When no level data comes back, the game is released instead of switching.
                    _game.Release(true);
                }
            }
            else if (_game.ContainsFloatsMechanics)
            {
                // Only slots where IsTop holds are checked; a Float lower down does not trigger
                // the signal.
                var anyFloatIsExposed =
                    _game.Field.Any(slot => slot != null && slot.IsTop() && (slot.Element is Float));
                if (anyFloatIsExposed)
                {
                    _saveFloatsSignal.Fire();
                }
            }
        }
    }
}
