// Stand-in for the Unity engine: marks a private field that the inspector sets and Instantiate copies.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }
}
