// Stand-in for Unity's SceneManager (scenes registered by the host; loads take effect next frame).
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity's SceneManager also has GetActiveScene, build-index overloads and the sceneUnloaded
    /// and activeSceneChanged events; this stub has none of them.
    /// </summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount
        {
            get { return EngineCore.Scenes.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            EngineCore.SceneRecord r = EngineCore.Scenes[index];
            return new Scene(r.Handle, r.Name, r.Loaded);
        }

        public static Scene GetSceneByName(string name)
        {
            EngineCore.SceneRecord r = EngineCore.FindLoaded(name);
            return r == null ? new Scene(0, null, false) : new Scene(r.Handle, r.Name, true);
        }

        public static void LoadScene(string sceneName)
        {
            EngineCore.QueueLoad(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineCore.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineCore.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return EngineCore.QueueUnload(sceneName);
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, mode);
            }
        }
    }
}
