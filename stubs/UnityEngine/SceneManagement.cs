// Stand-in for the Unity engine: SceneManager, Scene and AsyncOperation; scenes are the builders registered with Host.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int index;

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        /// <summary>
        /// Only Single exists here; Unity also has Additive.
        /// </summary>
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Host.active;

        //done at the end of the frame
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Host.SceneIndex(sceneName));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { index = sceneBuildIndex };
            Host.loads.Add(op);
            return op;
        }

        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

        internal static void Clear() => sceneLoaded = null;
    }
}
