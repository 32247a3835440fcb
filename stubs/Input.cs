// Stand-in for the Unity engine: the pointer and touches, set from outside for one frame.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        /// <summary>Puts the pointer at a screen pixel, pressed during the next frame.</summary>
        public static void Tap(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            mouseDown = true;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        internal static void EndFrame()
        {
            mouseDown = false;
            touches = new Touch[0];
        }
    }
}
