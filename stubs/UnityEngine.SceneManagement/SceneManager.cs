// Stand-in for UnityEngine.SceneManagement and UnityEngine.AsyncOperation (Unity engine): loading a
// scene asks the engine stand-in to destroy the scene's objects (except those kept by
// DontDestroyOnLoad) and run the builder that the host registered under that name, at the end of
// the frame. An async load reports 0.9 until allowSceneActivation is set.
using UnityEngine;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly string sceneName;
        bool activate, done;
        internal AsyncOperation(bool done) { this.done = done; }
        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }
        public bool allowSceneActivation
        {
            get => activate;
            set { if (value && !activate) Engine.RequestScene(sceneName, () => done = true); activate = value; }
        }
        public float progress => done ? 1f : 0.9f;
        public bool isDone => done;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => new AsyncOperation(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
