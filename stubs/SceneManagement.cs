// Stand-in for UnityEngine.SceneManagement: LoadScene takes effect at the end of the frame, and
// sceneLoaded is raised once the new scene's objects have had Awake and OnEnable.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                Engine.Run(() => handler(scene, LoadSceneMode.Single));
            }
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
