/*
 * Schedules four fixed re-engagement notifications at 48, 120, 240 and 504 hours after the run,
 * replacing the set left by the previous run. The ids are kept as a four-element int array in
 * PlayerPrefs. Each run cancels the stored ids and writes the new ones, so the timers restart from
 * the latest launch.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Планирование локальных пушей для повышения привлечения игроков.
    /// </summary>
    public class ScheduleRetantionNotificationsCommand : ICommand
    {
        /// <summary>
        /// Ключ для сохранения параметров плагина локальных пушей
        /// </summary>
        private const string PlayerPrefsKey = "retantion_notif_ids";

        public void Execute()
        {
            // -1 and 4 are the default value and length passed to PlayerPrefsX.GetIntArray; any
            // negative id is treated as empty and is not cancelled.
            int[] ids = PlayerPrefsX.GetIntArray(PlayerPrefsKey, -1, 4);
            foreach (var id in ids)
            {
                if (id >= 0)
                {
                    NotificationManager.Cancel(id);
                }
            }

            // The array returned by the read is reused, so it must have at least four slots; 48,
            // 120, 240 and 504 hours are 2, 5, 10 and 21 days.
            ids[0] = NotificationManager.SendWithAppIcon(System.TimeSpan.FromHours(48),
                T.GetString("Your pet missed you!"),
                T.GetString("Your pet missed you! Come back and continue your adventure!"), new Color(0f, 0.6f, 1f),
                NotificationIcon.Heart);

            ids[1] = NotificationManager.SendWithAppIcon(System.TimeSpan.FromHours(120),
                T.GetString("Come and play now!"),
                T.GetString("Hey! You're missing out lots of new stuff on Ranch Adventures. Come and play now!"),
                new Color(0f, 0.6f, 1f), NotificationIcon.Heart);

            ids[2] = NotificationManager.SendWithAppIcon(System.TimeSpan.FromHours(240),
                T.GetString("Come and play now!"),
                T.GetString("There are so many levels to beat! Come and play Ranch Adventures now!"),
                new Color(0f, 0.6f, 1f), NotificationIcon.Heart);

            ids[3] = NotificationManager.SendWithAppIcon(System.TimeSpan.FromHours(504),
                T.GetString("Your pet missed you!"),
                T.GetString("Your pet missed you! Come back and continue your adventure!"), new Color(0f, 0.6f, 1f),
                NotificationIcon.Heart);

            // Storing the new ids lets the next run cancel these four notifications before
            // scheduling again.
            PlayerPrefsX.SetIntArray(PlayerPrefsKey, ids);
            Debug.Log("Scheduled retantion nofitications");
        }
    }
}
