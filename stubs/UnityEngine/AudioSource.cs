// Stand-in for the Unity engine's AudioSource (no sound): records what was played.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public int playCount;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; playCount++; }
        public void PlayDelayed(float delay) => Play();
        public void Stop() => isPlaying = false;
    }
}
