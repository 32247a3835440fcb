// Stand-in for the Unity engine: a convex polygon shape (points in the object's local space), for the host's
// slanted map pieces.
namespace UnityEngine
{
    /// <summary>
    /// Tests overlap by edge distances and separating axes, which holds only for convex shapes;
    /// points are scaled by lossyScale around Center but never rotated, unlike Unity's collider,
    /// which follows the transform's rotation and accepts concave paths.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        Vector2[] World()
        {
            var world = new Vector2[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Vector3 s = transform.lossyScale;
                world[i] = Center + new Vector2(points[i].x * s.x, points[i].y * s.y);
            }
            return world;
        }

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 v in World())
            {
                min = new Vector2(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y));
                max = new Vector2(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y));
            }
        }

        internal override bool OverlapsCircle(Vector2 center, float radius)
        {
            Vector2[] p = World();
            bool inside = true;
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 a = p[i], b = p[(i + 1) % p.Length];
                Vector2 ab = b - a;
                float t = Mathf.Clamp01(((center.x - a.x) * ab.x + (center.y - a.y) * ab.y) / (ab.x * ab.x + ab.y * ab.y));
                if (Vector2.Distance(a + ab * t, center) <= radius) return true;
                if (Cross(ab, center - a) * Cross(p[(i + 2) % p.Length] - a, ab) > 0f) inside = false;
            }
            return inside;
        }

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        internal override bool OverlapsBox(Vector2 center, Vector2 half)
        {
            Vector2[] box =
            {
                center + new Vector2(-half.x, -half.y), center + new Vector2(half.x, -half.y),
                center + new Vector2(half.x, half.y), center + new Vector2(-half.x, half.y)
            };
            return Separated(World(), box) == false && Separated(box, World()) == false;
        }

        internal bool OverlapsPolygon(PolygonCollider2D other)
        {
            return !Separated(World(), other.World()) && !Separated(other.World(), World());
        }

        /// <summary>Whether an edge of a splits it from b (the separating axis test of convex shapes).</summary>
        static bool Separated(Vector2[] a, Vector2[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 edge = a[(i + 1) % a.Length] - a[i];
                var axis = new Vector2(-edge.y, edge.x);
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                foreach (Vector2 v in a) { float d = v.x * axis.x + v.y * axis.y; minA = Mathf.Min(minA, d); maxA = Mathf.Max(maxA, d); }
                foreach (Vector2 v in b) { float d = v.x * axis.x + v.y * axis.y; minB = Mathf.Min(minB, d); maxB = Mathf.Max(maxB, d); }
                if (maxA < minB || maxB < minA) return true;
            }
            return false;
        }
    }
}
