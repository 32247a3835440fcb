// Starts a scene for a test as the host does, with a fresh save folder and a fixed seed.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Play
{
    static bool registered;

    /// <summary>Loads the scene in a new save folder and returns that folder.</summary>
    public static string Start(int scene, string saveFolder = null)
    {
        saveFolder = saveFolder ?? Directory.CreateTempSubdirectory("save").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(1);
        if (!registered) Scenes.Register();
        registered = true;
        SceneManager.LoadScene(scene);
        return saveFolder;
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
    }
}
