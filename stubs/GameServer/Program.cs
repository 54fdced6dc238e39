// Stands in for the game's server (not rebuilt): the HTTP pages of TKMsgConstant in the request form
// that TKMsgHandler sends, with per-account state in memory, the CDN files of Data/ and the TCP
// battle server (BattleServer.cs).
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Runs the stand-in until killed: <c>--port N</c> (default 8600), <c>--data DIR</c> (default:
    /// the Data/ folder beside TKGame.sln).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8600;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else { Console.Error.WriteLine("usage: GameServer [--port N] [--data DIR]"); return 2; }
            }
            Server server = new Server(data);
            port = server.Start(port);
            Console.WriteLine("Stand-in game server on http://127.0.0.1:" + port + "/ serving " + server.DataDir);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
