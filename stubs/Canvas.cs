// Stand-in for the Unity engine: a UI canvas, shown while enabled.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
