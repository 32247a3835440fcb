// Stand-in for the Unity engine: draws nothing, counts what it emits.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        internal int emitted;

        public void Emit(int count) { emitted += count; }
    }
}
