// Stand-in of the game's two servers (level server, statistics server), reached as an HTTP proxy on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Servers
{
    /// <summary>
    /// The level server (GET or HEAD: {chain}/manifest.json, the chain's bundles, and / with an empty
    /// body, whose Date header the game's clock reads) and the statistics server (POST
    /// /v1/events/create, answered with JSON), in one listener on 127.0.0.1. The game's hosts reach it
    /// as an HTTP proxy (http_proxy=ProxyUrl): requests arrive in absolute form and are routed on the
    /// Host and the path.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private const string LevelsHost = "levels.game-host.example";
        private const string StatsHost = "api.stats.example";
        private const string EventsPath = "/v1/events/create";

        private readonly object _lock = new object();
        private readonly List<EventPost> _eventPosts = new List<EventPost>();
        private readonly List<string> _requests = new List<string>();
        private readonly LevelBundles _levels;
        private WebApplication _app;
        private int _port;

        private StandInServer(LevelBundles levels)
        {
            _levels = levels;
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 = a free port) with the chains under levelsRoot.</summary>
        public static StandInServer Start(int port, string levelsRoot)
        {
            var server = new StandInServer(new LevelBundles(levelsRoot));
            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton<IHostLifetime, NoLifetime>();
            builder.WebHost.UseKestrelCore().ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            server._app = builder.Build();
            server._app.Run(server.Handle);
            // Off the caller's SynchronizationContext (the engine's loop may own it and is not pumped here).
            Task.Run(() => server._app.StartAsync()).GetAwaiter().GetResult();
            server._port = new Uri(server._app.Urls.First()).Port;
            return server;
        }

        /// <summary>The value for http_proxy (or HttpClient.DefaultProxy).</summary>
        public string ProxyUrl => "http://127.0.0.1:" + _port;

        /// <summary>When set, event posts are still recorded but answered 500 (with JSON).</summary>
        public bool FailEventPosts { get; set; }

        /// <summary>The event posts received so far.</summary>
        public IReadOnlyList<EventPost> EventPosts
        {
            get { lock (_lock) { return _eventPosts.ToArray(); } }
        }

        /// <summary>"METHOD host/path STATUS" for every request so far.</summary>
        public IReadOnlyList<string> Requests
        {
            get { lock (_lock) { return _requests.ToArray(); } }
        }

        public void Dispose()
        {
            Task.Run(async () =>
            {
                await _app.StopAsync();
                await _app.DisposeAsync();
            }).GetAwaiter().GetResult();
        }

        // The process's signals stay with the program (no console lifetime taking over Ctrl+C/SIGTERM).
        private sealed class NoLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }

        private async Task Handle(HttpContext context)
        {
            var request = context.Request;
            string host = request.Host.Host;
            string path = request.Path.Value;
            int status;
            if (request.Method == "POST" && path == EventsPath && host == StatsHost)
            {
                status = await HandleEvents(context);
            }
            else if ((request.Method == "GET" || request.Method == "HEAD") && host == LevelsHost)
            {
                status = await HandleLevels(context, path);
            }
            else
            {
                status = await NotFound(context);
            }
            string line = string.Format("{0} {1}{2} {3}", request.Method, host, path, status);
            lock (_lock)
            {
                _requests.Add(line);
            }
            Console.WriteLine("[servers] " + line);
        }

        private async Task<int> HandleLevels(HttpContext context, string path)
        {
            if (path == "/")
            {
                return await Answer(context, 200, "text/plain", new byte[0]);
            }
            string[] parts = path.Trim('/').Split('/');
            if (parts.Length == 2)
            {
                if (parts[1] == "manifest.json" && _levels.Manifest(parts[0]) != null)
                {
                    return await Answer(context, 200, "application/json", Encoding.UTF8.GetBytes(_levels.Manifest(parts[0])));
                }
                byte[] zip = _levels.Bundle(parts[0], parts[1]);
                if (zip != null)
                {
                    return await Answer(context, 200, "application/zip", zip);
                }
            }
            return await NotFound(context);
        }

        /// <summary>The game posts UTF-8 JSON: {"api_uid", "sign", "events": [{"type", "token", "data"}]}.</summary>
        private async Task<int> HandleEvents(HttpContext context)
        {
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                await context.Request.Body.CopyToAsync(buffer);
                body = buffer.ToArray();
            }
            int received;
            using (var document = JsonDocument.Parse(body))
            {
                var root = document.RootElement;
                string apiUid = root.GetProperty("api_uid").GetString();
                var events = root.GetProperty("events").EnumerateArray().ToArray();
                var types = events.Select(e => e.GetProperty("type").GetString()).ToArray();
                received = types.Length;
                string tokens = string.Concat(events.Select(e => e.GetProperty("token").GetString()));
                string sign = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(tokens + apiUid)));
                var post = new EventPost(types, sign == root.GetProperty("sign").GetString());
                lock (_lock)
                {
                    _eventPosts.Add(post);
                }
                Console.WriteLine("[servers] events post from {0}: {1} events, sign {2}", apiUid, types.Length, post.SignValid ? "ok" : "mismatch");
                foreach (var e in events)
                {
                    Console.WriteLine("[servers]   {0} {1}", e.GetProperty("type").GetString(), e.GetProperty("data").GetRawText());
                }
            }
            if (FailEventPosts)
            {
                return await Answer(context, 500, "application/json", Json(new { status = "error", error = "failing on request" }));
            }
            return await Answer(context, 200, "application/json", Json(new { status = "ok", received }));
        }

        private static Task<int> NotFound(HttpContext context) =>
            Answer(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));

        private static byte[] Json(object value) => JsonSerializer.SerializeToUtf8Bytes(value);

        private static async Task<int> Answer(HttpContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength = body.Length;
            await context.Response.Body.WriteAsync(body, 0, body.Length);
            return status;
        }
    }
}
