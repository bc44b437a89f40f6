using System;
using System.Collections.Generic;
using UnityEngine;

namespace org.ElvoMex.Core
{
    /// <summary>
    /// A plain class whose AddLoop loops run on the main thread every frame, through one hidden
    /// runner object that lives across scene loads.
    /// </summary>
    public class SimpleBehaviourTool
    {
        private static Runner _runner;

        protected void AddLoop(Action action, float interval, float delay = 0)
        {
            if (_runner == null)
            {
                var go = new GameObject(nameof(SimpleBehaviourTool));
                _runner = go.AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }

            _runner.Loops.Add(new LoopAction(action, interval, delay));
        }

        private sealed class Runner : MonoBehaviour
        {
            public readonly List<LoopAction> Loops = new List<LoopAction>();

            private void Update()
            {
                // A loop may register another one, so the list is walked by index.
                for (int i = 0; i < Loops.Count; i++)
                    Loops[i].Tick(Time.deltaTime);
            }
        }
    }
}
