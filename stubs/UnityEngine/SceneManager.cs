// Stand-in for Unity's SceneManager: a load takes effect at the start of the next frame; scene contents come from sceneLoaded handlers.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene("");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new SceneLoad(sceneName);
            EngineLoop.operations.Add(op);
            return op;
        }

        internal static void ResetState() => active = new Scene("");

        // Every root object not marked DontDestroyOnLoad ends (OnDisable/OnDestroy), then sceneLoaded is raised.
        private static void Switch(string sceneName)
        {
            foreach (GameObject g in EngineLoop.objects.ToArray())
                if (!g.destroyed && (object)g.transform.parentT == null && !g.dontDestroy) EngineLoop.DestroyNow(g);
            EngineLoop.Purge();
            active = new Scene(sceneName);
            try
            {
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
            }
        }

        private sealed class SceneLoad : AsyncOperation
        {
            private readonly string scene;

            internal SceneLoad(string scene) { this.scene = scene; }

            // Held at 0.9 while allowSceneActivation is false, as Unity does.
            internal override bool Tick()
            {
                progress = 0.9f;
                if (!allowSceneActivation) return false;
                Switch(scene);
                return base.Tick();
            }
        }
    }
}
