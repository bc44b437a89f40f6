// Stand-in for the game server: its console entry. Serves the pilot game on 127.0.0.1, the native
// format on --port (7770) and the web format on --web-port (7771), until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    public static class GameServerMain
    {
        public static void Main(string[] args)
        {
            var listener = new GameServerListener();
            listener.Start(IntArg(args, "--port", 7770), IntArg(args, "--web-port", 7771));
            Console.WriteLine($"Game server stand-in on 127.0.0.1:{listener.Port} (native), 127.0.0.1:{listener.WebPort} (web); Ctrl+C stops it");

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            listener.Stop();
        }

        private static int IntArg(string[] args, string name, int defaultValue)
        {
            int index = Array.IndexOf(args, name);
            return index >= 0 && index + 1 < args.Length ? int.Parse(args[index + 1]) : defaultValue;
        }
    }
}
