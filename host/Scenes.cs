// The host's build settings: the builder of each scene, by index and name.
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene(0, "title", TitleScene.Build);
        SceneManager.AddScene(1, "loading", LoadingScene.Build);
        SceneManager.AddScene(2, "menu", MainMenuScene.Build);
        SceneManager.AddScene(3, "play", PlayScene.Build);
        SceneManager.AddScene(-1, "ending", EndingScene.Build);
    }
}
