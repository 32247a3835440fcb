// Stand-in for the Unity engine: a coroutine waits this much scaled time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
