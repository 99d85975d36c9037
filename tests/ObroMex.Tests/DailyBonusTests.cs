/*
 * Checks taking the daily bonus through its signals. Without network time the take is refused with
 * an error signal and nothing is stored. With network time a reward is drawn, paid, appended to
 * the history, and the next notification is scheduled about a day ahead. An id already given twice
 * in a row is skipped unless it is the only reward left to draw.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using ObroMex.Meta;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace ObroMex.Tests
{
    public class DailyBonusTests
    {
        [Fact]
        public void RefusedWithoutNetworkTime()
        {
            var lobby = LobbyHelpers.Lobby();
            var errors = 0;
            // Listen handlers run inside Fire, so the count is final as soon as Fire returns.
            lobby.Resolve<DailyBonusTakenErrorSignal>().Listen(() => errors++);

            // The daily bonus window's basket fires TakeDailyBonusSignal.
            lobby.Resolve<TakeDailyBonusSignal>().Fire();
            Assert.Equal(1, errors);
            // Zero, the GetInt default, shows that no take time was stored.
            Assert.Equal(0, PlayerPrefs.GetInt("daily_bonus_last_time"));
        }

        [Fact]
        public void TakenWhenDueWithoutAThirdRepeat()
        {
            // Network time comes from the level server's stand-in.
            var lobby = LobbyHelpers.Lobby(() => PlayerPrefsX.SetIntArray("daily_bonus_previous", new[] { 2, 2 }), online: true);
            var realTime = TestGame.Project.Resolve<IRealTime>();
            TestGame.Run(() => realTime.ApproxNetworkTime() != 0);
            var player = TestGame.Project.Resolve<Player>();
            DailyBonus.Reward taken = null;
            lobby.Resolve<DailyBonusTakenSignal>().Listen(reward => taken = reward);

            // This seed rolls 48 (id 2, given twice already), then 5 (id 1: 50 coins).
            Engine.SeedRandom(11);
            lobby.Resolve<TakeDailyBonusSignal>().Fire();
            Assert.Equal(1, taken.Id);
            // The reward's 50 coins on top of a starting balance of 200 give 250.
            Assert.Equal(250, player.SoftCurrency);
            // The drawn id is appended to the two earlier ones.
            Assert.Equal(new[] { 2, 2, 1 }, PlayerPrefsX.GetIntArray("daily_bonus_previous"));
            var next = NotificationManager.Pending.Single(n => n.Id == PlayerPrefs.GetInt("daily_bonus_notif_id"));
            // One day is 86400 seconds; the ten-second margin covers time spent between the take
            // and this check.
            Assert.InRange(next.Delay.TotalSeconds, 86390, 86400);
            Assert.False(player.DailyBonusExist());
        }

        [Fact]
        public void ASingleRewardIsTakenAfterTwoRepeats()
        {
            var lobby = LobbyHelpers.Lobby(() => PlayerPrefsX.SetIntArray("daily_bonus_previous", new[] { 1, 1 }), online: true);
            var realTime = TestGame.Project.Resolve<IRealTime>();
            TestGame.Run(() => realTime.ApproxNetworkTime() != 0);
            var bonus = TestGame.Project.Resolve<ApplicationSettings>().DailyBonuses[0];
            // Keeps only the first reward, so the draw has no other id to fall back on.
            bonus.Rewards = new[] { bonus.Rewards[0] };
            DailyBonus.Reward taken = null;
            lobby.Resolve<DailyBonusTakenSignal>().Listen(reward => taken = reward);

            // Id 1 was given twice already, but it is the only one to draw.
            lobby.Resolve<TakeDailyBonusSignal>().Fire();
            Assert.Equal(1, taken.Id);
        }
    }
}
