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
        private static readonly List<(int Id, TimeSpan Delay, string Title, string Message)> Scheduled =
            new List<(int Id, TimeSpan Delay, string Title, string Message)>();

        // Ids differ from run to run, as the device's would: ids saved by an earlier run cancel nothing new.
        private static int _nextId = new System.Random().Next(1, 1000) * 1000;

        /// <summary>The notices scheduled and not cancelled, oldest first.</summary>
        public static readonly ReadOnlyCollection<(int Id, TimeSpan Delay, string Title, string Message)> Pending =
            Scheduled.AsReadOnly();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon icon)
        {
            int id = ++_nextId;
            Scheduled.Add((id, delay, title, message));
            Console.WriteLine("Notification #" + id + " in " + delay.TotalSeconds.ToString("0.###", CultureInfo.InvariantCulture) + "s: "
                + title + " / " + message);
            return id;
        }

        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }
    }
}
