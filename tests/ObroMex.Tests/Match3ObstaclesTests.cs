using System.Linq;
using ObroMex.Match3;
using UnityEngine;
using Xunit;
using static ObroMex.Tests.Match3Play;

namespace ObroMex.Tests
{
    public class Match3ObstaclesTests
    {
        private static T At<T>(int x, int y) => Assert.IsAssignableFrom<T>(Current.Field[x, y].Element);

        [Fact]
        public void ShovelHitsRocksTreasuresAndTilesAndIsPutBackOffTheField()
        {
            var game = Start(3);
            var player = TestGame.Project.Resolve<Player>();
            player.Boosters[BoosterType.Shovel] = 2;
            var treasures = game.Tasks.OfType<CollectTreasuresTask>().Single();
            var tiles = game.Tasks.OfType<CollectFloorTilesTask>().Single();
            Assert.Equal(4, treasures.RequiredAmount);

            // A chip's removal breaks the rock and the level-1 treasure beside it.
            Shovel(1, 2);
            Assert.IsNotType<Rock>(game.Field[0, 2].Element);
            Assert.Equal(1, treasures.CurrentAmount);

            // A leveled obstacle loses a level per hit; a rock's hit does not spread to the dirt.
            Shovel(0, 0);
            Assert.Equal(2, At<Rock>(0, 0).Level);
            Assert.Equal(3, At<Dirt>(1, 0).Level);

            var before = tiles.CurrentAmount;
            Assert.Equal(0, player.GetBoostersAmount(BoosterType.Shovel));
            player.Boosters[BoosterType.Shovel] = 1;
            // Let go off the field: the shovel is put back unused.
            Get<ActivateBoosterSignal>().Fire(BoosterType.Shovel);
            Get<ToggleSlotSignal>().Fire(new Vector2Int(-1, 0), SlotInteractionType.PointerUp);
            Assert.Null(game.ActiveBooster);
            Assert.Equal(1, player.GetBoostersAmount(BoosterType.Shovel));

            // A chip removed over a level-2 tile takes one level off it.
            Shovel(2, 3);
            Assert.Equal(1, ((Tile)game.Field[2, 3].Floor).Level);
            Assert.Equal(before + 1, tiles.CurrentAmount);
            Assert.Equal(3, game.UsedBoosters.Count);
            Assert.Equal(25, game.Moves);

            // Without a shovel left the store is asked for one.
            BoosterType? lack = null;
            Get<BoosterLackSignal>().Listen(type => lack = type);
            Get<ActivateBoosterSignal>().Fire(BoosterType.Shovel);
            Assert.Equal(BoosterType.Shovel, lack);
            Assert.Null(game.ActiveBooster);
        }
    
        [Fact]
        public void CoversAndShellsLoseALevelPerHitAndCountAtTheLast()
        {
            var game = Start(4);
            TestGame.Project.Resolve<Player>().Boosters[BoosterType.Shovel] = 4;
            var shells = game.Tasks.OfType<CollectShellsTask>().Single();
            Assert.Equal(3, shells.RequiredAmount);

            // Ice and rope hold their chip in place until their last level goes.
            Shovel(4, 5);
            Assert.Equal(1, At<RopeDecorator>(4, 5).Level);
            Shovel(0, 5);
            Assert.IsType<Chip>(game.Field[0, 5].Element);
            // A removal breaks the box and the shell beside it by one level; only a shell's
            // last level counts.
            Shovel(5, 3);
            Assert.Equal(2, At<BoxDecorator>(4, 3).Level);
            Assert.Equal(1, At<Shell>(5, 4).Level);
            Assert.Equal(0, shells.CurrentAmount);
            Shovel(5, 4);
            Assert.Equal(1, shells.CurrentAmount);
        }
    }
}
