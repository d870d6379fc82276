// Stand-in for the Unity engine: scenes (a name, loaded by name or build index; loading drops the scene's objects at the end of the frame).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> buildScenes = new List<string>();
        internal static Scene active = new Scene { name = "" };
        static string pending;

        /// <summary>Raised after a load, once the old scene's objects are gone: the host makes the new scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index -1");
                return;
            }
            pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count)
            {
                Debug.LogError($"Scene with build index: {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = buildScenes[sceneBuildIndex];
        }

        internal static void Reset()
        {
            buildScenes.Clear();
            active = new Scene { name = "" };
            pending = null;
            sceneLoaded = null;
        }

        internal static void SetActive(string name) => active = new Scene { name = name };

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (var go in Engine.SceneObjects().Where(g => g.transform.parent == null && !g.kept)) Engine.DestroyNow(go);
            SetActive(name);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
