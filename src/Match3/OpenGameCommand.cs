/*
 * Marks the game as opened and pushes a GameStartEvent carrying the level id, level time, cohort
 * and the startup boosters after conversion.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class OpenGameCommand : ICommand
    {
        [Inject] private Game _game = default;
        [Inject] private Clicker.ClickerEvents _clicker = default;

        public void Execute()
        {
            // Because of this guard, repeated calls push no second start event.
            if (_game.Opened)
            {
                return;
            }

            _game.Opened = true;

            _clicker.PushEvent(new Clicker.GameStartEvent()
            {
                LevelId = _game.LevelData.Id,
                LevelTime = _game.LevelData.Data.System.Time,
                Cohort = _game.LevelData.Cohort,
                Boosters = ClickerUtils.ConvertBoosterTypes(_game.StartupBoosters),
            });
        }
    }
}
