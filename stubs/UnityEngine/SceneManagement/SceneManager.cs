// Stand-in for the Unity engine's SceneManager and Scene: loads the scenes the host registered (see EngineHost).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => EngineHost.activeScene;

        // Applied at the end of the current frame.
        public static void LoadScene(string sceneName)
        {
            int i = IndexOf(sceneName);
            if (i >= 0) EngineHost.pendingLoad = i;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < EngineHost.scenes.Count) EngineHost.pendingLoad = sceneBuildIndex;
            else Debug.LogError("Scene with build index " + sceneBuildIndex + " is not registered");
        }

        internal static int IndexOf(string sceneName)
        {
            int i = EngineHost.scenes.FindIndex(s => s.name == sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' is not registered");
            return i;
        }
    }
}
