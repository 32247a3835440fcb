// Stand-in for the Unity engine: an orthographic camera looking along +z; screen pixels map to world units
// around its position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth { get { return 720; } }
        public int pixelHeight { get { return 1280; } }

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.All())
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled && g.activeInHierarchy && g.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2f * orthographicSize / pixelHeight;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - pixelWidth / 2f) * unit, p.y + (position.y - pixelHeight / 2f) * unit, p.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }
}
