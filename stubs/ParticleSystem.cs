// Stand-in for the Unity engine: draws nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;

        public void Emit(int count) { }
    }
}
