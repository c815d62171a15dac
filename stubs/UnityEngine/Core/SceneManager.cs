// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene) and UnityEngine.AsyncOperation (Unity engine, not
// rebuilt here). A scene is the builder the host registered with Host.RegisterScene(name, build). Loading destroys
// every object not kept by DontDestroyOnLoad, then runs the builder. LoadScene inside a frame loads at the end of the
// frame, outside a frame at once. LoadSceneAsync reaches progress 0.9 at the end of the next frame and stays there
// until allowSceneActivation; the scene then loads at the end of that frame (progress 1, isDone). activeSceneChanged
// is raised after the new scene's objects had Awake/OnEnable.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new() { name = Host.sceneName };

        internal static void RaiseChanged(string from, string to) =>
            activeSceneChanged?.Invoke(new Scene { name = from }, new Scene { name = to });

        internal static void ClearHandlers() => activeSceneChanged = null;

        public static void LoadScene(string sceneName)
        {
            if (!Host.HasScene(sceneName)) return;
            if (Host.inFrame) Host.pendingScene = sceneName;
            else Host.LoadNow(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Host.HasScene(sceneName)) return null;
            var op = new AsyncOperation { scene = sceneName, frame = Time.frameCount };
            Host.ops.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal int frame;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
