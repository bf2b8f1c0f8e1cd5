// Stand-in for the Unity engine (not the engine itself): scenes, built by the builders that the player registers.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; private set; }
        public GameObject[] GetRootGameObjects() { return Engine.Roots(this); }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.sLoaded.Count; } }
        public static Scene GetSceneAt(int index) { return Engine.sLoaded[index]; }

        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode) { Engine.QueueSceneOp(() => Engine.Load(name, mode == LoadSceneMode.Additive)); }

        public static bool UnloadScene(string name)
        {
            Engine.QueueSceneOp(() => Engine.Unload(name));
            // Unity's UnloadScene reports whether the scene was unloaded; this stub only queues
            // the unload and always answers true.
            return true;
        }
    }
}
