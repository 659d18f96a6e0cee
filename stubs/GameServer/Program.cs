// Stand-in for the game's server: the command line of the server stand-in.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            string data = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: GameServer --port PORT [--data DIR]");
                    return 2;
                }
            }

            // The program's TimeProvider gives the time a PresidentAction is made with (the server reads
            // actions back); run on its own, the server's clock is this machine's.
            President.TimeProvider.SetDefaultProvider(new Clock());
            var server = new Server(data ?? Server.FindDataDirectory());
            server.Start(port);
            Console.WriteLine("game server stand-in listening on 127.0.0.1:" + server.port + " (data: " + server.dataDirectory + ")");

            var quit = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
            server.stopping.Register(quit.Set);
            quit.Wait();
            server.Stop();
            return 0;
        }
    }
}
