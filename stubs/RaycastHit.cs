// Stand-in for the Unity engine: where a ray met something.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
    }
}
