/*
 * Connects the daily bonus window to signals. A basket click fires TakeDailyBonusSignal. On
 * success, a coroutine makes the window reveal the reward and waits 1.6s. It then creates a fly
 * object from the won view and fires the collect signal that matches the reward kind, and closes
 * the window 0.6s later. The error signal closes the window at once. OnRemove undoes each
 * subscription made in OnRegister.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class DailyBonusWindowMediator : Mediator<DailyBonusWindow>
    {
        [Inject]
        private FlyObjectView.Factory _flyObjectViewFactory;
        [Inject]
        private TakeDailyBonusSignal _takeDailyBonusSignal;
        [Inject]
        private HardCurrencyBonusCollectSignal _hardCurrencyBonusCollectSignal;
        [Inject]
        private SoftCurrencyBonusCollectSignal _softCurrencyBonusCollectSignal;
        [Inject]
        private HealthBonusCollectSignal _healthBonusCollectSignal;
        [Inject]
        private BoosterBonusCollectSignal _boosterBonusCollectSignal;
        [Inject]
        private DailyBonusTakenSignal _dailyBonusTakenSignal;
        [Inject]
        private DailyBonusTakenErrorSignal _dailyBonusTakenErrorSignal;
        public override void OnRegister()
        {
            _dailyBonusTakenSignal.Listen(OnDailyBonusTaken);
            // Close is passed as a method group. The delegate built in OnRemove has the same
            // target and method, so the two compare equal and Unlisten removes this one.
            _dailyBonusTakenErrorSignal.Listen(this.View.Close);
            this.View.BasketClicked += _takeDailyBonusSignal.Fire;
        }

        public override void OnRemove()
        {
            _dailyBonusTakenSignal.Unlisten(OnDailyBonusTaken);
            _dailyBonusTakenErrorSignal.Unlisten(this.View.Close);
            this.View.BasketClicked -= _takeDailyBonusSignal.Fire;
        }
        
        private IEnumerator ShowDailyBonusRoutine(DailyBonus.Reward reward)
        {
            this.View.ShowDailyBonus(reward);
            // The chosen basket's pop finishes at about 1.3s (0.2s plus 1.1s of tweening), and the
            // other baskets finish by about 1.19s, so 1.6s lets both settle.
            yield return new WaitForSeconds(1.6f);
            
            var flyObject = _flyObjectViewFactory.Create();
            flyObject.Initialize(this.View.GetDailyRewardView(), false, 0.7f);
            // Uses the same priority as GetRewardView, so the collect signal matches the view that
            // was shown. If no field is set, the fly object is still created, but no signal fires.
            if (reward.HardCurrency > 0)
            {
                _hardCurrencyBonusCollectSignal.Fire(reward.HardCurrency, flyObject);
            }
            else if (reward.SoftCurrency > 0)
            {
                _softCurrencyBonusCollectSignal.Fire(reward.SoftCurrency, flyObject);
            }
            else if (reward.InfinityLives > 0)
            {
                _healthBonusCollectSignal.Fire(flyObject);
            }
            else if (reward.BoosterType != null)
            {
                _boosterBonusCollectSignal.Fire(flyObject);
            }
            
            yield return new WaitForSeconds(0.6f);

            this.View.Close();
        }
        
        private void OnDailyBonusTaken(DailyBonus.Reward reward) => StartCoroutine(ShowDailyBonusRoutine(reward));
    }
}
