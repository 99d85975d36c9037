using System.IO;
using System.Linq;
using ObroMex.Clicker;
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace ObroMex.Tests
{
    public class ServerTests
    {
        [Fact]
        public void LevelsSyncFromTheServerAndThenLoadFromTheDevice()
        {
            // The server's copy of level 1 differs from the shipped one in its moves.
            var levelsRoot = Path.Combine(Path.GetTempPath(), "obromex-tests", "server-levels-" + System.Guid.NewGuid().ToString("N"));
            // A GUID-named folder gives each run its own server root, so an earlier run's edited
            // level can never be served.
            var chainRoot = Path.Combine(levelsRoot, "main");
            Directory.CreateDirectory(chainRoot);
            foreach (var file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Levels", "main")))
            {
                File.Copy(file, Path.Combine(chainRoot, Path.GetFileName(file)));
            }
            var level = Path.Combine(chainRoot, "1_0.json");
            // Rewriting the moves count to 77 makes the server's copy distinguishable, so a Game
            // with 77 moves proves the synced file was loaded rather than the shipped one.
            File.WriteAllText(level, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(level), "\"moves\"\\s*:\\s*\\d+", "\"moves\": 77"));

            TestGame.Boot(online: true, levelsRoot: levelsRoot);
            var synced = false;
            // The preloader's container must exist before its signal can be listened to; otherwise
            // Resolve has nothing to call.
            TestGame.Run(() => TestGame.SceneContainer(Host.GameHost.PreloaderSceneName) != null);
            TestGame.SceneContainer(Host.GameHost.PreloaderSceneName).Resolve<LevelsSyncFinishedSignal>().Listen(() => synced = true);
            TestGame.Run(() => synced, 20);

            var local = Path.Combine(Application.persistentDataPath, "Levels", "main");
            Assert.True(File.Exists(Path.Combine(local, "manifest.json")));
            Assert.True(File.Exists(Path.Combine(local, "1_0.tutorial.json")));
            // Level 1 is preloaded for the new player from the synced files.
            TestGame.Run(() => TestGame.SceneContainer("Game")?.Resolve<Game>().Moves == 77, 20);

            // A second sync finds nothing changed and downloads no bundle.
            var requests = TestGame.Servers.Requests.Count;
            var manager = TestGame.Project.Resolve<ILevelDataManager>();
            var task = manager.SyncLevelsWithRemoteAsync("main");
            TestGame.Run(() => task.IsCompleted);
            Assert.True(task.Result);
            Assert.DoesNotContain(TestGame.Servers.Requests.Skip(requests), line => line.Contains(".zip"));
        }

        [Fact]
        public void EventsAreFlushedOnPauseAndPublishedOnTheNextStart()
        {
            TestGame.Boot();
            TestGame.Run(() => TestGame.Project.Resolve<Player>().Chain != null);
            // Pausing is what writes the queued events into the database file read below.
            Engine.Pause(true);
            var database = Path.Combine(Application.persistentDataPath, "clicker.events.s3db");
            var flushed = CountRows(database);
            // The install and login events of the first start, with the starting grants.
            Assert.True(flushed >= 2);

            // A failed publication keeps the rows and counts the failure.
            TestGame.Boot(online: true, keepData: true);
            // Set after Boot, the failure applies to the publication that this start attempts.
            TestGame.Servers.FailEventPosts = true;
            var clicker = TestGame.Project.Resolve<ClickerEvents>();
            TestGame.Run(() => clicker.PublicationFailuresCount == 1, 20);
            Assert.Equal(flushed, CountRows(database));

            // The next start publishes them, signed, and the sent rows are deleted.
            TestGame.Boot(online: true, keepData: true);
            TestGame.Run(() => TestGame.Servers.EventPosts.Count == 1, 20);
            var post = TestGame.Servers.EventPosts[0];
            Assert.True(post.SignValid);
            Assert.Contains("install", post.EventTypes);
            TestGame.Run(() => CountRows(database) == 0);
        }

        private static int CountRows(string database)
        {
            // At most 1000 events are loaded, so larger tables would read as 1000.
            return new EventDataRepository(database).LoadEvents(1000).Length;
        }
    }
}
