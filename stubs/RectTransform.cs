// Stand-in for the Unity engine: the transform of a UI object; its anchored position is its local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }
}
