/*
 * Writes every Player field that LoadPlayerProfileCommand reads back into PlayerPrefs under the
 * same keys, with lists stored as int arrays through PlayerPrefsX. Running it after any change to
 * Player keeps the stored profile in step with memory.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Сохранение профиля игрока. 
    /// </summary>
    public class SavePlayerProfileCommand : ICommand
    {
        [Inject]
        private Player _player;

        public void Execute()
        {
            PlayerPrefsX.SetBool("cheater", _player.Cheater);
            PlayerPrefs.SetInt("cohort", _player.Cohort);
            PlayerPrefs.SetString("chain", _player.Chain);
            PlayerPrefs.SetInt("level", _player.Level);
            PlayerPrefs.SetFloat("health", _player.HealthValue);
            PlayerPrefs.SetInt("health_update_time", _player.HealthUpdateTime);
            // hard_currency and soft_currency hold the promo balances, while the real_ keys hold
            // the real ones; a key that differs from LoadPlayerProfileCommand makes the load fall
            // back to its settings default.
            PlayerPrefs.SetInt("hard_currency", _player.PromoHardCurrency);
            PlayerPrefs.SetInt("real_hard_currency", _player.RealHardCurrency);
            PlayerPrefs.SetInt("soft_currency", _player.PromoSoftCurrency);
            PlayerPrefs.SetInt("real_soft_currency", _player.RealSoftCurrency);
            PlayerPrefs.SetInt("infinity_lives_end_time", _player.InfinityLivesEndTime);
            PlayerPrefs.SetString("pet_name", _player.PetName);
            PlayerPrefs.SetInt("experience", _player.Experience);
            PlayerPrefs.SetInt("rewarded_stars", _player.RewardedStars);
            PlayerPrefs.SetInt("pet_last_feed_time", _player.PetLastFeedTime);
            PlayerPrefs.SetInt("current_world", _player.CurrentWorld);
            // ToArray turns each list into an array, the form PlayerPrefsX.SetIntArray takes.
            PlayerPrefsX.SetIntArray("archived_decorations", _player.ArchivedDecorations.ToArray());

            // The booster array is positional and must match the index mapping in
            // LoadPlayerProfileCommand: bombs, sun, sun and bombs, shovel.
            PlayerPrefsX.SetIntArray("boosters", new int[]
            {
                _player.GetBoostersAmount(BoosterType.StartWithBombs),
                _player.GetBoostersAmount(BoosterType.StartWithSun),
                _player.GetBoostersAmount(BoosterType.StartWithSunAndBombs),
                _player.GetBoostersAmount(BoosterType.Shovel),
            });

            PlayerPrefs.SetInt("daily_bonus_last_time", _player.DailyBonusLastTime);
            PlayerPrefsX.SetIntArray("daily_bonus_previous", _player.DailyBonusPrevious.ToArray());
            PlayerPrefsX.SetIntArray("feed_pet_rewards_bag", _player.FeedPetRewardsBag.ToArray());
        }
    }
}
