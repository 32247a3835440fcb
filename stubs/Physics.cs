// Stand-in for the Unity engine: the 3D ray cast, which meets the map plane z = 0.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (ray.direction.z == 0f) return false;
            float t = -ray.origin.z / ray.direction.z;
            if (t < 0f || t > maxDistance) return false;
            hitInfo.point = ray.origin + ray.direction * t;
            return true;
        }
    }
}
