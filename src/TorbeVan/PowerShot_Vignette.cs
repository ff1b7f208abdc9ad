using UnityEngine;
using UnityEngine.UI;

namespace TorbeVan
{
    /// <summary>
    /// The screen-edge glow of the multiplier streak: shown in a colour at a level (1 for 2x, 2 for
    /// 3x), hidden otherwise.
    /// </summary>
    public class PowerShot_Vignette : MonoBehaviour
    {
        [SerializeField] private Image vignetteImg;
        public int level;

        public void show(Color color, int level)
        {
            this.level = level;
            vignetteImg.color = color;
            gameObject.SetActive(true);
        }

        public void hide()
        {
            level = 0;
            gameObject.SetActive(false);
        }
    }
}
