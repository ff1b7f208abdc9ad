using DG.Tweening;
using Support.Extensions;
using UnityEngine;

namespace Support.UIHelperScripts
{
    /// <summary>
    /// The loading screen shown while the game waits for its session.
    /// </summary>
    public class Tortevex_UILoader : Tortevex_GenericSingleton<Tortevex_UILoader>
    {
        public CanvasGroup Loader;

        public void StartLoader()
        {
            Loader.alpha = 1f;
            Loader.Activate();
        }

        // With fade the loader fades out before it hides; otherwise it hides at once.
        public void StopLoader(bool fade)
        {
            if (fade)
                Loader.DOFade(0f, 0.3f).OnComplete(() => Loader.Deactivate());
            else
                Loader.Deactivate();
        }
    }
}
