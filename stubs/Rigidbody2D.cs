// Stand-in for the Unity engine: a body that its velocity moves each fixed step (no gravity, mass 1).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>A force applied over one fixed step.</summary>
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }
}
