using System;
using System.Threading;
using UnityEngine.StandIn;

namespace ObroMex.Host
{
    public static class Program
    {
        public static void Main()
        {
            Engine.Reset();
            GameHost.Boot();
            // Runs frames at about 60 per second until the game quits or the process is stopped.
            while (!Engine.QuitRequested)
            {
                Engine.Frame();
                Thread.Sleep(16);
            }
            Engine.Quit();
        }
    }
}
