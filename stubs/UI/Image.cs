// Stand-in for the Unity engine: a UI image; it keeps its sprite, fill and colour.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
}
