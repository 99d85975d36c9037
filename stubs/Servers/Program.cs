// Stand-in of the game's level and statistics servers: the console start (port, levels folder).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        // Servers [port (default 8080, 0 = a free one)] [levels folder (default Levels/ beside the program)]
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string levelsRoot = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Levels");
            using (var done = new ManualResetEventSlim())
            using (var server = StandInServer.Start(port, levelsRoot))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; done.Set(); }))
            {
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
                Console.WriteLine("Stand-in servers on {0} (levels from {1})", server.ProxyUrl, levelsRoot);
                Console.WriteLine("Port: {0}", server.Port);
                Console.WriteLine("Run the game with http_proxy={0}", server.ProxyUrl);
                done.Wait();
            }
            return 0;
        }
    }
}
