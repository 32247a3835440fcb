// The host example: it does the part of Unity's player. It registers a builder for each scene, loads
// scene 0 (or the one --scene names), and plays frames from the commands it reads, one a line.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        int scene = 0;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            if (args[i] == "--scene") scene = int.Parse(args[i + 1]);
        }
        bool running = true;
        Application.quitting += () => running = false;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Application.Run(Application.frameTime);
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
