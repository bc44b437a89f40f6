// The host's part of the Unity player: builds a scene as the editor would have saved it, then runs
// frames. `game [--local] [--seconds N]` or `testbots [--seconds N]`.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class MainClass
    {
        public static int Main(string[] args)
        {
            string mode = args.Length > 0 ? args[0] : "";
            // Without --seconds the limit is float.MaxValue, so the loop runs until Ctrl+C.
            float seconds = float.MaxValue;
            int index = Array.IndexOf(args, "--seconds");
            // A trailing --seconds with no value is ignored; the value is parsed with the
            // invariant culture, so "1.5" means one and a half seconds on any locale.
            if (index >= 0 && index + 1 < args.Length)
                seconds = float.Parse(args[index + 1], System.Globalization.CultureInfo.InvariantCulture);

            Action<float> onFrame;
            switch (mode)
            {
                case "game":
                    PlayerLoop.Start("Game");
                    // --local is found anywhere after the mode.
                    onFrame = GameScene.Build(Array.IndexOf(args, "--local") >= 0);
                    break;
                case "testbots":
                    PlayerLoop.Start("TestBots");
                    onFrame = TestBotsScene.Build();
                    break;
                default:
                    Console.Error.WriteLine("usage: Player game [--local] [--seconds N] | testbots [--seconds N]");
                    return 2;
            }

            bool stop = false;
            Console.CancelKeyPress += (_, e) =>
            {
                // Cancelling the event keeps the process alive, so the loop ends on its own and
                // Main returns 0.
                e.Cancel = true;
                stop = true;
            };

            // Each frame advances 0.02 s and then sleeps 20 ms, so the real rate is somewhat under
            // 50 frames a second.
            const float frameTime = 0.02f;
            var started = DateTime.UtcNow;
            while (!stop && (DateTime.UtcNow - started).TotalSeconds < seconds)
            {
                PlayerLoop.Frame(frameTime);
                onFrame(Time.time);
                Thread.Sleep((int)(frameTime * 1000));
            }

            return 0;
        }

        /// <summary>Fills a [SerializeField] field, as a scene file does.</summary>
        internal static void SetField(object target, string name, object value)
        {
            // Finds only non-public instance fields declared on the runtime type; an unknown name
            // makes GetField return null and the SetValue call throw.
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
