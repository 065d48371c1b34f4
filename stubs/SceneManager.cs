// Stand-in for Unity's scene management (UnityEngine.SceneManagement): a load takes every object of the
// scene away and builds the named one with the loader the host registered for it (none: an empty scene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName)
        {
            Debug.Log("LoadScene " + sceneName);
            Object.DestroyScene();
            activeScene = new Scene { name = sceneName };
            if (EngineHost.sceneLoaders.TryGetValue(sceneName, out var load)) load();
            EngineHost.StartPending();
        }
    }
}
