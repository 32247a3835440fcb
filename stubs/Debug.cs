// Stand-in for the Unity engine: the console log prints a line.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }
}
