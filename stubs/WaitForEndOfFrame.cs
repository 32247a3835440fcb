// Stand-in for the Unity engine: a coroutine waits until the frame ends; it resumes in the next frame here.
namespace UnityEngine
{
    public class WaitForEndOfFrame
    {
    }
}
