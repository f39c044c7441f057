// Stand-in for UnityEngine.SceneManagement: the active scene and (async) scene loads that the host's scene builder fills.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => SceneManager.NameOf(buildIndex);
    }

    public static class SceneManager
    {
        // Host side: builds a scene's objects for a build index; the build-index -> name table.
        public static Action<int> sceneBuilder;
        public static string[] sceneNames = new string[0];
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static int activeIndex = -1;
        internal static string NameOf(int index) => index >= 0 && index < sceneNames.Length ? sceneNames[index] : "";

        internal static void RaiseLoaded()
        {
            try
            {
                sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.QueueLoad(sceneBuildIndex, false);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.QueueLoad(sceneBuildIndex, true);
    }
}
