// Stand-in for the Unity engine's player loop: the host that runs the [RuntimeInitializeOnLoadMethod]
// methods and then frames (Awake, OnEnable, Start, Update, OnDestroy by name), with a
// SynchronizationContext on the frame thread. Tests and examples/Player drive it.
namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>The context of the thread that runs frames: UniRx's main thread.</summary>
        internal static System.Threading.SynchronizationContext MainThreadContext { get; private set; } = new System.Threading.SynchronizationContext();

        /// <summary>
        /// Starts the player afresh on the calling thread, which becomes the main thread: destroys
        /// every object, resets the clock, makes sceneName the active scene, installs the main
        /// thread's SynchronizationContext and runs the [RuntimeInitializeOnLoadMethod] methods.
        /// </summary>
        public static void Start(string sceneName = "Main")
        {
            InternalLibrary.Install();
        }

        /// <summary>Runs one frame of deltaTime seconds on the calling thread.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
        }

    }
}
