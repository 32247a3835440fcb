// Stand-in for the Unity engine: a sound player that keeps its state; nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void PlayDelayed(float delay) { playing = true; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
        public void Stop() { playing = false; }
    }
}
