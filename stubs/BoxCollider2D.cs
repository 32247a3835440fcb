// Stand-in for the Unity engine: an axis-aligned box shape, for the host's map pieces.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
            }
        }

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            min = Center - Half;
            max = Center + Half;
        }

        internal override bool OverlapsCircle(Vector2 center, float r)
        {
            Vector2 c = Center, h = Half;
            float x = Mathf.Clamp(center.x, c.x - h.x, c.x + h.x);
            float y = Mathf.Clamp(center.y, c.y - h.y, c.y + h.y);
            return (center.x - x) * (center.x - x) + (center.y - y) * (center.y - y) <= r * r;
        }

        internal override bool OverlapsBox(Vector2 center, Vector2 half)
        {
            Vector2 c = Center, h = Half;
            // Both boxes are axis-aligned and centred on their objects here, while Unity's box
            // collider follows rotation and offset.
            return Mathf.Abs(c.x - center.x) <= h.x + half.x && Mathf.Abs(c.y - center.y) <= h.y + half.y;
        }
    }
}
