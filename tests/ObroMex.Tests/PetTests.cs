using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using ObroMex.Meta;
using UnityEngine;
using Xunit;

namespace ObroMex.Tests
{
    public class PetTests
    {
        [Fact]
        public void HungryPetIsFedOnceThenRenamed()
        {
            var lobby = LobbyHelpers.Lobby();
            var player = TestGame.Project.Resolve<Player>();
            var fed = new List<int[]>();
            lobby.Resolve<PetFedSignal>().Listen((soft, hard) => fed.Add(new[] { soft, hard }));
            int soft0 = player.SoftCurrency, hard0 = player.HardCurrency;

            // The food button fires FeedPetSignal; the pet is hungry (never fed, level >= 2).
            lobby.Resolve<FeedPetSignal>().Fire();
            Assert.Single(fed);
            // One draw from the bag refilled from FeedPetRewards (weights 5, 3, 1, 1).
            Assert.Equal(9, player.FeedPetRewardsBag.Sum());
            Assert.Equal(new[] { soft0 + fed[0][0], hard0 + fed[0][1] }, new[] { player.SoftCurrency, player.HardCurrency });
            Assert.Equal(player.PetLastFeedTime, PlayerPrefs.GetInt("pet_last_feed_time"));
            var reminder = NotificationManager.Pending.Single(n => n.Id == PlayerPrefs.GetInt("feed_pet_notif_id"));
            Assert.InRange(reminder.Delay.TotalSeconds, 14390, 14400);

            // Fed just now: refused, nothing drawn or granted.
            lobby.Resolve<FeedPetSignal>().Fire();
            Assert.Single(fed);
            Assert.Equal(9, player.FeedPetRewardsBag.Sum());

            // The rename window fires SetNewPetNameSignal with the typed name.
            string shown = null;
            lobby.Resolve<PetNameUpdateSignal>().Listen(name => shown = name);
            lobby.Resolve<SetNewPetNameSignal>().Fire("Rex");
            Assert.Equal("Rex", shown);
            Assert.Equal("Rex", PlayerPrefs.GetString("pet_name"));
        }
    }
}
