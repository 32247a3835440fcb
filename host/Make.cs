// Small helpers for the scene builders: objects, UI pieces and blank placeholders for art and sound.
using UnityEngine;
using UnityEngine.UI;

public static class Make
{
    /// <summary>
    /// Parented with worldPositionStays false, so the new object keeps its local defaults; it is
    /// switched off only after parenting.
    /// </summary>
    public static GameObject Object(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        // Object switches an inactive object off before AddComponent, so the component's Awake
        // waits until the object is first activated.
        return Object(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, bool active = true)
    {
        return Add<Text>(name, parent, active);
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        return Add<Image>(name, parent, active);
    }

    public static RectTransform Rect(string name, Transform parent)
    {
        // Adding a RectTransform replaces the plain Transform.
        return (RectTransform)Object(name, parent).AddComponent<RectTransform>();
    }

    public static T[] Blank<T>(int count) where T : UnityEngine.Object, new()
    {
        var items = new T[count];
        // Each item is named by its type and index; six sprites become "Sprite 0" to "Sprite 5".
        for (int i = 0; i < count; i++) items[i] = new T { name = typeof(T).Name + " " + i };
        return items;
    }
}
