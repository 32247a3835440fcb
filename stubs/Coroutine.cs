// Stand-in for the Unity engine: a running coroutine, stepped by the frame loop.
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal bool done;
        internal int frame;

        internal Coroutine() { }
    }
}
