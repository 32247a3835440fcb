// Stand-in for the Unity engine: draws nothing, keeps its sprite and colour.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
