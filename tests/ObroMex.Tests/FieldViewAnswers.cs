using System;
using System.Linq;
using System.Threading;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using Zenject;

namespace ObroMex.Tests
{
    /// <summary>
    /// Stands in for the Game scene's unplaced views: answers every animation signal's continuation
    /// on the next frame, as the views do when their animations end, and starts the game as the
    /// start plate does. Also the few steps the match-3 tests share.
    /// </summary>
    public static class Match3Play
    {
        public static DiContainer Scene => TestGame.SceneContainer("Game");
        public static Game Current => Scene.Resolve<Game>();
        public static T Get<T>() => Scene.Resolve<T>();

        private static void Later(Action action) => SynchronizationContext.Current.Post(_ => action(), null);

        /// <summary>
        /// Boots a player at <paramref name="level"/> into that level (level 1 straight from the
        /// preloader, others through the lobby's prefetch → launch → switch), answers the views
        /// and starts the game once the field is at rest.
        /// </summary>
        public static Game Start(int level = 1, BoosterType[] boosters = null)
        {
            TestGame.BootAndPlay(() => { UnityEngine.StandIn.Engine.SeedRandom(level); PlayerPrefs.SetInt("level", level); });
            if (level > 1 || boosters != null)
            {
                var from = TestGame.SceneContainer(level > 1 ? "Lobby" : "Game");
                return Switch(from, new StartGameOptions(Fetch(from, level), boosters ?? new BoosterType[0]));
            }
            return Begin();
        }

        /// <summary>Fetches a level's data, as the launch and repeat windows ask for it.</summary>
        public static Level Fetch(DiContainer from, int level)
        {
            Level fetched = null;
            from.Resolve<LevelFetchedSignal>().Listen(l => fetched = l);
            from.Resolve<PrefetchLevelDataSignal>().Fire(level);
            TestGame.Run(() => fetched != null);
            return fetched;
        }

        /// <summary>Loads the Game scene with these options, as the launch window does, and starts it.</summary>
        public static Game Switch(DiContainer from, StartGameOptions options)
        {
            var appeared = TestGame.Appeared();
            from.Resolve<SwitchToGameSignal>().Fire(options);
            TestGame.Run(() => appeared() && Scene != null, 20);
            return Begin();
        }

        private static Game Begin()
        {
            Answer(Scene);
            TestGame.Run(() => Current.FieldAtRest());
            Get<StartGameSignal>().Fire();
            Settle();
            return Current;
        }

        private static void Answer(DiContainer c)
        {
            c.Resolve<ElementReplaceSignal>().Listen((a, b, done) => Later(done));
            c.Resolve<ElementFallingSignal>().Listen((e, portal, done) => Later(done));
            c.Resolve<ElementEmitSignal>().Listen((e, done) => Later(done));
            c.Resolve<FigureRemovingSignal>().Listen((chips, bonus, e, done) => Later(done));
            c.Resolve<AccrueBonusCollectingSignal>().Listen((p, done) => Later(done));
            c.Resolve<AccrueBonusEmitSignal>().Listen((sun, e, done) => Later(done));
            c.Resolve<FieldShufflingSignal>().Listen((a, b, done) => Later(done));
            c.Resolve<ElementRemovingSignal>().Listen((e, done) => Later(done));
            c.Resolve<ElementSpawnSignal>().Listen((e, done) => Later(done));
            c.Resolve<FloorRemovingSignal>().Listen((f, done) => Later(done));
            c.Resolve<TaskCollectSignal>().Listen((t, n, done) => Later(done));
            c.Resolve<ElementsSwappingSignal>().Listen((e, back, done) => Later(done));
            c.Resolve<BoosterApplySignal>().Listen((t, s, done) => Later(done));
            c.Resolve<FloatRaiseUpSignal>().Listen((f, e, done) => Later(done));
            c.Resolve<ScrewActivateSignal>().Listen((s, e, done) => Later(done));
            c.Resolve<ComboSunElementsRemovingSignal>().Listen((a, b, explode, done) => Later(() => { explode(); Later(done); }));
            // The bomb view reports each wave, then its end; the sun view asks twice for what
            // its rays hit, hands all of it back, then ends.
            c.Resolve<BombElementRemovingSignal>().Listen((bomb, slots, wave, done) => Later(() =>
            {
                for (var radius = 0; radius < bomb.GetNumberOfWaves(); radius++)
                    wave(radius);
                Later(done);
            }));
            c.Resolve<SunElementRemovingSignal>().Listen((sun, get, remove, done) => Later(() =>
            {
                remove(get().Concat(get()).ToArray());
                Later(done);
            }));
        }

        /// <summary>Runs frames until the field is at rest, no iteration pending, input free, or the game has finished.</summary>
        public static void Settle() =>
            TestGame.Run(() => Current.FieldAtRest() && !Current.MainIterationRequested && !Current.UILockedNow || Current.Finished, 20);

        /// <summary>Presses on one cell and lets go on the other, as the field view reports it.</summary>
        public static void Swap(Vector2Int from, Vector2Int to)
        {
            var toggle = Get<ToggleSlotSignal>();
            toggle.Fire(from, SlotInteractionType.PointerDown);
            toggle.Fire(to, SlotInteractionType.PointerUp);
        }

        /// <summary>Taps on one cell; two taps on an explosive element are a toggle move.</summary>
        public static void Tap(Vector2Int at, int times = 1)
        {
            var toggle = Get<ToggleSlotSignal>();
            for (var i = 0; i < times; i++)
            {
                toggle.Fire(at, SlotInteractionType.PointerDown);
                toggle.Fire(at, SlotInteractionType.PointerUp);
            }
        }

        /// <summary>Plays moves (40 at most), within a tutorial's cells, until the game ends or the moves run out.</summary>
        public static void PlayOut()
        {
            for (var i = 0; i < 40 && !Current.Finished && Current.Moves > 0; i++)
            {
                var active = Current.GetCurrentMoveTutorial()?.Options.ActiveSlots;
                var moves = Get<MovesFinder>().FindPossibleMoves().Where(m => active == null || m.Slots.All(s => active.Contains(s.Position))).ToArray();
                // Goals first: bombs, then swaps that clear or touch floors and obstacles.
                var move = moves.OrderByDescending(m => m.Type == MoveType.Toggle ? 100 : m.Matches.SelectMany(x => x.Slots)
                    .SelectMany(s => s.SideFourNodes.Append(s)).Distinct().Count(s => s.Floor != null || s.Element != null && !(s.Element is Chip))).First();
                if (move.Type == MoveType.Toggle)
                    Tap(move.Slots[0].Position, 2);
                else
                    Swap(move.Slots[0].Position, move.Slots[1].Position);
                Settle();
            }
        }

        /// <summary>Leaves for the lobby as the windows do; the lobby's bound result.</summary>
        public static GameResult ToLobby(GameResult result)
        {
            var appeared = TestGame.Appeared();
            Get<SwitchToLobbySignal>().Fire(result);
            TestGame.Run(appeared, 20);
            Assert.Null(Scene);
            return TestGame.SceneContainer("Lobby").Resolve<GameResult>();
        }

        /// <summary>Sets a cell's element, for a test's own arrangement of the board.</summary>
        public static T Put<T>(int x, int y, T element) where T : IElement
        {
            Current.Field[x, y].SetElement(element);
            return element;
        }

        /// <summary>The shovel button, then a tap on the cell.</summary>
        public static void Shovel(int x, int y)
        {
            Get<ActivateBoosterSignal>().Fire(BoosterType.Shovel);
            Tap(new Vector2Int(x, y));
            Settle();
        }

        /// <summary>Plays a swap that makes a match and sets nothing else off.</summary>
        public static void SwapAny()
        {
            var move = Get<MovesFinder>().FindPossibleMoves().First(m => m.Type == MoveType.Swap && m.Matches.Length > 0 && m.Reactions.Length == 0);
            Swap(move.Slots[0].Position, move.Slots[1].Position);
        }
    }
}
