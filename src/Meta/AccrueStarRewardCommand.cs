/*
 * Grants the reward tied to one star milestone. It first adds currency and boosters to the player
 * and advances RewardedStars. Then, for each booster in the reward and for any positive currency,
 * it fires an update signal and pushes a credit transaction event. A single profile save comes
 * last. Stars that are already rewarded, not yet earned or without a reward change nothing.
 */
using ObroMex.Clicker;
using Zenject;

namespace ObroMex.Meta
{
    public class AccrueStarRewardCommand : ICommand<int>
    {
        [Inject]
        private Player _player;

        [Inject]
        private ApplicationSettings _settings;

        [Inject]
        private ClickerEvents _clicker;

        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;

        [Inject]
        private HardCurrencyUpdateSignal _hardCurrencyUpdateSignal;

        [Inject]
        private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;
        
        public void Execute(int star)
        {
            // Only stars above RewardedStars and up to Stars qualify. With RewardedStars 3 and
            // Stars 5, star 4 or 5 is accepted and 3 or 6 is ignored. Claiming 5 first moves
            // RewardedStars to 5, so star 4 can no longer be claimed.
            if (star > _player.RewardedStars && star <= _player.Stars)
            {
                var reward = _player.GetRewardForStar(star);
                // A null reward leaves RewardedStars unchanged.
                if (reward != null)
                {
                    _player.AccrueHardCurrency(reward.HardCurrency);
                    // Each listed type adds one booster, so a type listed twice adds two and sends
                    // two events.
                    foreach (var boosterType in reward.BoostersTypes)
                    {
                        _player.AccrueBoosters(boosterType, 1);
                    }

                    // The counter moves before any signal fires, so listeners already see the star
                    // as rewarded.
                    _player.RewardedStars = star;

                    foreach (var boosterType in reward.BoostersTypes)
                    {
                        _playerBoostersUpdateSignal.Fire(boosterType, _player.GetBoostersAmount(boosterType));
                        // Each booster credit is logged as amount 1, with the star as RefId.
                        _clicker.PushEvent(new TransactionEvent
                        {
                            LevelId = _player.Level,
                            Cohort = _player.Cohort,
                            Debit = (int)DebitCredit.CREDIT,
                            Type = ClickerUtils.ConvertBoosterType(boosterType),
                            Amount = 1,
                            Ref = Constants.TransactionRefStarsReward,
                            RefId = star
                        });
                    }

                    // The currency signal and event are sent only when the reward includes
                    // currency.
                    if (reward.HardCurrency > 0)
                    {
                        _hardCurrencyUpdateSignal.Fire(_player.HardCurrency);
                        _clicker.PushEvent(new TransactionEvent
                        {
                            LevelId = _player.Level,
                            Cohort = _player.Cohort,
                            Debit = (int)DebitCredit.CREDIT,
                            Type = (int)BalanceType.HARD,
                            Amount = reward.HardCurrency,
                            Ref = Constants.TransactionRefStarsReward,
                            RefId = star
                        });
                    }
                    
                    // The profile is saved once, after every change and event for this star.
                    _savePlayerProfileSignal.Fire();
                }
            }
        }
    }
}
