// The host's part of Unity's event system for the play scene: an event trigger on a UI image. A tap
// calls the wired method while the image is enabled and a raycast target, on an active object of a
// shown canvas. Unity sends a tap to the topmost such image; the play scene shows one at a time.
using System;
using UnityEngine;
using UnityEngine.UI;

public class TapTarget : MonoBehaviour
{
    public Canvas canvas;
    public Action onTap;
    Image image;

    public static void Wire(Image image, Canvas canvas, Action onTap)
    {
        TapTarget t = image.gameObject.AddComponent<TapTarget>();
        t.image = image;
        t.canvas = canvas;
        t.onTap = onTap;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && image.enabled && image.raycastTarget && canvas.enabled) onTap();
    }
}
