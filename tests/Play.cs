// Starts a scene for a test as the host does, with a fresh save folder and a fixed seed.
using System;
using System.Collections.Generic;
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

    /// <summary>Starts the play in English outside the tutorial, from the save the menu writes (edited), or none.</summary>
    public static void StartPlay(Action<DataManager_MainScene> save = null)
    {
        LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
        TutorialManager_PlayScene.ifTutorial = false;
        string folder = null;
        if (save != null)
        {
            folder = Start(2);
            Run("wait 0.04");
            save(DataManager_MainScene.current);
            DataManager_MainScene.current.Save();
        }
        Start(3, folder);
        Run("wait 0.04");
    }

    /// <summary>The tap command on the screen pixel over a world point, seen from the camera.</summary>
    public static string TapAt(Vector3 world)
    {
        Camera cam = Camera.main;
        float unit = 2f * cam.orthographicSize / cam.pixelHeight;
        Vector3 d = world - cam.transform.position;
        return FormattableString.Invariant($"tap {360f + d.x / unit} {640f + d.y / unit}");
    }

    /// <summary>The living people: men and women on active objects.</summary>
    public static List<HG> Living()
    {
        return HGManager.current.getHG.FindAll(h => h.gameObject.activeInHierarchy && (h.gameObject.layer == (int)LAYERS.MALE || h.gameObject.layer == (int)LAYERS.FEMALE));
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
    }
}
