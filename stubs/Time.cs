// Stand-in for the Unity engine: frame time, scaled by timeScale, and the clock.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }
}
