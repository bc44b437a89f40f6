using System;
using System.Collections.Generic;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace org.ElvoMex.Core
{
    /// <summary>
    /// A MonoBehaviour whose Unity messages run the actions registered in the constructor with the
    /// Add* methods, in the order they were added.
    /// </summary>
    public class MonoBehaviourTool : MonoBehaviour
    {
        private readonly List<Action> _awake = new List<Action>();
        private readonly List<Action> _start = new List<Action>();
        private readonly List<Action> _update = new List<Action>();
        private readonly List<Action> _enable = new List<Action>();
        private readonly List<Action> _destroy = new List<Action>();
        private readonly List<LoopAction> _loops = new List<LoopAction>();

        /// <summary>The sequence that Update runs; assigning a new one replaces the old.</summary>
        public CPath Path { get; set; }

        public DynamicModel GlobalModel => Settings.GlobalModel;

        protected void AddAwake(Action action) => _awake.Add(action);

        protected void AddStart(Action action) => _start.Add(action);

        protected void AddUpdate(Action action) => _update.Add(action);

        protected void AddEnable(Action action) => _enable.Add(action);

        protected void AddDestroy(Action action) => _destroy.Add(action);

        /// <summary>Runs action from Update every interval seconds, the first time after delay.</summary>
        protected void AddLoop(Action action, float interval, float delay = 0)
        {
            _loops.Add(new LoopAction(action, interval, delay));
        }

        private void Awake() => Run(_awake);

        private void OnEnable() => Run(_enable);

        private void Start() => Run(_start);

        private void Update()
        {
            Run(_update);
            foreach (var loop in _loops)
                loop.Tick(Time.deltaTime);
            Path?.Update(Time.deltaTime);
        }

        private void OnDestroy() => Run(_destroy);

        private static void Run(List<Action> actions)
        {
            foreach (var action in actions)
                action();
        }
    }

    /// <summary>An action repeated every interval seconds after a first delay, advanced by frame time.</summary>
    internal class LoopAction
    {
        private readonly Action _action;
        private readonly float _interval;
        private float _elapsed;
        private float _next;

        public LoopAction(Action action, float interval, float delay)
        {
            _action = action;
            _interval = interval;
            _next = delay;
        }

        public void Tick(float deltaTime)
        {
            _elapsed += deltaTime;
            if (_elapsed < _next)
                return;
            // After a long frame the next run is an interval from now, not a burst of catch-ups.
            _next += _interval;
            if (_next <= _elapsed)
                _next = _elapsed + _interval;
            _action();
        }
    }
}
