// Stand-in for the Unity engine (UnityEngine.Time): set by the player loop each frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }
}
