// Game-server stand-in: the console start. Serves on 127.0.0.1, port from GAME_SERVER_PORT
// (default 8090; 0 picks a free one), until stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string setting = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(setting) ? 8090 : int.Parse(setting);
            Server.Start(port);
            Console.WriteLine("[GameServer] ServerUrl     " + Server.ServerUrl);
            Console.WriteLine("[GameServer] WebSocketUrl  " + Server.WebSocketUrl);
            Console.WriteLine("[GameServer] AvatarUrl     " + Server.AvatarUrl);
            Console.WriteLine("[GameServer] game data     " + (GameData.ResDir == "" ? "(no res folder)" : GameData.ResDir));
            if (!string.IsNullOrEmpty(Server.Fault))
                Console.WriteLine("[GameServer] fault         " + Server.Fault);
            Console.WriteLine("[GameServer] start the game with GAME_SERVER_URL=" + Server.ServerUrl);
            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set();
            stopped.Wait();
            Server.Stop();
        }
    }
}
