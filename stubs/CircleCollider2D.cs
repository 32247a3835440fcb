// Stand-in for the Unity engine: a circle shape, its radius scaled by the object's largest scale.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        /// <summary>
        /// Unlike Unity's circle collider, this one has no offset, so it is always centred on the
        /// object's position.
        /// </summary>
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            float r = WorldRadius;
            min = Center - new Vector2(r, r);
            max = Center + new Vector2(r, r);
        }

        internal override bool OverlapsCircle(Vector2 center, float r)
        {
            float d = WorldRadius + r;
            Vector2 c = Center - center;
            return c.x * c.x + c.y * c.y <= d * d;
        }

        internal override bool OverlapsBox(Vector2 center, Vector2 half)
        {
            Vector2 c = Center;
            float x = Mathf.Clamp(c.x, center.x - half.x, center.x + half.x);
            float y = Mathf.Clamp(c.y, center.y - half.y, center.y + half.y);
            float r = WorldRadius;
            return (c.x - x) * (c.x - x) + (c.y - y) * (c.y - y) <= r * r;
        }
    }
}
