using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ObroMex
{
    /// <summary>
    /// Times are int Unix seconds. Network time is the Date header of the level server's reply
    /// to a HEAD request (the server the game already syncs levels with).
    /// It is fetched when the object is created and again, at most every
    /// RetryInterval seconds, while it is still unknown. Between fetches it advances with the
    /// device uptime, so turning the device clock back does not move it.
    /// </summary>
    public class RealTime : IRealTime
    {
        private const string TimeServerURL = "http://levels.game-host.example/";

        private const int RetryInterval = 30;

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly object _lock = new object();

        private int _networkTime;
        private int _uptimeAtSync;
        private bool _fetching;
        private int _lastFetchUptime = -RetryInterval;

        public RealTime()
        {
            FetchNetworkTime();
        }

        /// <summary>
        /// The last network time plus the uptime since it was fetched; 0 while unknown.
        /// </summary>
        public int ApproxNetworkTime()
        {
            lock (_lock)
            {
                if (_networkTime == 0)
                {
                    FetchNetworkTime();
                    return 0;
                }

                return _networkTime + (SystemUptime() - _uptimeAtSync);
            }
        }

        public int LocalTime()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The network time as last fetched; 0 while unknown.
        /// </summary>
        public int NetworkTime()
        {
            lock (_lock)
            {
                return _networkTime;
            }
        }

        /// <summary>
        /// With useMax the later of the device clock and the approximate network time, so a
        /// clock turned back does not refill lives or end timeouts early; otherwise the device
        /// clock.
        /// </summary>
        public int Now(bool useMax = true)
        {
            return useMax ? Math.Max(LocalTime(), ApproxNetworkTime()) : LocalTime();
        }

        /// <summary>
        /// Seconds since the device booted (DeviceUptime, deep sleep included).
        /// </summary>
        public int SystemUptime()
        {
            return (int)(DeviceUptime.GetSystemUptime() / 1000);
        }

        private void FetchNetworkTime()
        {
            lock (_lock)
            {
                var uptime = SystemUptime();
                if (_fetching || uptime - _lastFetchUptime < RetryInterval)
                {
                    return;
                }

                _fetching = true;
                _lastFetchUptime = uptime;
            }

            Task.Run(async () =>
            {
                int time = 0;
                try
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Head, TimeServerURL))
                    using (var response = await Client.SendAsync(request).ConfigureAwait(false))
                    {
                        if (response.Headers.Date.HasValue)
                        {
                            time = (int)response.Headers.Date.Value.ToUnixTimeSeconds();
                        }
                    }
                }
                catch (Exception)
                {
                    // Unreachable server: the time stays unknown until a later fetch.
                }

                lock (_lock)
                {
                    if (time != 0)
                    {
                        _networkTime = time;
                        _uptimeAtSync = SystemUptime();
                    }

                    _fetching = false;
                }
            });
        }
    }
}
