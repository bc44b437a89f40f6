/*
 * Holds (wait, action) steps in a queue: Wait adds a delay step and Action a step with no wait.
 * Update adds frame time to _waited, then runs every step whose wait is covered, in order, and
 * carries the surplus time on.
 */
using System;
using System.Collections.Generic;

namespace org.ElvoMex.Core.Path
{
    /// <summary>A sequence of waits and actions, run in order by Update as frame time passes.</summary>
    public class CPath
    {
        private readonly Queue<(float wait, Action action)> _steps = new Queue<(float, Action)>();
        private float _waited;

        public static CPath Create() => new CPath();

        public CPath Wait(float seconds)
        {
            _steps.Enqueue((seconds, null));
            return this;
        }

        public CPath Action(Action action)
        {
            _steps.Enqueue((0, action));
            return this;
        }

        public void Update(float deltaTime)
        {
            _waited += deltaTime;
            // _waited grows even while the queue is empty, so after 5 idle seconds a newly added
            // Wait(2) passes on the next Update.
            while (_steps.Count > 0)
            {
                var (wait, action) = _steps.Peek();
                if (_waited < wait)
                    return;
                // Surplus carries over: Wait(1).Action(a) with a 1.5 s frame runs a and keeps 0.5
                // s for the next wait.
                _waited -= wait;
                _steps.Dequeue();
                action?.Invoke();
            }
        }
    }
}
