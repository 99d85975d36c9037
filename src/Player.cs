/*
 * Models the player's profile and the rules applied to it, reading limits and tables from
 * ApplicationSettings and the current time from IRealTime. Health is stored as a value plus the
 * time it was set, and it regenerates lazily: each read adds elapsed time divided by the repair
 * timeout, capped at the maximum. Each currency has a promo part and a real part. Accruals go to
 * promo, and spending draws from promo first. Stars are recomputed from the threshold table
 * whenever Experience is set. Pet feeding and the daily bonus use timestamp-plus-timeout checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroMex.Meta;
using UnityEngine;

namespace ObroMex
{
    public class Player
    {
        private readonly ApplicationSettings _settings;
        private readonly IRealTime _realTime;

        private int _experience;

        public Player(ApplicationSettings settings, IRealTime realTime)
        {
            _settings = settings;
            _realTime = realTime;

            ArchivedDecorations = new List<int>();
            Boosters = new Dictionary<BoosterType, int>();
            DailyBonusPrevious = new List<int>();
            FeedPetRewardsBag = new List<int>();
        }

        public bool Cheater { get; set; }

        public int Cohort { get; set; }

        /// <summary>
        /// Read from the device on each access rather than stored.
        /// </summary>
        public string Id => SystemInfo.deviceUniqueIdentifier;

        public string Chain { get; set; }

        public int Level { get; set; }

        public float HealthValue { get; set; }

        public int HealthUpdateTime { get; set; }

        public int PromoHardCurrency { get; set; }

        public int RealHardCurrency { get; set; }

        public int HardCurrency => PromoHardCurrency + RealHardCurrency;

        public int PromoSoftCurrency { get; set; }

        public int RealSoftCurrency { get; set; }

        public int SoftCurrency => PromoSoftCurrency + RealSoftCurrency;

        public int InfinityLivesEndTime { get; set; }

        public int RewardedStars { get; set; }

        public int Stars { get; private set; }

        public int Experience
        {
            get { return _experience; }
            set
            {
                _experience = value;
                CalcStarsAmount();
            }
        }

        public string PetName { get; set; }

        public int PetLastFeedTime { get; set; }

        public int CurrentWorld { get; set; }

        public List<int> ArchivedDecorations { get; private set; }

        public Dictionary<BoosterType, int> Boosters { get; private set; }

        public int DailyBonusLastTime { get; set; }

        public List<int> DailyBonusPrevious { get; private set; }

        public List<int> FeedPetRewardsBag { get; private set; }

        /// <summary>
        /// For example, with HealthValue 2, a timeout of 600 and 900 seconds elapsed, this gives 2
        /// + 1.5 = 3.5, then caps it to the range 0 to MaxHealth. A clock that went backwards
        /// counts as no time elapsed.
        /// </summary>
        public float Health
        {
            get
            {
                var now = _realTime.Now(true);
                var time = Math.Max(0, now - HealthUpdateTime);
                var health = HealthValue + (float) time / _settings.HealthRepairTimeout;

                return Math.Max(0f, Math.Min(health, _settings.MaxHealth));
            }
            // Ignored while infinite lives remain. Otherwise regeneration restarts from now, so
            // callers keep regained health only by reading Health before writing, as TakeLife
            // does.
            set
            {
                if (InfinityLivesTime > 0) return;

                HealthValue = value;
                HealthUpdateTime = _realTime.Now(true);
            }
        }

        /// <summary>
        /// Seconds left, never negative. The setter fills health before moving the end time; in the
        /// reverse order, the Health setter would see time remaining and do nothing.
        /// </summary>
        public int InfinityLivesTime
        {
            get { return Math.Max(0, InfinityLivesEndTime - _realTime.Now(true)); }
            set
            {
                Health = _settings.MaxHealth;
                InfinityLivesEndTime = _realTime.Now(true) + value;
            }
        }

        public bool HealthIsFull()
        {
            return Health >= _settings.MaxHealth;
        }

        /// <summary>
        /// Seconds until the next whole unit. For example, Health 2.25 with a timeout of 600 gives
        /// (1 - 0.25) * 600 = 450. A whole value, including full health, gives 0.
        /// </summary>
        public int GetHealthRepairTimeout()
        {
            var fracHealth = Health % 1f;
            return !(Math.Abs(fracHealth) < float.Epsilon)
                ? (int) ((1f - fracHealth) * _settings.HealthRepairTimeout)
                : 0;
        }

        /// <summary>
        /// For example, MaxHealth 5, Health 2.25 and a timeout of 600 give 2.75 * 600 = 1650.
        /// </summary>
        public int GetHealthFullRepairTime()
        {
            var remainHealth = Mathf.Max(0f, _settings.MaxHealth - Health);
            return !(remainHealth < float.Epsilon)
                ? (int) (remainHealth * _settings.HealthRepairTimeout)
                : 0;
        }

        /// <summary>
        /// Fails with no change if the total is short. Otherwise promo is drawn down first: Promo
        /// 3, Real 10, take 5 leaves Promo -2, which moves to Real as 8, with Promo at 0.
        /// </summary>
        public bool TakeHardCurrency(int amount)
        {
            if (HardCurrency < amount)
                return false;

            PromoHardCurrency -= amount;
            if (PromoHardCurrency < 0)
            {
                RealHardCurrency += PromoHardCurrency;
                PromoHardCurrency = 0;
            }

            return true;
        }

        /// <summary>
        /// Accruals go only to the promo part.
        /// </summary>
        public void AccrueHardCurrency(int amount)
        {
            PromoHardCurrency += amount;
        }

        /// <summary>
        /// Same promo-first rule as the hard-currency version.
        /// </summary>
        public bool TakeSoftCurrency(int amount)
        {
            if (SoftCurrency < amount)
                return false;

            PromoSoftCurrency -= amount;
            if (PromoSoftCurrency < 0)
            {
                RealSoftCurrency += PromoSoftCurrency;
                PromoSoftCurrency = 0;
            }

            return true;
        }

        public void AccrueSoftCurrency(int amount)
        {
            PromoSoftCurrency += amount;
        }

        /// <summary>
        /// Without force, active infinite lives count as success with no change. Otherwise at least
        /// one whole unit is needed: Health 1.4 becomes 0.4 and returns true, while 0.9 returns
        /// false.
        /// </summary>
        public bool TakeLife(bool force = false)
        {
            if (InfinityLivesTime > 0 && !force)
                return true;

            if (Health >= 1f)
            {
                Health -= 1f;
                return true;
            }

            return false;
        }

        public void RefillLives()
        {
            Health = _settings.MaxHealth;
        }

        /// <summary>
        /// Boosters whose access level equals the current level exactly.
        /// </summary>
        public BoosterType[] GetCurrentLevelUnlockedBoosters()
        {
            return _settings.BoosterAccessLevels.Where(item => item.Level == Level).Select(item => item.BoosterType).ToArray();
        }

        /// <summary>
        /// Uses the first entry for the type. A type with no entry gets 0, so BoosterIsAvailable
        /// treats it as available at any level of zero or more.
        /// </summary>
        public int GetBoosterAccessLevel(BoosterType boosterType)
        {
            var boosterLevel = _settings.BoosterAccessLevels.Find(_ => _.BoosterType.Equals(boosterType));
            if (boosterLevel == null)
                return 0;

            return boosterLevel.Level;
        }

        public bool BoosterIsAvailable(BoosterType boosterType)
        {
            return GetBoosterAccessLevel(boosterType) <= Level;
        }

        public int GetBoostersAmount(BoosterType type)
        {
            int amount;
            return Boosters.TryGetValue(type, out amount) ? amount : 0;
        }

        /// <summary>
        /// Fails without change when the type has no entry or too few.
        /// </summary>
        public bool TakeBoosters(BoosterType type, int amount)
        {
            int amountTmp;
            if (Boosters.TryGetValue(type, out amountTmp) && amountTmp >= amount)
            {
                Boosters[type] = amountTmp - amount;
                return true;
            }

            return false;
        }

        public void AccrueBoosters(BoosterType type, int amount)
        {
            int amountTmp;
            if (Boosters.TryGetValue(type, out amountTmp))
                Boosters[type] = amountTmp + amount;
            else
                Boosters[type] = amount;
        }

        /// <summary>
        /// The elapsed time must strictly exceed the timeout.
        /// </summary>
        public bool PetIsHungry()
        {
            return Level >= _settings.FeedPetLevelMin &&
                   _realTime.Now(true) - PetLastFeedTime > _settings.FeedPetTimeout;
        }

        public bool FeedPet()
        {
            if (PetIsHungry())
            {
                PetLastFeedTime = _realTime.Now(true);
                return true;
            }

            return false;
        }

        public int GetTimeBeforeNextPetFeeding()
        {
            if (Level < _settings.FeedPetLevelMin)
                return 0;

            return Math.Max(0, PetLastFeedTime + _settings.FeedPetTimeout - _realTime.Now(true));
        }

        /// <summary>
        /// Uses the approximate network time, while the two methods below take the time from the
        /// caller.
        /// </summary>
        public bool DailyBonusExist()
        {
            return Level >= _settings.DailyBonusLevelMin &&
                   _realTime.ApproxNetworkTime() - DailyBonusLastTime > _settings.DailyBonusTimeout;
        }

        /// <summary>
        /// Keeps only the last three ids. For example, after ids 4, 7, 2 and 9 the list holds 7, 2,
        /// 9.
        /// </summary>
        public void TakeDailyBonus(int currentTime, int dailyBonusId)
        {
            DailyBonusLastTime = currentTime;
            DailyBonusPrevious.Add(dailyBonusId);

            if (DailyBonusPrevious.Count > 3)
                DailyBonusPrevious.RemoveAt(0);
        }

        public int GetTimeBeforeNextDailyBonus(int currentTime)
        {
            if (Level < _settings.DailyBonusLevelMin)
                return 0;

            return Math.Max(0, DailyBonusLastTime + _settings.DailyBonusTimeout - currentTime);
        }

        public void AccrueExperience(int amount)
        {
            Experience += amount;
        }

        /// <summary>
        /// Star 1 reads StarsPoints[0]. A star of zero or less, or one past the table's end, gives
        /// 0.
        /// </summary>
        public int GetNeededExperience(int stars)
        {
            return stars <= 0 || stars > _settings.StarsPoints.Length ? 0 : _settings.StarsPoints[stars - 1];
        }

        /// <summary>
        /// Star 1 maps to index 0. ElementAtOrDefault gives null for star 0 or for a star past the
        /// end.
        /// </summary>
        public StarReward GetRewardForStar(int star)
        {
            return _settings.StarRewardsByStar.ElementAtOrDefault(star - 1);
        }

        /// <summary>
        /// Returns the first entry, in array order, whose range holds Level. A LevelTo of 0 means
        /// no upper bound. Returns null if no entry matches.
        /// </summary>
        public DailyBonus GetDailyBonuses()
        {
            foreach (var dailyBonus in _settings.DailyBonuses)
            {
                if (Level >= dailyBonus.LevelFrom)
                {
                    if (dailyBonus.LevelTo == 0 || Level <= dailyBonus.LevelTo)
                        return dailyBonus;
                }
            }

            return null;
        }

        /// <summary>
        /// The star count is the index of the first threshold not yet reached. With thresholds
        /// {100, 300, 600}, 350 experience gives 2, 600 or more gives 3, and below 100 gives 0.
        /// </summary>
        private void CalcStarsAmount()
        {
            for (int i = 0, n = _settings.StarsPoints.Length; i < n; i++)
            {
                if (Experience < _settings.StarsPoints[i])
                {
                    Stars = i;
                    return;
                }
            }

            Stars = _settings.StarsPoints.Length;
        }
    }
}
