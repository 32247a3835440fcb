// Scene 0, the title: the logo, then the title with its moving fogs, and the "Sound" object.
using UnityEngine;

public static class TitleScene
{
    public static void Build()
    {
        var sound = Make.Add<AudioSource>("Sound", null);
        var manager = Make.Add<TitleManager>("TitleManager", null);
        manager.canvas_logo = Make.Object("canvas_logo", null);
        manager.canvas_title = Make.Object("canvas_title", null, false);
        manager.title_block = Make.Image("title_block", manager.canvas_title.transform);
        manager.fogs = Make.Rect("fogs", manager.canvas_title.transform);
        manager.fog_rect = new RectTransform[4];
        for (int i = 0; i < 4; i++)
        {
            manager.fog_rect[i] = Make.Rect("fog_rect" + i, manager.fogs);
            // The four fogs are stacked 900 apart upward, at y = 0, 900, 1800 and 2700 under the
            // fogs parent.
            manager.fog_rect[i].localPosition = new Vector3(0f, 900f * i, 0f);
        }
        manager.efx_wind = new AudioClip { name = "efx_wind" };
    }
}
