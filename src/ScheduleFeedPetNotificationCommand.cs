/*
 * Cancels any stored feed-pet notification and schedules a new one for when the pet next needs
 * feeding, saving the returned id so the following run can cancel it.
 */
using UnityEngine;
using Zenject;
using Assets.SimpleAndroidNotifications;

namespace ObroMex
{
    /// <summary>
    /// Планирование локального пуша о необходимости кормить петомца
    /// </summary>
    public class ScheduleFeedPetNotificationCommand : ICommand
    {
        /// <summary>
        /// Ключ для сохранения параметров плагина локальных пушей
        /// </summary>
        private const string PlayerPrefsKey = "feed_pet_notif_id";

        [Inject]
        private Player _player;

        public void Execute()
        {
            // -1 marks a missing id; the key is deleted before cancelling, so an early return
            // below leaves no stale id stored.
            int id = PlayerPrefs.GetInt(PlayerPrefsKey, -1);
            if (id >= 0)
            {
                PlayerPrefs.DeleteKey(PlayerPrefsKey);
                NotificationManager.Cancel(id);
            }

            int delay = _player.GetTimeBeforeNextPetFeeding();
            // Delays under 1800 seconds are not scheduled; the log uses integer division, so 5430
            // seconds shows as 90 minutes.
            if (delay < 30 * 60)
            {
                return;
            }

            id = NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(delay), T.GetString("Pet is hungry!"),
                T.GetString("Your pet is hungry. Feed him and get a reward!"), new Color(0f, 0.6f, 1f),
                NotificationIcon.Lightbulb);
            PlayerPrefs.SetInt(PlayerPrefsKey, id);

            Debug.LogFormat("Scheduled feed pet nofitication in {0} minutes", delay / 60);
        }
    }
}
