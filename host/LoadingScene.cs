// Scene 1, loading: the bar that fills while the next scene loads, and the tap text.
using UnityEngine;

public static class LoadingScene
{
    public static void Build()
    {
        var canvas = Make.Object("canvas_loading", null);
        var manager = Make.Add<LoadingManager>("LoadingManager", null);
        manager.loadingBar_inside = Make.Image("loadingBar_inside", canvas.transform);
        manager.loadingBar_inside.fillAmount = 0f;
        manager.loading_anim = Make.Add<Animator>("loading_anim", canvas.transform);
        manager.tap_text = Make.Text("tap_text", canvas.transform, false);
    }
}
