/*
 * Charges the player, once, for the startup boosters chosen for this level, after they have been
 * processed. Each booster costs one unit, is recorded in UsedBoosters and is reported as a debit
 * transaction event.
 */
using ObroMex.Clicker;
using Zenject;

namespace ObroMex.Match3
{
    public class TakeStartupBoostersCommand : ICommand
    {
        [Inject] private Game _game;
        [Inject] private Player _player;
        [Inject] private ClickerEvents _clicker;
        [Inject] private SavePlayerProfileSignal _savePlayerProfileSignal;
        
        public void Execute()
        {
            if (!_game.StartupBoostersTaken && _game.StartupBoostersProcessed)
            {
                // The flag is set before anything is spent, so later calls do nothing even when no
                // booster was used.
                _game.StartupBoostersTaken = true;

                if (_game.UsedStartupBoosters.Count > 0)
                {
                    foreach (var boosterType in _game.UsedStartupBoosters)
                    {
                        _player.TakeBoosters(boosterType, 1);
                        _game.UsedBoosters.Add(boosterType);
                        
                        // One event is sent per booster, with Amount 1 and the level id as both
                        // LevelId and RefId.
                        _clicker.PushEvent(new TransactionEvent
                        {
                            LevelId = _game.LevelData.Id,
                            LevelTime = _game.LevelData.Data.System.Time,
                            Cohort = _game.LevelData.Cohort,
                            Debit = Constants.DebitSink,
                            Type = ClickerUtils.ConvertBoosterType(boosterType),
                            Amount = 1,
                            Ref = Constants.TransactionRefLevelUse,
                            RefId = _game.LevelData.Id
                        });
                    }

                    // The profile is saved once after the loop, and only when something was spent.
                    _savePlayerProfileSignal.Fire();
                }
            }
        }
    }
}
