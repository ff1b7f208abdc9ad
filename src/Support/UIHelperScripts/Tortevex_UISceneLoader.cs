using Support.Extensions;
using UnityEngine.SceneManagement;

namespace Support.UIHelperScripts
{
    /// <summary>
    /// Loads scenes for the UI; a restart loads the current scene again.
    /// </summary>
    public class Tortevex_UISceneLoader : Tortevex_GenericSingleton<Tortevex_UISceneLoader>
    {
        public void ReloadCurrentScene()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
