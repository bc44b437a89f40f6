// Stand-in for the Unity engine (UnityEngine.AudioSource): no sound, only the playing state.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void PlayDelayed(float delay)
        {
            isPlaying = true;
        }
    }
}
