// Stand-in for the Unity engine's old image effect that turns the screen grey: a placeholder switched on and off.
public class GrayscaleEffect : UnityEngine.MonoBehaviour
{
}
