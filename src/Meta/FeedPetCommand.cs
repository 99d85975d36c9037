/*
 * When the pet is fed, draws one reward from the configured feed-pet rewards by weighted sampling
 * without replacement. It uses a per-player bag of remaining weights, where bag index i matches
 * FeedPetRewards[i]. Each positive currency in the reward is credited with its own analytics
 * transaction, then the profile is saved and the pet-fed signal fires.
 */
using ObroMex.Clicker;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class FeedPetCommand : ICommand
    {
        [Inject]
        private Player _player;
        
        [Inject]
        private MetaGame _metaGame;
        
        [Inject]
        private ApplicationSettings _settings;
        
        [Inject]
        private ClickerEvents _clicker;
        
        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;
        
        [Inject]
        private PetFedSignal _petFedSignal;
        
        public void Execute()
        {
            // If FeedPet returns false, nothing else runs: no draw, no save and no signal.
            var petFed = _player.FeedPet();

            if (petFed)
            {
                var weightSum = 0;
                
                foreach (var weight in _player.FeedPetRewardsBag)
                {
                    weightSum += weight;
                }
                
                // An empty or spent bag is refilled from the settings. weightSum is 0 in both
                // cases, so after refilling it equals the sum of the configured weights.
                if (_player.FeedPetRewardsBag.Count == 0 || weightSum == 0)
                {
                    _player.FeedPetRewardsBag.Clear();
                    
                    foreach (var reward in _settings.FeedPetRewards)
                    {
                        weightSum += reward.Weight;
                        _player.FeedPetRewardsBag.Add(reward.Weight);
                    }
                }
                
                // The integer Random.Range excludes its upper bound, so the roll is 0 to weightSum
                // - 1.
                var random = Random.Range(0, weightSum);
                int i;
                
                // Subtracts weights until the roll goes negative. For example, with bag [2, 0, 3]
                // and roll 2 the steps give 0, 0, -3, so i = 2; an entry whose weight is 0 is
                // never chosen.
                for (i = 0; i < _player.FeedPetRewardsBag.Count; i++)
                {
                    random -= _player.FeedPetRewardsBag[i];
                    
                    if (random < 0)
                    {
                        break;
                    }
                }
                
                // Taking one unit from the chosen entry makes it less likely next time, until the
                // whole bag reaches 0 and is refilled.
                _player.FeedPetRewardsBag[i] -= 1;
                
                var pickedReward = _settings.FeedPetRewards[i];

                // A reward may carry both currencies; each positive amount is credited and logged
                // separately.
                if (pickedReward.SoftCurrency > 0)
                {
                    _player.AccrueSoftCurrency(pickedReward.SoftCurrency);

                    _clicker.PushEvent(new TransactionEvent()
                    {
                        LevelId = _player.Level,
                        Cohort = _player.Cohort,
                        Debit = (int)DebitCredit.CREDIT,
                        Type = (int)BalanceType.SOFT,
                        Amount = pickedReward.SoftCurrency,
                        Ref = (int)TransactionRef.FEED_PET,
                    });
                }
                
                if (pickedReward.HardCurrency > 0)
                {
                    _player.AccrueHardCurrency(pickedReward.HardCurrency);

                    _clicker.PushEvent(new TransactionEvent()
                    {
                        LevelId = _player.Level,
                        Cohort = _player.Cohort,
                        Debit = (int)DebitCredit.CREDIT,
                        Type = (int)BalanceType.HARD,
                        Amount = pickedReward.HardCurrency,
                        Ref = (int)TransactionRef.FEED_PET,
                    });
                }
                
                _savePlayerProfileSignal.Fire();
                
                _petFedSignal.Fire(pickedReward.SoftCurrency, pickedReward.HardCurrency);
            }
        }
    }
}
