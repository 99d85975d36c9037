/*
 * Fills the injected Player from PlayerPrefs field by field. When a key is missing, the default
 * comes from ApplicationSettings, the build type or the current time. The keys mirror those
 * written by SavePlayerProfileCommand, so a new profile field needs a matching key in both. With
 * no stored keys the result is a fresh profile: level 1, cohort 0, health from MaxHealth, the
 * initial currency and booster grants, and a first infinite-lives window.
 */
using ObroMex;
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Загрузка профиля игрока. 
    /// </summary>
    public class LoadPlayerProfileCommand : ICommand
    {
        [Inject]
        private Player _player;

        [Inject]
        private IRealTime _realTime;

        [Inject]
        private ApplicationSettings _settings;

        public void Execute()
        {
            // The cheater default is true in debug builds or when this device's identifier is in
            // the Cheaters list; a flag stored by an earlier save takes precedence over that
            // default.
            _player.Cheater = PlayerPrefsX.GetBool("cheater", Debug.isDebugBuild || _settings.Cheaters.Contains(SystemInfo.deviceUniqueIdentifier));
            _player.Cohort = PlayerPrefs.GetInt("cohort", 0);
            _player.Level = PlayerPrefs.GetInt("level", 1);
            _player.Chain = PlayerPrefs.GetString("chain", _settings.DefaultLevelsChain);
            _player.HealthValue = PlayerPrefs.GetFloat("health", _settings.MaxHealth);
            _player.HealthUpdateTime = PlayerPrefs.GetInt("health_update_time", 0);
            _player.PromoHardCurrency = PlayerPrefs.GetInt("hard_currency", _settings.InitialHardCurrency);
            _player.RealHardCurrency = PlayerPrefs.GetInt("real_hard_currency", 0);
            _player.PromoSoftCurrency = PlayerPrefs.GetInt("soft_currency", _settings.InitialSoftCurrency);
            _player.RealSoftCurrency = PlayerPrefs.GetInt("real_soft_currency", 0);
            // Default example: if Now(true) returns 1000 and InitialInfinityLivesTime is 3600, a
            // new player gets infinite lives until time 4600 in the same units.
            _player.InfinityLivesEndTime = PlayerPrefs.GetInt("infinity_lives_end_time", _realTime.Now(true) + _settings.InitialInfinityLivesTime);
            _player.PetName = PlayerPrefs.GetString("pet_name", T.GetString(_settings.InitalPetName));
            _player.Experience = PlayerPrefs.GetInt("experience", 0);
            _player.RewardedStars = PlayerPrefs.GetInt("rewarded_stars", 0);
            _player.PetLastFeedTime = PlayerPrefs.GetInt("pet_last_feed_time", 0);
            _player.CurrentWorld = PlayerPrefs.GetInt("current_world", 0);
            // Lists are cleared first, so a reload (DevTool's user reset) keeps no old entries.
            _player.ArchivedDecorations.Clear();
            _player.ArchivedDecorations.AddRange(PlayerPrefsX.GetIntArray("archived_decorations"));

            // The four array slots map by position, so indexes 0 to 3 must keep the same order as
            // the array written by SavePlayerProfileCommand: bombs, sun, sun and bombs, shovel.
            int[] boosters = PlayerPrefsX.GetIntArray("boosters", _settings.InitialBoosterAmount, 4);
            _player.Boosters[BoosterType.StartWithBombs] = boosters[0];
            _player.Boosters[BoosterType.StartWithSun] = boosters[1];
            _player.Boosters[BoosterType.StartWithSunAndBombs] = boosters[2];
            _player.Boosters[BoosterType.Shovel] = boosters[3];

            _player.DailyBonusLastTime = PlayerPrefs.GetInt("daily_bonus_last_time", 0);
            _player.DailyBonusPrevious.Clear();
            _player.DailyBonusPrevious.AddRange(PlayerPrefsX.GetIntArray("daily_bonus_previous"));
            _player.FeedPetRewardsBag.Clear();
            _player.FeedPetRewardsBag.AddRange(PlayerPrefsX.GetIntArray("feed_pet_rewards_bag"));
        }
    }
}
