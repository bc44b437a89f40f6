using System;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the engine stand-in's player loop in real time, as the host does.</summary>
    public static class Play
    {
        public const float FrameTime = 0.02f;

        /// <summary>Runs frames until done() is true or seconds have passed; gives done().</summary>
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done() && DateTime.UtcNow < end)
            {
                PlayerLoop.Frame(FrameTime);
                Thread.Sleep((int)(FrameTime * 1000));
            }

            return done();
        }

        public static void Run(float seconds) => RunUntil(() => false, seconds);
    }
}
