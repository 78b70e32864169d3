// Stand-in for Unity's UnityEngine.SceneManagement: one scene is open at a time; a load asked for
// during a frame happens after it (see Engine.Frame). Scene is a class here, not a struct.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();

        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public GameObject[] GetRootGameObjects()
        {
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.activeScene == null ? 0 : 1;

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static Scene GetSceneAt(int index)
        {
            return Engine.activeScene;
        }

        // Loading the scene that is open reloads it.
        public static void LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
