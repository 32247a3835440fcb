// Stand-in for the Unity engine: scene loads call the builders that the host registers.
// A load asked for during a frame happens when that frame ends.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        /// <summary>Registers the builder of a scene, as the build settings list a scene file.</summary>
        public static void AddScene(int buildIndex, string name, Action builder)
        {
            if (buildIndex >= 0) names[buildIndex] = name;
            builders[name] = builder;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(names[sceneBuildIndex], LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.Load(() => Load(sceneName, mode));
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Engine.Unload(null);
                operations.Clear();
            }
            Engine.Build(sceneName, builders[sceneName], mode == LoadSceneMode.Additive);
        }

        /// <summary>Loads in the background: progress stops at 0.9 until allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneName = names[sceneBuildIndex], mode = mode };
            operations.Add(op);
            return op;
        }

        public static bool UnloadScene(string sceneName)
        {
            Engine.Unload(sceneName);
            return true;
        }

        internal static void Progress(float dt)
        {
            foreach (AsyncOperation op in new List<AsyncOperation>(operations))
            {
                op.progress = Mathf.Min(0.9f, op.progress + dt * 0.9f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    operations.Remove(op);
                    Engine.Load(() =>
                    {
                        Load(op.sceneName, op.mode);
                        op.progress = 1f;
                        op.isDone = true;
                    });
                }
            }
        }
    }
}
