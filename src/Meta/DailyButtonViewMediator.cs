/*
 * Keeps the daily bonus button shown only while the player has a bonus to claim. It opens the
 * bonus window on click, and hides the button once the bonus is taken, taking fails, or no bonus
 * is returned.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class DailyButtonViewMediator : Mediator<DailyButtonView>
    {
        [Inject]
        private Player _player;

        [Inject]
        private MetaGame _metaGame;

        [Inject]
        private PushWindowSignal _pushWindowSignal;

        [Inject]
        private DailyBonusTakenSignal _dailyBonusTakenSignal;

        [Inject]
        private DailyBonusTakenErrorSignal _dailyBonusTakenErrorSignal;

        public override void OnRegister()
        {
            _dailyBonusTakenSignal.Listen(OnDailyBonusTaken);
            _dailyBonusTakenErrorSignal.Listen(OnDailyBonusTakenError);

            // Subscribed before Initialize because the view binds its click handler there.
            View.DailyButtonClicked += OnDailyButtonClicked;
            View.Initialize(_player.DailyBonusExist());
        }

        public override void OnRemove()
        {
            _dailyBonusTakenSignal.Unlisten(OnDailyBonusTaken);
            _dailyBonusTakenErrorSignal.Unlisten(OnDailyBonusTakenError);

            StopAllCoroutines();
        }

        private void OnDailyButtonClicked()
        {
            var dailyBonus = _player.GetDailyBonuses();

            // A null bonus list means nothing to claim, so the button hides instead of pushing a
            // window.
            if (dailyBonus == null)
            {
                View.UpdateActive(false);
                return;
            }

            _pushWindowSignal.Fire(typeof(DailyBonusWindow), new DailyBonusWindowOptions() { DailyBonuses = dailyBonus });
        }

        private void OnDailyBonusTaken(DailyBonus.Reward reward)
        {
            View.UpdateActive(false);
        }

        private void OnDailyBonusTakenError()
        {
            View.UpdateActive(false);
        }
    }
}
