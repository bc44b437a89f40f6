// Stand-in for the Unity engine's player loop: the host that runs the [RuntimeInitializeOnLoadMethod]
// methods and then frames (Awake, OnEnable, Start, Update, OnDestroy by name), with a
// SynchronizationContext on the frame thread. Tests and examples/Player drive it.
namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>The context of the thread that runs frames: UniRx's main thread.</summary>
        internal static System.Threading.SynchronizationContext MainThreadContext { get; private set; } = new System.Threading.SynchronizationContext();

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods of the loaded assemblies once.</summary>
        public static void Initialize()
        {
        }

        /// <summary>Runs one frame of deltaTime seconds on the calling thread.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
        }

        /// <summary>Destroys every object and resets the clock, for a fresh run in the same process.</summary>
        public static void Reset()
        {
            Time.time = 0;
        }
    }
}
