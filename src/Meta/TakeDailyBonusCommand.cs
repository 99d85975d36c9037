/*
 * Grants one daily bonus reward. The requested signal fires first. The error signal ends the
 * command if no bonus is available, if GetDailyBonuses gives null or no rewards, or if network
 * time reads 0. Otherwise it draws a reward by percent weight, rerolling so the same id does not
 * come a third time in a row, and records it with the time. Only the first positive kind is
 * credited, checked in the order hard currency, soft currency, infinity lives, booster. Each
 * credit pushes an analytics transaction, then the profile is saved and the taken signal fires
 * with the reward.
 */
using ObroMex.Clicker;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    /// <summary>
    /// Takes daily bonus for the player and gets a random bonus reward.
    /// </summary>
    public class TakeDailyBonusCommand : ICommand
    {
        [Inject] 
        private IRealTime _realTime;
        
        [Inject] 
        private MetaGame _metaGame;

        [Inject] 
        private Player _player;

        [Inject] 
        private ClickerEvents _clicker;

        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;

        [Inject]
        private PlayerBoostersUpdateSignal _playerBoostersUpdateSignal;
        
        [Inject] 
        private DailyBonusRequestedSignal _dailyBonusRequestedSignal;
        
        [Inject] 
        private DailyBonusTakenSignal _dailyBonusTakenSignal;
        
        [Inject] 
        private DailyBonusTakenErrorSignal _dailyBonusTakenErrorSignal;

        public void Execute()
        {
            // Fires before any check, so listeners see a request even when the take ends in the
            // error signal.
            _dailyBonusRequestedSignal.Fire();

            if (!_player.DailyBonusExist())
            {
                _dailyBonusTakenErrorSignal.Fire();

                return;
            }
            
            var dailyBonus = _player.GetDailyBonuses();

            if (dailyBonus == null || dailyBonus.Rewards.Length == 0)
            {
                _dailyBonusTakenErrorSignal.Fire();

                return;
            }
            
            var now = _realTime.ApproxNetworkTime();
            
            // A time of 0 is treated as unavailable, and nothing is recorded or credited.
            if (now == 0)
            {
                _dailyBonusTakenErrorSignal.Fire();
                
                return;
            }

            // -1 bars nothing unless a reward's id is -1.
            var barredId = -1;

            // If two recent previous rewards match, that id is barred from this draw when another
            // id can be drawn, which prevents a third repeat. The && operators bind tighter than ||.
            if (_player.DailyBonusPrevious.Count >= 2 &&
                    _player.DailyBonusPrevious[0] == _player.DailyBonusPrevious[1] ||
                _player.DailyBonusPrevious.Count >= 3 &&
                    _player.DailyBonusPrevious[1] == _player.DailyBonusPrevious[2])
            {
                // Index 1 is the id shared by either matching pair. For example, previous [4, 4,
                // 7] and [7, 4, 4] both bar 4.
                barredId = _player.DailyBonusPrevious[1];
            }
            
            // reward keeps its last value when no cumulative weight reaches the roll. So with
            // weights 30 and 50 and a roll of 90, the first pass leaves Rewards[0].
            var reward = dailyBonus.Rewards[0];
            int sum;
            int random;
            
            // Rerolls while the barred id is drawn, but only if another reward with positive
            // weight exists; without that condition, a bonus whose only drawable reward is barred
            // would never end.
            do
            {
                sum = 0;
                // The integer Random.Range excludes 101, so the roll is 1 to 100. With weights 50,
                // 30 and 20, a roll of 65 passes 50, reaches 80 and picks the second reward.
                random = Random.Range(1, 101);

                for (var i = 0; i < dailyBonus.Rewards.Length; i++)
                {
                    sum += dailyBonus.Rewards[i].Weight;

                    if (random <= sum)
                    {
                        reward = dailyBonus.Rewards[i];
                        
                        break;
                    }
                }
            } while (reward.Id == barredId && System.Array.Exists(dailyBonus.Rewards, other => other.Id != barredId && other.Weight > 0));

            // The draw is recorded with the time before crediting, and the credit branches below
            // all run after it.
            _player.TakeDailyBonus(now, reward.Id);

            // The else-if chain means a reward with both hard and soft currency gives only the
            // hard currency.
            if (reward.HardCurrency > 0)
            {
                _player.AccrueHardCurrency(reward.HardCurrency);

                _clicker.PushEvent(new TransactionEvent()
                {
                    LevelId = _player.Level,
                    Cohort = _player.Cohort,
                    Debit = (int)DebitCredit.CREDIT,
                    Type = (int)BalanceType.HARD,
                    Amount = reward.HardCurrency,
                    Ref = (int)TransactionRef.DAILY_BONUS,
                    RefId = reward.Id,
                });
            }
            else if (reward.SoftCurrency > 0)
            {
                _player.AccrueSoftCurrency(reward.SoftCurrency);

                _clicker.PushEvent(new TransactionEvent()
                {
                    LevelId = _player.Level,
                    Cohort = _player.Cohort,
                    Debit = (int)DebitCredit.CREDIT,
                    Type = (int)BalanceType.SOFT,
                    Amount = reward.SoftCurrency,
                    Ref = (int)TransactionRef.DAILY_BONUS,
                    RefId = reward.Id,
                });
            }
            else if (reward.InfinityLives > 0)
            {
                // InfinityLives is added to the player's existing InfinityLivesTime, not assigned
                // over it.
                _player.InfinityLivesTime += reward.InfinityLives;

                _clicker.PushEvent(new TransactionEvent()
                {
                    LevelId = _player.Level,
                    Cohort = _player.Cohort,
                    Debit = (int)DebitCredit.CREDIT,
                    Type = (int)BalanceType.LIVES,
                    Amount = reward.InfinityLives,
                    Ref = (int)TransactionRef.DAILY_BONUS,
                    RefId = reward.Id,
                });
            }
            else if (reward.BoosterType != null)
            {
                var boosterType = reward.BoosterType.Value;
                
                // A booster reward always gives exactly one, and the update signal carries the new
                // total for that type.
                _player.AccrueBoosters(boosterType, 1);
                
                _playerBoostersUpdateSignal.Fire(boosterType, _player.GetBoostersAmount(boosterType));

                _clicker.PushEvent(new TransactionEvent()
                {
                    LevelId = _player.Level,
                    Cohort = _player.Cohort,
                    Debit = (int)DebitCredit.CREDIT,
                    Type = ClickerUtils.ConvertBoosterType(boosterType),
                    Amount = 1,
                    Ref = (int)TransactionRef.DAILY_BONUS,
                    RefId = reward.Id,
                });
            }
            
            _savePlayerProfileSignal.Fire();
            
            _dailyBonusTakenSignal.Fire(reward);
        }
    }
}
