// Stand-in for the Unity engine: a 2D shape on an object; overlapping shapes send trigger messages.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal Vector2 Center { get { return transform.position; } }

        internal abstract bool OverlapsCircle(Vector2 center, float radius);
        /// <summary>The corners of a box around the shape, for the quick test before the exact one.</summary>
        internal abstract void Bounds(out Vector2 min, out Vector2 max);
        internal abstract bool OverlapsBox(Vector2 center, Vector2 half);

        internal bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle) return OverlapsCircle(circle.Center, circle.WorldRadius);
            if (other is PolygonCollider2D polygon) return this is PolygonCollider2D self ? self.OverlapsPolygon(polygon) : polygon.Overlaps(this);
            BoxCollider2D box = (BoxCollider2D)other;
            return OverlapsBox(box.Center, box.Half);
        }

        internal bool OverlapPoint(Vector2 point) { return OverlapsCircle(point, 0f); }
    }
}
