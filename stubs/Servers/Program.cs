// Stand-in of the game's level and statistics servers: the console start (port, levels folder).
using System;
using System.IO;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        // Servers [port (default 8080, 0 = a free one)] [levels folder (default Levels/ beside the program)]
        // Runs until the process is stopped (Ctrl+C).
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string levelsRoot = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Levels");
            var server = StandInServer.Start(port, levelsRoot);
            Console.WriteLine("Stand-in servers on {0} (levels from {1})", server.ProxyUrl, levelsRoot);
            Console.WriteLine("Run the game with http_proxy={0}", server.ProxyUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
