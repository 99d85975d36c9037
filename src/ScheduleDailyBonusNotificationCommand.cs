/*
 * Replaces the pending daily bonus notification with one timed for the next bonus. The
 * notification id is kept in PlayerPrefs so the next run can cancel it first. Nothing is scheduled
 * without network time, or when the bonus is less than half an hour away.
 */
using UnityEngine;
using Zenject;
using Assets.SimpleAndroidNotifications;

namespace ObroMex
{
    /// <summary>
    /// Планирование локального пуша о получении ежедневного бонуса
    /// </summary>
    public class ScheduleDailyBonusNotificationCommand : ICommand
    {
        /// <summary>
        /// Ключ для сохранения параметров плагина локальных пушей
        /// </summary>
        private const string PlayerPrefsKey = "daily_bonus_notif_id";

        [Inject]
        private Player _player;

        [Inject]
        private IRealTime _realTime;

        public void Execute()
        {
            int currentTime = _realTime.ApproxNetworkTime();
            // A zero network time ends the command before anything is cancelled, so an earlier
            // notification stays scheduled.
            if (currentTime == 0)
            {
                return;
            }

            int id = PlayerPrefs.GetInt(PlayerPrefsKey, -1);
            if (id >= 0)
            {
                PlayerPrefs.DeleteKey(PlayerPrefsKey);
                NotificationManager.Cancel(id);
            }

            int delay = _player.GetTimeBeforeNextDailyBonus(currentTime);
            // 30 * 60 is 1800 seconds; a delay of 1799 skips scheduling and leaves no
            // notification, since the old one was already cancelled above.
            if (delay < 30 * 60)
            {
                return;
            }

            id = NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(delay), T.GetString("Daily bonus is here!"),
                T.GetString("Your daily bonus is here. Log into the game to collect it!"), new Color(0, 0.6f, 1),
                NotificationIcon.Gift);
            PlayerPrefs.SetInt(PlayerPrefsKey, id);

            Debug.LogFormat("Scheduled daily bonus nofitication in {0} minutes", delay / 60);
        }
    }
}
