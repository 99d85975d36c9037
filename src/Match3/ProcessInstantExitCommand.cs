/*
 * Reports an instant exit from the level as a GameFailEvent carrying the level id, time and
 * cohort, plus a booster summary built from the used boosters and the counts of move and
 * float-move purchases.
 */
using Zenject;

namespace ObroMex.Match3
{
    public class ProcessInstantExitCommand : ICommand
    {
        [Inject] private Game _game = default;
        [Inject] private Clicker.ClickerEvents _clicker = default;

        public void Execute()
        {
            _clicker.PushEvent(new Clicker.GameFailEvent()
            {
                LevelId = _game.LevelData.Id,
                LevelTime = _game.LevelData.Data.System.Time,
                Cohort = _game.LevelData.Cohort,
                Boosters = ClickerUtils.PrepareBoosters(
                    _game.UsedBoosters, _game.NumOfMovesPurchases, _game.NumOfFloatMovesPurchases),
            });
        }
    }
}
