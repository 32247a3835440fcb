// Stand-in for the Unity engine: a scene loading in the background.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;
        internal SceneManagement.LoadSceneMode mode;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }
}
