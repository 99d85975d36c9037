/*
 * Spends the active booster on a tapped slot. The booster is cleared first and then taken from the
 * player. The UI stays locked until the apply animation's callback hits the affected slots and
 * unlocks it. The spend is reported to the analytics events as soon as the animation is fired.
 */
using ObroMex.Clicker;
using Zenject;

namespace ObroMex.Match3
{
    public class ApplyBoosterCommand : ICommand<Slot>
    {
        [Inject]
        private Game _game;
        
        [Inject]
        private Player _player;
        
        [Inject]
        private ClickerEvents _clicker;
        
        [Inject]
        private HitSlotSignal _hitSlotSignal;

        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;
      
        [Inject]
        private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;
        
        [Inject]
        private BoosterDeactivationSignal _boosterDeactivationSignal;

        [Inject]
        private BoosterApplySignal _boosterApplySignal;

        public void Execute(Slot slot)
        {
            // With no active booster the tap is ignored.
            if (_game.ActiveBooster == null) return;

            var boosterType = _game.ActiveBooster.Value;
            _game.ActiveBooster = null;
            // The booster is deactivated before the stock is taken, so if TakeBoosters fails it
            // stays off and nothing is applied.
            _boosterDeactivationSignal.Fire(boosterType);

            if (!_player.TakeBoosters(boosterType, 1)) return;

            _playerBoostersUpdateSignal.Fire(boosterType, _player.GetBoostersAmount(boosterType));
            _savePlayerProfileSignal.Fire();

            _game.UsedBoosters.Add(boosterType);
            // Paired with ReleaseUI in OnApplied, which runs only when the apply animation calls
            // back.
            _game.LockUI();

            _boosterApplySignal.Fire(boosterType, slot, () => OnApplied(slot, boosterType));

            var transactionEvent = new TransactionEvent
            {
                LevelId = _game.LevelData.Id,
                LevelTime = _game.LevelData.Data.System.Time,
                Cohort = _game.LevelData.Cohort,
                Debit = Constants.DebitSink,
                Type = ClickerUtils.ConvertBoosterType(boosterType),
                Amount = 1,
                Ref = Constants.TransactionRefLevelUse,
                RefId = _game.LevelData.Id
            };

            _clicker.PushEvent(transactionEvent);
        }

        private void OnApplied(Slot mainSlot, BoosterType boosterType)
        {
            var slots = GetAffectedSlotsByBooster(mainSlot, boosterType);

            foreach (var affectedSlot in slots)
            {
                _hitSlotSignal.Fire(affectedSlot,
                    new RemoveElementOptions { Booster = boosterType });
            }

            _game.ReleaseUI();
        }

        private Slot[] GetAffectedSlotsByBooster(Slot slot, BoosterType boosterType)
        {
            // Shovel hits only the tapped slot; any other booster type throws.
            if (boosterType == BoosterType.Shovel)
            {
                return new[]
                {
                    slot
                };
            }

            throw new System.Exception("Unknown booster type");
        }
    }
}
