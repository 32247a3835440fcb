// Stand-in for the Unity engine: a UI slider's value.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}
