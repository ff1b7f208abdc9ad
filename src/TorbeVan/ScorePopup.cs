using UnityEngine;
using UnityEngine.UI;

namespace TorbeVan
{
    /// <summary>
    /// Pops a short text (points, "MISS", "TOO SLOW") over the field, then hides it after
    /// showTime seconds unless told to stay.
    /// </summary>
    public class ScorePopup : MonoBehaviour
    {
        [SerializeField] private Text popupText;
        public float showTime = 1f;

        public void Show(string text, Color color, bool stayOnScreen)
        {
            popupText.text = text;
            popupText.color = color;
            gameObject.SetActive(true);
            CancelInvoke("Hide");
            if (!stayOnScreen)
            {
                Invoke("Hide", showTime);
            }
        }

        void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
