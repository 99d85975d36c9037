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
    /// The level server (GET or HEAD: {chain}/manifest.json, the chain's bundles, and / listing the
    /// chains) and the statistics server (POST /v1/events/create, answered with JSON), in one listener
    /// on 127.0.0.1. The game's hosts reach it as an HTTP proxy (http_proxy=ProxyUrl): requests arrive
    /// in absolute form and are routed on the Host and the path. Requests sent straight to 127.0.0.1
    /// are routed on the path alone.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        public const string LevelsHost = "levels.game-host.example";
        public const string StatsHost = "api.stats.example";
        public const string EventsPath = "/v1/events/create";

        private readonly object _lock = new object();
        private readonly List<EventPost> _eventPosts = new List<EventPost>();
        private readonly List<string> _requests = new List<string>();
        private WebApplication _app;

        private StandInServer(LevelBundles levels)
        {
            Levels = levels;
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
            server.Port = new Uri(server._app.Urls.First()).Port;
            return server;
        }

        /// <summary>Starts the stand-in; the port it bound comes back in boundPort.</summary>
        public static IDisposable Start(int port, string levelsRoot, out int boundPort)
        {
            var server = Start(port, levelsRoot);
            boundPort = server.Port;
            return server;
        }

        public int Port { get; private set; }

        /// <summary>The value for http_proxy (or HttpClient.DefaultProxy).</summary>
        public string ProxyUrl => "http://127.0.0.1:" + Port;

        public LevelBundles Levels { get; }

        /// <summary>When set, event posts are answered 500 (with JSON) and not counted as accepted.</summary>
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
            if (_app != null)
            {
                var app = _app;
                _app = null;
                Task.Run(async () =>
                {
                    await app.StopAsync();
                    await app.DisposeAsync();
                }).GetAwaiter().GetResult();
            }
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
            string path = request.Path.Value ?? "/";
            bool direct = host != LevelsHost && host != StatsHost;
            int status;
            if (request.Method == "POST" && path == EventsPath && (direct || host == StatsHost))
            {
                status = await HandleEvents(context);
            }
            else if ((request.Method == "GET" || request.Method == "HEAD") && (direct || host == LevelsHost))
            {
                status = await HandleLevels(context, path);
            }
            else
            {
                status = await Answer(context, 404, "application/json", Json(new { error = "not found" }));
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
            // The root answers with the chains (the game's clock reads the Date header of a HEAD here).
            if (path == "/")
            {
                return await Answer(context, 200, "application/json", Json(new { chains = Levels.Chains.ToArray() }));
            }
            string[] parts = path.Trim('/').Split('/');
            if (parts.Length == 2)
            {
                if (parts[1] == "manifest.json" && Levels.Manifest(parts[0]) != null)
                {
                    return await Answer(context, 200, "application/json", Encoding.UTF8.GetBytes(Levels.Manifest(parts[0])));
                }
                byte[] zip = Levels.Bundle(parts[0], parts[1]);
                if (zip != null)
                {
                    return await Answer(context, 200, "application/zip", zip);
                }
            }
            return await Answer(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
        }

        private async Task<int> HandleEvents(HttpContext context)
        {
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                await context.Request.Body.CopyToAsync(buffer);
                body = buffer.ToArray();
            }
            var post = new EventPost { Body = Decode(body) };
            try
            {
                using (var document = JsonDocument.Parse(post.Body))
                {
                    var root = document.RootElement;
                    post.ApiUid = Text(root, "api_uid");
                    post.Sign = Text(root, "sign");
                    var events = root.TryGetProperty("events", out var list) && list.ValueKind == JsonValueKind.Array
                        ? list.EnumerateArray().ToArray()
                        : new JsonElement[0];
                    post.EventTypes = events.Select(e => Text(e, "type")).ToArray();
                    post.Tokens = events.Select(e => Text(e, "token")).ToArray();
                    post.EventData = events.Select(e => e.TryGetProperty("data", out var data) ? data.GetRawText() : null).ToArray();
                    string expected = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(post.Tokens) + post.ApiUid)));
                    post.SignValid = expected == post.Sign;
                }
            }
            catch (JsonException e)
            {
                post.StatusCode = 400;
                Record(post);
                Console.WriteLine("[servers] events post: bad JSON ({0}): {1}", e.Message, post.Body);
                return await Answer(context, 400, "application/json", Json(new { status = "error", error = "bad json" }));
            }

            post.StatusCode = FailEventPosts ? 500 : 200;
            Record(post);
            Console.WriteLine("[servers] events post from {0}: {1} events, sign {2}", post.ApiUid, post.EventTypes.Count, post.SignValid ? "ok" : "mismatch");
            for (int i = 0; i < post.EventTypes.Count; i++)
            {
                Console.WriteLine("[servers]   {0} {1}", post.EventTypes[i], post.EventData[i]);
            }
            if (FailEventPosts)
            {
                return await Answer(context, 500, "application/json", Json(new { status = "error", error = "failing on request" }));
            }
            return await Answer(context, 200, "application/json", Json(new { status = "ok", received = post.EventTypes.Count }));
        }

        private void Record(EventPost post)
        {
            lock (_lock)
            {
                _eventPosts.Add(post);
            }
        }

        // The game sends UTF-16 (little-endian, no BOM); anything else is read as UTF-8.
        private static string Decode(byte[] body)
        {
            bool utf16 = body.Length >= 2 && body.Length % 2 == 0 && body[1] == 0;
            return utf16 ? Encoding.Unicode.GetString(body) : Encoding.UTF8.GetString(body);
        }

        private static string Text(JsonElement element, string name) =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String
                ? value.GetString()
                : null;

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
