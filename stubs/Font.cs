// Stand-in for the Unity engine: a blank placeholder asset.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
