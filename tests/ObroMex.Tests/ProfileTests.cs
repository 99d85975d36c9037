using ObroMex.Match3;
using UnityEngine;
using Xunit;

namespace ObroMex.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void FirstStartTakesDefaultsAndLaterStartLoadsSavedProfile()
        {
            var lobby = LobbyHelpers.Lobby();
            var player = TestGame.Project.Resolve<Player>();
            // Config/Application defaults.
            Assert.Equal(new object[] { "main", 50, 200, 5f, 1, "Buddy", 0 }, new object[]
            {
                player.Chain, player.HardCurrency, player.SoftCurrency, player.Health,
                player.GetBoostersAmount(BoosterType.Shovel), player.PetName, player.InfinityLivesTime
            });
            lobby.Resolve<BuyBoosterSignal>().Fire(BoosterType.Shovel);

            // A later start on the same device loads what the purchase saved.
            TestGame.Boot(keepData: true);
            player = TestGame.Project.Resolve<Player>();
            TestGame.Run(() => player.Chain != null);
            Assert.Equal(new object[] { 3, 0, 4 }, new object[]
            {
                player.Level, player.HardCurrency, player.GetBoostersAmount(BoosterType.Shovel)
            });
        }

        [Fact]
        public void HealthRegeneratesAndInfiniteLivesSpareIt()
        {
            LobbyHelpers.Lobby(() => LobbyHelpers.SaveHealth(2, 2700));
            var player = TestGame.Project.Resolve<Player>();
            // 2700 s at one life per 1800 s: 3.5 lives, the next in 900 s.
            Assert.Equal(3.5f, player.Health, 2);
            Assert.InRange(player.GetHealthRepairTimeout(), 895, 900);
            Assert.True(player.TakeLife());
            Assert.Equal(2.5f, player.Health, 2);

            // An hour of infinite lives refills health and spares it.
            player.InfinityLivesTime = 3600;
            Assert.True(player.TakeLife());
            Assert.Equal(5f, player.Health);
        }
    }
}
