// Stand-in for the engine's scene loading (UnityEngine.SceneManagement): loads take effect at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>The scenes' names by build index, set by the host; without one a scene's name is its index.</summary>
        public static string[] sceneNames;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        internal static void Reset()
        {
            sceneLoaded = null;
            active = Make(0);
        }

        static Scene Make(int index) => new Scene
        {
            buildIndex = index,
            name = sceneNames != null && index < sceneNames.Length ? sceneNames[index] : index.ToString()
        };

        internal static void Activate(int index)
        {
            active = Make(index);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
