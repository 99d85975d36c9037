// Stands in for the Android notifications plug-in's NotificationManager (Assets.SimpleAndroidNotifications): prints and keeps the scheduled notices.
namespace Assets.SimpleAndroidNotifications
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using UnityEngine;

    public static class NotificationManager
    {
        private static readonly List<(int Id, TimeSpan Delay, DateTime Due, string Title, string Message, NotificationIcon Icon)> Scheduled =
            new List<(int Id, TimeSpan Delay, DateTime Due, string Title, string Message, NotificationIcon Icon)>();

        private static readonly object Gate = new object();

        private static int _nextId = new System.Random().Next(1, 1000) * 1000;

        /// <summary>The notices scheduled and not cancelled, oldest first (Due is UTC).</summary>
        public static readonly ReadOnlyCollection<(int Id, TimeSpan Delay, DateTime Due, string Title, string Message, NotificationIcon Icon)> Pending =
            Scheduled.AsReadOnly();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon icon)
        {
            int id;
            lock (Gate)
            {
                id = ++_nextId;
                Scheduled.Add((id, delay, DateTime.UtcNow + delay, title, message, icon));
            }
            Console.WriteLine("Notification #" + id + " in " + delay.TotalSeconds.ToString("0.###", CultureInfo.InvariantCulture) + "s: "
                + title + " / " + message);
            return id;
        }

        public static void Cancel(int id)
        {
            lock (Gate)
            {
                Scheduled.RemoveAll(n => n.Id == id);
            }
        }
    }
}
