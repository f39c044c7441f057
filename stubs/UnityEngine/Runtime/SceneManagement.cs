// Stand-in for UnityEngine.SceneManagement: the active scene and (async) scene loads that the host's scene builder fills.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => SceneManager.NameOf(buildIndex);
        public bool isLoaded => buildIndex >= 0 && buildIndex == SceneManager.activeIndex;
        public bool IsValid() => buildIndex >= 0;
    }

    public static class SceneManager
    {
        // Host side: builds a scene's objects for a build index; the build-index -> name table.
        public static Action<int> sceneBuilder;
        public static string[] sceneNames = new string[0];
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static int activeIndex = -1;
        internal static string NameOf(int index) => index >= 0 && index < sceneNames.Length ? sceneNames[index] : "";
        internal static void RaiseLoaded() { try { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); } catch (Exception e) { Debug.LogException(e); } }
        static int IndexOf(string sceneName)
        {
            int i = Array.IndexOf(sceneNames, sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }

        public static int sceneCountInBuildSettings => sceneNames.Length;
        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.QueueLoad(sceneBuildIndex, false);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { int i = IndexOf(sceneName); if (i >= 0) LoadScene(i); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.QueueLoad(sceneBuildIndex, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { int i = IndexOf(sceneName); return i >= 0 ? LoadSceneAsync(i) : null; }
    }
}
