// Stand-in for the Unity engine: 2D overlap queries.
namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>An enabled collider on an active object of the mask's layers that overlaps the circle, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in Engine.ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapsCircle(point, radius)) return c;
            }
            return null;
        }
    }
}
