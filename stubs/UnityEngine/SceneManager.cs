// Stand-in for UnityEngine.SceneManagement: scenes by name. A load destroys every object that
// DontDestroyOnLoad did not keep; the host puts the new scene's objects in place on sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static Scene s_Active = new Scene("");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }

        // As in Unity, the load takes place at the start of the next frame.
        public static void LoadScene(string sceneName) { Host.s_PendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { m_Scene = sceneName };
            Host.s_PendingAsync = op;
            return op;
        }

        internal static void Activate(string name)
        {
            s_Active = new Scene(name);
            if (sceneLoaded != null) sceneLoaded(s_Active, LoadSceneMode.Single);
        }
    }
}
