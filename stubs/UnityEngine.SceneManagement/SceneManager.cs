// Stand-in for UnityEngine.SceneManagement and UnityEngine.AsyncOperation (Unity engine): loading a
// scene asks the engine stand-in to destroy the scene's objects (except those kept by
// DontDestroyOnLoad) and run the builder that the host registered under that name, at the end of
// the frame. An async load's progress reaches 0.9 in half a second, and the
// scene switches once allowSceneActivation is set.
using UnityEngine;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        // 読み込みにかかる時間（この間に progress が 0.9 まで進む）
        const float LoadSeconds = 0.5f;
        readonly string sceneName;
        readonly float startTime = Time.unscaledTime;
        bool activate, done;
        internal AsyncOperation(bool done) { this.done = done; }
        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }
        public bool allowSceneActivation
        {
            get => activate;
            set { if (value && !activate) Engine.RequestScene(sceneName, () => done = true); activate = value; }
        }
        public float progress => done ? 1f : Mathf.Min(0.9f, (Time.unscaledTime - startTime) / LoadSeconds * 0.9f);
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
