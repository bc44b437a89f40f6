// Stand-in for the Unity engine's player loop: the host that runs the [RuntimeInitializeOnLoadMethod]
// methods and then frames (Awake, OnEnable, Start, Update, OnDestroy by name), with a
// SynchronizationContext on the frame thread. Tests and examples/Player drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>The context of the thread that runs frames: UniRx's main thread.</summary>
        internal static SynchronizationContext MainThreadContext { get; private set; } = new SynchronizationContext();

        /// <summary>True while a frame runs its posted work, Starts and Updates.</summary>
        internal static bool InFrame { get; private set; }

        /// <summary>
        /// Starts the player afresh on the calling thread, which becomes the main thread: destroys
        /// every object, resets the clock, makes sceneName the active scene, installs the main
        /// thread's SynchronizationContext and runs the [RuntimeInitializeOnLoadMethod] methods.
        /// </summary>
        public static void Start(string sceneName = "Main")
        {
            InFrame = false;
            Object.DestroyAll(false);
            Time.deltaTime = 0;
            Time.time = 0;
            SceneManager.Reset(sceneName);

            var context = new MainContext();
            SynchronizationContext.SetSynchronizationContext(context);
            MainThreadContext = context;

            InternalLibrary.Install();
            var methods = typeof(PlayerLoop).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (method: m, attribute: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(m => m.attribute != null)
                .OrderBy(m => m.attribute.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? 0 : 1)
                .ToList();
            foreach (var (method, _) in methods)
            {
                try
                {
                    method.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
        }

        /// <summary>
        /// Runs one frame of deltaTime seconds on the main thread: the posted work, the pending
        /// Starts, the Updates, then the destroys and the scene load requested during the frame.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            InFrame = true;
            try
            {
                (MainThreadContext as MainContext)?.RunPosted();

                var active = Object.Live.Where(go => go.activeSelf).SelectMany(go => go.Components).Where(c => c.Awoken).ToList();
                foreach (var component in active.Where(c => !c.Started).ToList())
                {
                    if (!component.IsDestroyed && component.gameObject.activeSelf)
                        component.RunStart();
                }

                foreach (var component in active)
                {
                    if (component.Started && !component.IsDestroyed && component.gameObject.activeSelf)
                        component.SendUnityMessage("Update");
                }
            }
            finally
            {
                InFrame = false;
            }

            Object.DestroyPending();
            SceneManager.LoadPending();
        }

        /// <summary>Post queues work for the next frame; Send runs it on the main thread and waits.</summary>
        private sealed class MainContext : SynchronizationContext
        {
            private readonly int _threadId = Environment.CurrentManagedThreadId;
            private readonly Queue<(SendOrPostCallback callback, object state)> _posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (_posted)
                    _posted.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Environment.CurrentManagedThreadId == _threadId)
                {
                    d(state);
                    return;
                }

                using (var done = new ManualResetEventSlim())
                {
                    Post(s =>
                    {
                        try
                        {
                            d(s);
                        }
                        finally
                        {
                            done.Set();
                        }
                    }, state);
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            /// <summary>Runs what was posted before this call; work posted meanwhile waits for the next frame.</summary>
            internal void RunPosted()
            {
                (SendOrPostCallback callback, object state)[] work;
                lock (_posted)
                {
                    work = _posted.ToArray();
                    _posted.Clear();
                }

                foreach (var (callback, state) in work)
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
        }
    }
}
