using System.Collections.Generic;
using System.IO;
using ObroMex.Match3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace ObroMex.Tests
{
    public class DevToolTests
    {
        [Fact]
        public void PlayerAndLobbyTabsChangeThePlayer()
        {
            // The two-entry bonus history is seeded so the final reset can be seen to clear it.
            var lobby = LobbyHelpers.Lobby(() => PlayerPrefsX.SetIntArray("daily_bonus_previous", new[] { 1, 1 }));
            var player = TestGame.Project.Resolve<Player>();
            var shown = new List<int>();
            // Both signals feed one list, so the order of its values also shows which signal fired
            // first.
            lobby.Resolve<HardCurrencyUpdateSignal>().Listen(shown.Add);
            lobby.Resolve<PlayerLevelUpdateSignal>().Listen(shown.Add);
            bool? cheater = null;
            TestGame.Project.Resolve<PlayerCheaterUpdateSignal>().Listen(value => cheater = value);
            Place<LobbyDevTool>(lobby);

            // The levels folder is created first so the delete button has something to remove.
            var levels = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Levels"));
            Draw(() =>
            {
                Gui.Slide("Time scale", 2);
                Gui.Press("Удалить", "Удалить уровни");
            });
            // The slider value goes straight into the time scale.
            Assert.Equal(2f, Time.timeScale);
            Assert.False(Directory.Exists(levels.FullName));

            // Not a cheater any more; crystals become promo only; the level goes up by one.
            Draw(() =>
            {
                Gui.Select("Игрок");
                Gui.Check("Читер", false);
                Gui.Press("Apply", "Читер");
                Gui.Type("Кристаллы", "500");
                Gui.Press("Apply", "Кристаллы");
                Gui.Press("+", "Уровень");
                Gui.Press("Apply", "Уровень");
            });
            // The 500 typed crystals become promo currency and real currency stays 0. The level
            // was 3 before the plus press.
            Assert.Equal(new[] { 500, 0, 4 }, new[] { player.PromoHardCurrency, player.RealHardCurrency, player.Level });
            // The level update arrives before the crystal update, although the crystals were
            // applied first in the pass.
            Assert.Equal(new[] { 4, 500 }, shown);
            Assert.False(cheater);
            // With -1 as the default, a stored 0 can be told apart from a missing key.
            Assert.Equal(0, PlayerPrefs.GetInt("cheater", -1));
            Assert.Equal(500, PlayerPrefs.GetInt("hard_currency"));

            // A nonzero feed time is set first, so it is the button's reset to 0 that makes the
            // pet hungry.
            player.PetLastFeedTime = 100;
            Draw(() =>
            {
                Gui.Select("Метаигра");
                Gui.Press("Сделать питомца голодным");
            });
            Assert.True(player.PetIsHungry());
            Assert.Equal(0, PlayerPrefs.GetInt("pet_last_feed_time", -1));

            // Resetting the user reloads a first profile.
            Draw(() =>
            {
                Gui.Select("Игрок");
                Gui.Press("Сбросить", "Сбросить пользователя");
            });
            // A first profile starts at level 1 with 50 hard currency.
            Assert.Equal(new[] { 1, 50 }, new[] { player.Level, player.HardCurrency });
            Assert.Empty(player.DailyBonusPrevious);
        }

        [Fact]
        public void GameTabDrivesTheLevel()
        {
            // Enters a match-3 level; its scene container supplies the game, its signals and the
            // tool's dependencies.
            TestGame.BootAndPlay();
            var scene = Match3Play.Scene;
            var game = scene.Resolve<Game>();
            var moves = new List<int>();
            var shuffles = new List<bool>();
            scene.Resolve<MovesUpdateSignal>().Listen(moves.Add);
            scene.Resolve<ShuffleFieldSignal>().Listen(shuffles.Add);
            Place<GameDevTool>(scene);

            Draw(() =>
            {
                Gui.Select("Матч3");
                Gui.Press("Выполнить", "Перемешивание поля");
            });
            Draw(() => Gui.Press("Выполнить", "Обнулить кол-во ходов"));
            Draw(() => Gui.Press("Для уровня"));
            Draw(() => Gui.Press("Выполнить", "Выполнить все цели"));
            Assert.All(game.Tasks, task => Assert.True(task.Completed));
            // One shuffle signal carrying true, and one moves update carrying 0 from the nulling
            // button.
            Assert.Equal(new[] { true }, shuffles);
            Assert.Equal(new[] { 0 }, moves);
            Assert.Equal(0, game.Moves);
            Assert.True(game.BotEnabled);
            Assert.Equal(BotMode.Single, game.BotMode);
        }

        /// <summary>The tool as a scene holds it: injected by the scene's container.</summary>
        private static void Place<TTool>(Zenject.DiContainer container) where TTool : DevTool
        {
            var prefab = new GameObject("DevTool");
            // The prefab stays inactive so the copy does not start before the container has
            // injected it. The copy is activated afterwards, and one frame lets it start.
            prefab.SetActive(false);
            prefab.AddComponent<TTool>();
            container.InstantiatePrefabForComponent<TTool>(prefab).gameObject.SetActive(true);
            Engine.Frame();
        }

        /// <summary>Opens the tool with its corner button, then draws one pass with the input.</summary>
        private static void Draw(System.Action input)
        {
            // Pressing the button with an empty label opens the tool. The frame after it lets the
            // press take effect before the pass's own input.
            Gui.Press(string.Empty);
            Engine.Frame();
            input();
            Engine.Frame();
            TestGame.Run(() => true);
        }
    }
}
