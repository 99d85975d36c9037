/*
 * Boots the test game and checks its platform side effects: logged app-activation lines, retention
 * reminders saved under a PlayerPrefs key and cancelled on the next start, and a translated lives
 * reminder scheduled on pause. Mo builds the minimal gettext catalog the second test loads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Assets.SimpleAndroidNotifications;
using NGettext;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace ObroMex.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void StartInitializesFacebookAndReplacesRetentionReminders()
        {
            // Console output is swapped for a StringWriter to capture the FB: lines, and restored
            // in finally so a failing boot cannot leave later tests writing into it.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            int[] first;
            try
            {
                TestGame.Boot();
                // Run returns once the reminder ids have been saved, so the array read next is
                // complete.
                TestGame.Run(() => PlayerPrefs.HasKey("retantion_notif_ids"));
                first = PlayerPrefsX.GetIntArray("retantion_notif_ids");
                Engine.Pause(true);
                Engine.Pause(false);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Init, its activation, then activation again on unpause.
            Assert.Equal(new[] { "FB: init", "FB: activate app", "FB: activate app" },
                output.ToString().Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("FB: ")));
            // Delays are compared in the order the ids were saved, each id matched to exactly one
            // pending notification.
            Assert.Equal(new[] { 48.0, 120, 240, 504 }, first.Select(id => NotificationManager.Pending.Single(n => n.Id == id).Delay.TotalHours));

            // A later start cancels the four reminders before it schedules new ones.
            TestGame.Boot(keepData: true);
            TestGame.Run(() => !PlayerPrefsX.GetIntArray("retantion_notif_ids").SequenceEqual(first));
            Assert.DoesNotContain(NotificationManager.Pending, n => first.Contains(n.Id));
            Assert.Equal(4, PlayerPrefsX.GetIntArray("retantion_notif_ids").Count(id => NotificationManager.Pending.Any(n => n.Id == id)));
        }

        [Fact]
        public void PauseSchedulesOneTranslatedLivesReminder()
        {
            TestGame.Boot(() => LobbyHelpers.SaveHealth(2));
            TestGame.Run(() => T.Catalog != null && PlayerPrefs.HasKey("retantion_notif_ids"));

            // A German catalog, loaded as ConfigureApplicationCommand loads one.
            var locale = Path.Combine(Application.persistentDataPath, "Locale");
            Directory.CreateDirectory(Path.Combine(locale, "de", "LC_MESSAGES"));
            File.WriteAllBytes(Path.Combine(locale, "de", "LC_MESSAGES", "messages.mo"), Mo("Lives are refilled!", "Leben sind voll!"));
            T.Catalog = new Catalog("messages", locale, new CultureInfo("de"));

            // Pause runs the reminder twice: the second cancels the first.
            Engine.Pause(true);
            var reminder = Assert.Single(NotificationManager.Pending, n => n.Title == "Leben sind voll!");
            Assert.Equal(reminder.Id, PlayerPrefs.GetInt("refill_lives_notif_id"));
            // The range lets the delay fall up to ten seconds short of 5400.
            Assert.InRange(reminder.Delay.TotalSeconds, 5390, 5400);
            // The catalog holds only the title, so the message stays in English.
            Assert.Equal("Your lives are fully refilled! It's time to play!", reminder.Message);
        }

        /// <summary>A gettext .mo file holding one translation.</summary>
        private static byte[] Mo(string msgid, string msgstr)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            var id = Encoding.UTF8.GetBytes(msgid);
            var str = Encoding.UTF8.GetBytes(msgstr);
            // Magic, revision, count, originals table, translations table, no hash table.
            foreach (var value in new[] { unchecked((int)0x950412de), 0, 1, 28, 36, 0, 44, id.Length, 44, str.Length, 45 + id.Length })
            {
                writer.Write(value);
            }
            writer.Write(id);
            writer.Write((byte)0);
            writer.Write(str);
            writer.Write((byte)0);
            return stream.ToArray();
        }
    }
}
