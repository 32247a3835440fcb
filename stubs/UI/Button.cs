// Stand-in for the Unity engine: a UI button; the host calls the method that a scene would wire to it.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
    }
}
