// The "ending" scene: a blank placeholder for the ending animation that the play scene loads on top of itself.
using UnityEngine;

public static class EndingScene
{
    public static void Build()
    {
        new GameObject("ending");
    }
}
