using UnityEngine.SceneManagement;

public class SceneManagerUtil
{
    /// <summary>
    /// Unloads the scene only when it is loaded; callers unload several scenes in a row, most of
    /// them not loaded, and those are left alone.
    /// </summary>
    public static void UnloadScene(string sceneName)
    {
        if (SceneManager.GetSceneByName(sceneName).isLoaded)
        {
            SceneManager.UnloadSceneAsync(sceneName);
        }
    }
}
