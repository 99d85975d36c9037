using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Assets.SimpleAndroidNotifications;
using ObroMex.Meta;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace ObroMex.Tests
{
    public class DailyBonusTests
    {
        /// <summary>
        /// The process's proxy setting (what http_proxy sets), through which RealTime reaches the level
        /// server for the network time. Without an address requests go direct, and the game's hosts
        /// are not reachable from here.
        /// </summary>
        private static readonly WebProxy Proxy = new WebProxy();

        [ModuleInitializer]
        internal static void UseProxy()
        {
            HttpClient.DefaultProxy = Proxy;
        }

        [Fact]
        public void RefusedWithoutNetworkTime()
        {
            TestGame.BootAndPlay(() => PlayerPrefs.SetInt("level", 3));
            var lobby = TestGame.SceneContainer("Lobby");
            var errors = 0;
            lobby.Resolve<DailyBonusTakenErrorSignal>().Listen(() => errors++);

            // The daily bonus window's basket fires TakeDailyBonusSignal.
            lobby.Resolve<TakeDailyBonusSignal>().Fire();
            Assert.Equal(1, errors);
            Assert.Equal(0, PlayerPrefs.GetInt("daily_bonus_last_time"));
        }

        [Fact]
        public void TakenWhenDueWithoutAThirdRepeat()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Task.Run(async () =>
            {
                // Any request is answered with the server's Date.
                while (true)
                {
                    using (var client = await server.AcceptTcpClientAsync())
                    {
                        var stream = client.GetStream();
                        await stream.ReadAtLeastAsync(new byte[4096], 1, false);
                        await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("r")
                            + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                    }
                }
            });
            Proxy.Address = new Uri("http://" + server.LocalEndpoint);
            try
            {
                TestGame.BootAndPlay(() =>
                {
                    PlayerPrefs.SetInt("level", 3);
                    PlayerPrefsX.SetIntArray("daily_bonus_previous", new[] { 2, 2 });
                });
                var realTime = TestGame.Project.Resolve<IRealTime>();
                TestGame.Run(() => realTime.ApproxNetworkTime() != 0);
            }
            finally
            {
                Proxy.Address = null;
                server.Stop();
            }
            var lobby = TestGame.SceneContainer("Lobby");
            var player = TestGame.Project.Resolve<Player>();
            DailyBonus.Reward taken = null;
            lobby.Resolve<DailyBonusTakenSignal>().Listen(reward => taken = reward);

            // This seed rolls 48 (id 2, given twice already), then 5 (id 1: 50 coins).
            Engine.SeedRandom(11);
            lobby.Resolve<TakeDailyBonusSignal>().Fire();
            Assert.Equal(1, taken.Id);
            Assert.Equal(250, player.SoftCurrency);
            Assert.Equal(new[] { 2, 2, 1 }, PlayerPrefsX.GetIntArray("daily_bonus_previous"));
            var next = NotificationManager.Pending.Single(n => n.Id == PlayerPrefs.GetInt("daily_bonus_notif_id"));
            Assert.InRange(next.Delay.TotalSeconds, 86390, 86400);
            Assert.False(player.DailyBonusExist());
        }
    }
}
