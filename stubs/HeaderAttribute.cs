// Stand-in for the Unity engine: an inspector heading, no behaviour.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
