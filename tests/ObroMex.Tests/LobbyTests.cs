/*
 * Tests the lobby's meta game: worlds and their decorations saved as JSON in PlayerPrefs, buying
 * decorations for soft currency with experience and stars, the control panel and drag commands,
 * archiving, and star rewards that open the next location. Each test seeds PlayerPrefs in the
 * setup action given to Lobby, so the stored state is what loads. It then fires the signals the UI
 * would fire and reads the model, PlayerPrefs and the queued analytics events.
 */
using System.Linq;
using ObroMex.Clicker;
using ObroMex.Meta;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.LobbyHelpers;

namespace ObroMex.Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// One decoration saved as JSON: prototype 3 at (0.25, 0.75), scale 1.45, not reflected.
        /// Tests load it as it is, edit its text, or compare against it.
        /// </summary>
        private const string SavedBirdhouse = "[{\"Id\":0,\"Position\":{\"x\":0.25,\"y\":0.75},\"Scale\":1.45,\"Reflection\":false,\"PrototypeId\":3}]";

        [Fact]
        public void SavedWorldLoadsAtStartAndSwitchingLocationSavesIt()
        {
            // The prefs are set before the lobby is built, so world 1 and its saved decoration are
            // what load at start.
            var lobby = Lobby(() =>
            {
                PlayerPrefs.SetInt("current_world", 1);
                PlayerPrefs.SetString("world_1", SavedBirdhouse);
            });
            var world = lobby.Resolve<MetaGame>().CurrentWorld;
            Assert.Equal(1, world.PrototypeId);
            var decoration = Assert.Single(world.Decorations);
            // Prototype 3 loads as the Birdhouse, with the saved y and scale.
            Assert.Equal(("Birdhouse", 0.75f, 1.45f), (decoration.Sid, decoration.Position.y, decoration.Scale));

            World loaded = null;
            lobby.Resolve<WorldLoadedSignal>().Listen(w => loaded = w);
            // Switching to world 0 loads the Farm, which has no saved decorations, and stores 0 as
            // the current world.
            lobby.Resolve<LoadWorldSignal>().Fire(0);

            Assert.Equal("Farm", loaded.Sid);
            Assert.Empty(loaded.Decorations);
            Assert.Equal(0, PlayerPrefs.GetInt("current_world", -1));
        }

        [Fact]
        public void ASavedDecorationWhosePrototypeIsGoneIsDropped()
        {
            // Only the prototype id changes, to 99, which has no prototype, so loading drops the
            // decoration.
            var lobby = Lobby(() => PlayerPrefs.SetString("world_0", SavedBirdhouse.Replace("\"PrototypeId\":3", "\"PrototypeId\":99")));
            Assert.Empty(lobby.Resolve<MetaGame>().CurrentWorld.Decorations);

            lobby.Resolve<SaveCurrentWorldSignal>().Fire();
            // Saving afterwards writes an empty array, so the dropped decoration is gone from
            // storage as well.
            Assert.Equal("[]", PlayerPrefs.GetString("world_0"));
        }

        [Fact]
        public void AcceptedPurchaseSpendsEarnsAStarAtItsThresholdAndSaves()
        {
            var lobby = Lobby(() => PlayerPrefs.SetInt("soft_currency", 500));
            var player = TestGame.Project.Resolve<Player>();
            int? star = null;
            var bought = false;
            lobby.Resolve<StarEarnedSignal>().Listen(s => star = s);
            lobby.Resolve<ItemBoughtSignal>().Listen(() => bought = true);

            // Acquires prototype 1 with the purchase accepted and the decoration placed at (0.5,
            // 0.25).
            Acquire(lobby, 1, true, new Vector2(0.5f, 0.25f));

            // Price 100 gives 25 experience, the first star's threshold.
            Assert.Equal((400, 25, 1), (player.SoftCurrency, player.Experience, star));
            Assert.True(bought);
            // Coins and experience are stored at once: 500 − 100 leaves 400.
            Assert.Equal((400, 25), (PlayerPrefs.GetInt("soft_currency"), PlayerPrefs.GetInt("experience")));
            var saved = PlayerPrefs.GetString("world_0");
            Assert.Contains("\"PrototypeId\":1", saved);
            Assert.Contains("\"y\":0.25", saved);
            // The last queued analytics event is the decoration transaction: 100 coins for
            // prototype 1.
            var transaction = Assert.IsType<TransactionEvent>(TestGame.QueuedEvents().Last());
            Assert.Equal(((int)TransactionRef.DECOR, 100, 1), (transaction.Ref, transaction.Amount, transaction.RefId));
        }

        [Fact]
        public void DeclineAndLackSpendNothingAndAnArchivedOneComesBackFree()
        {
            var lobby = Lobby(() =>
            {
                PlayerPrefs.SetInt("soft_currency", 120);
                PlayerPrefsX.SetIntArray("archived_decorations", new[] { 6 });
            });
            var player = TestGame.Project.Resolve<Player>();
            var lacks = 0;
            lobby.Resolve<SoftCurrencyLackSignal>().Listen(() => lacks++);
            var world = lobby.Resolve<MetaGame>().CurrentWorld;

            // The declined purchase spends nothing. Prototype 2 costs more than the 120 coins, so
            // it raises one lack signal and adds no decoration.
            Acquire(lobby, 1, false);
            Acquire(lobby, 2, true);
            Assert.Equal((120, 1, 0), (player.SoftCurrency, lacks, world.Decorations.Count));

            // Prototype 6 is in the archive, so it comes back at no cost and gives no experience,
            // and it leaves the archive.
            Acquire(lobby, 6, true);
            Assert.Equal((120, 0), (player.SoftCurrency, player.Experience));
            Assert.Equal(6, Assert.Single(world.Decorations).PrototypeId);
            Assert.Empty(PlayerPrefsX.GetIntArray("archived_decorations"));
        }

        [Fact]
        public void PanelAndDragCommandsChangeTheDecorationAndSave()
        {
            var lobby = Lobby(() => PlayerPrefs.SetString("world_0", SavedBirdhouse));
            var decoration = lobby.Resolve<MetaGame>().CurrentWorld.Decorations[0];
            Decoration shown = null;
            var hidden = false;
            lobby.Resolve<ShowControlPanelSignal>().Listen(d => shown = d);
            lobby.Resolve<HideControlPanelSignal>().Listen(() => hidden = true);

            lobby.Resolve<SelectDecorationSignal>().Fire(decoration);
            // Selecting shows the control panel for that decoration, and unselecting hides it.
            lobby.Resolve<UnselectDecorationSignal>().Fire();
            Assert.Same(decoration, shown);
            Assert.True(hidden);

            // The final true asks for a save, so the stored text holds the new y at once.
            lobby.Resolve<MoveDecorationSignal>().Fire(decoration, new Vector2(0.5f, 0.125f), true);
            Assert.Contains("\"y\":0.125", PlayerPrefs.GetString("world_0"));
            var scale = lobby.Resolve<ScaleDecorationSignal>();
            // Two steps of 0.05 take the scale from 1.45 to 1.5; the check uses three decimal
            // places to absorb float error.
            scale.Fire(decoration, 0.05f, true);
            scale.Fire(decoration, 0.05f, true);
            Assert.Equal(1.5f, decoration.Scale, 3);
            lobby.Resolve<ReflectDecorationSignal>().Fire(decoration, true);
            // Reloading world 0 rebuilds the decoration from storage, which shows that position,
            // scale and reflection were all saved.
            lobby.Resolve<LoadWorldSignal>().Fire(0);
            decoration = lobby.Resolve<MetaGame>().CurrentWorld.Decorations[0];
            Assert.Equal((0.125f, 1.5f, true), (decoration.Position.y, decoration.Scale, decoration.Reflection));

            // Archiving removes the decoration from the world save and records its prototype, 3,
            // in the archive.
            lobby.Resolve<ArchiveDecorationSignal>().Fire(decoration);
            Assert.Equal("[]", PlayerPrefs.GetString("world_0"));
            Assert.Equal(new[] { 3 }, PlayerPrefsX.GetIntArray("archived_decorations"));
        }

        [Fact]
        public void SecondStarPaysItsRewardAndOpensTheLake()
        {
            var lobby = Lobby(() => PlayerPrefs.SetInt("soft_currency", 500));
            var player = TestGame.Project.Resolve<Player>();
            var hard = player.HardCurrency;
            var star = 0;
            lobby.Resolve<StarEarnedSignal>().Listen(s => star = s);

            // Price 400 gives 108 experience: from no star to the second.
            Acquire(lobby, 6, true);
            Assert.Equal(2, star);
            lobby.Resolve<AccrueStarRewardSignal>().Fire(star);
            // The second star pays 10 hard currency, leaves two start-with-bombs boosters and is
            // stored as rewarded.
            Assert.Equal((hard + 10, 2, 2), (player.HardCurrency, player.GetBoostersAmount(BoosterType.StartWithBombs), player.RewardedStars));
            Assert.Equal(2, PlayerPrefs.GetInt("rewarded_stars"));

            // The new-location window unlocks the world that needs exactly this many stars.
            lobby.Resolve<LoadWorldSignal>().Fire(lobby.Resolve<MetaGame>().GetOpenedWorldOnStar(star).Id);
            // The world opened at two stars is the Lake, id 1, and it becomes the stored current
            // world.
            Assert.Equal(("Lake", 1), (lobby.Resolve<MetaGame>().CurrentWorld.Sid, PlayerPrefs.GetInt("current_world")));
        }
    }
}
