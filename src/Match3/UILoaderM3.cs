using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Match3
{
    /// <summary>
    /// The loading screen shown between levels, with a line of text.
    /// </summary>
    public class UILoaderM3 : GenericSingleton<UILoaderM3>
    {
        public CanvasGroup Loader;
        public Text LoaderText;

        public void StartLoader()
        {
            Loader.alpha = 1f;
            Loader.Activate();
        }

        public void SetText(string text)
        {
            Debug.Log("Loader: " + text);
            LoaderText.SetText(text);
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
