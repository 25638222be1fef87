// Stand-in for UnityEngine.SceneManagement (Unity is not on this machine): LoadScene destroys the root
// scene objects, then lets the host build the named scene (Host.SceneBuilder) and raises sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            Host.DestroySceneObjects();
            if (Host.SceneBuilder != null)
                Host.SceneBuilder(sceneName);
            if (sceneLoaded != null)
                sceneLoaded(new Scene(), LoadSceneMode.Single);
        }
    }
}
