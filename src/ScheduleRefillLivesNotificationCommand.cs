/*
 * Reschedules the lives-refilled notification. Any previous one is cancelled first. A new one is
 * scheduled only when lives are neither full nor infinite and the full refill is at least half an
 * hour away.
 */
using UnityEngine;
using Zenject;
using Assets.SimpleAndroidNotifications;

namespace ObroMex
{
    /// <summary>
    /// Планирование локального пуша о восполнении жизней
    /// </summary>
    public class ScheduleRefillLivesNotificationCommand : ICommand
    {
        /// <summary>
        /// Ключ для сохранения параметров плагина локальных пушей
        /// </summary>
        private const string PlayerPrefsKey = "refill_lives_notif_id";

        [Inject]
        private Player _player;

        public void Execute()
        {
            int id = PlayerPrefs.GetInt(PlayerPrefsKey, -1);
            if (id >= 0)
            {
                PlayerPrefs.DeleteKey(PlayerPrefsKey);
                NotificationManager.Cancel(id);
            }

            // With infinite lives active or health already full there is nothing to announce, so
            // the command ends after the cancel.
            if (_player.InfinityLivesTime > 0 || _player.HealthIsFull())
            {
                return;
            }

            int delay = _player.GetHealthFullRepairTime();
            if (delay < 30 * 60)
            {
                return;
            }

            id = NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(delay), T.GetString("Lives are refilled!"),
                T.GetString("Your lives are fully refilled! It's time to play!"), new Color(0f, 0.6f, 1f),
                NotificationIcon.Hourglass);
            // The stored id lets the next run, for example after health changes, cancel this
            // notification before scheduling a fresh one.
            PlayerPrefs.SetInt(PlayerPrefsKey, id);

            Debug.LogFormat("Scheduled refill lives nofitication in {0} minutes", delay / 60);
        }
    }
}
