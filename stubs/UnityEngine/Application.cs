// Stand-in for Unity's Application: paths, version and quit request; persistentDataPath is UNITY_PERSISTENT_DATA_PATH or a temp folder.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        private static string m_PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (m_PersistentDataPath == null)
                    m_PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "unity-persistent");
                Directory.CreateDirectory(m_PersistentDataPath);
                return m_PersistentDataPath;
            }
            // This stub lets code set the path, dataPath and version; in Unity all three are
            // read-only.
            set => m_PersistentDataPath = value;
        }

        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static string version { get; set; } = "1.0.0";

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineLoop.quitRequested = true;

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }
}
