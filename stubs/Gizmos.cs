// Stand-in for the Unity engine: editor drawing, which draws nothing here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
