// Stand-in for the game engine's scene loading: scenes are builders that the host registers by name; a load
// destroys the old scene's objects a frame after it is asked for and builds the new one. It is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static AsyncOperation loading;
        static string loadingName;

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return null;
            }
            loadingName = sceneName;
            return loading = new AsyncOperation();
        }

        internal static void Step()
        {
            if (loading == null)
                return;
            if (loading.progress < 0.9f)
            {
                loading.progress = 0.9f;
                return;
            }
            AsyncOperation done = loading;
            loading = null;
            Engine.UnloadAll();
            Engine.Build(builders[loadingName]);
            done.progress = 1;
            done.isDone = true;
        }

        internal static void Reset()
        {
            builders.Clear();
            loading = null;
        }
    }
}
