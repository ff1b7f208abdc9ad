/*
 * Shows streak progress toward a 2x or 3x multiplier as a fill bar. A ball marker sits at the fill
 * end, with target badges beside it. displayFor picks the bar sprite, fill stop and badges for a
 * streak step from 0 to 5, and shows or hides the vignette. The zoom speed, marker position and
 * right badge's scale and opacity all then follow from the chosen fill. All elements start hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using TorbeVan.MyUtils;

namespace TorbeVan
{
    public class PowerShot_progressBar : MonoBehaviour
    {
        [SerializeField]
        private Sprite sprt_redBall;
        [SerializeField]
        private Sprite sprt_2x;
        [SerializeField]
        private Sprite sprt_3x;
        [SerializeField]
        private Sprite sprtBar_2x;
        [SerializeField]
        private Sprite sprtBar_3x;
        [SerializeField]
        private Image progressBarImg_Bg;
        [SerializeField]
        private Image progressBarImg;
        [SerializeField]
        private Image multiplierImg;
        [SerializeField]
        private Image leftImg;
        [SerializeField]
        private Image rightImg;
        [SerializeField]
        private Zoomer multiplierZoomer;

        [SerializeField]
        private PowerShot_Vignette PowerShot_Vignette;

        public static PowerShot_progressBar Instance;

        /// <summary>
        /// Steps 1–3 fill the 2x bar to 0.35, 0.69 and 1. Steps 4–5 fill the 3x bar to 0.5 and 1.
        /// </summary>
        float stop_1 = 0.35f;
        float stop_2 = 0.69f;
        float stop_3 = 1f;
        float stop_4 = 0.5f;
        float stop_5 = 1f;
        int progressbar_length = 420; //It is the length for the bar in Rect Transform

        void Awake()
        {
            Instance = this;
        }
        void Start()
        {
            setState_allElements(false);
        }

        public void setState_allElements(bool state)
        {
            progressBarImg_Bg.gameObject.SetActive(state);
            progressBarImg.gameObject.SetActive(state);
            multiplierImg.gameObject.SetActive(state);
            leftImg.gameObject.SetActive(state);
            rightImg.gameObject.SetActive(state);
            rightImg.transform.localScale = Vector3.one;
        }

        void setMultiplierImagePositionForStop(float stop)
        {
            RectTransform rectTransform = multiplierImg.GetComponent<RectTransform>();
            // The marker's x is the fill fraction times the bar length. Step 1 puts it at 420 ×
            // 0.35 = 147.
            rectTransform.anchoredPosition = new Vector2(progressbar_length * stop, rectTransform.anchoredPosition.y);
        }

        #region Display on Progressbar
        public void displayFor(int multiplier)
        {
            // Steps above 5 leave the bar untouched. Any other value not matched by a case shows
            // every element with its previous sprites and fill.
            if (multiplier > 5)
                return;
            int timeToShow = 3;
            // Everything is first shown, with the right badge's scale reset, and each case then
            // hides what it does not use. The vignette is hidden so only steps 3–5 turn it back
            // on.
            setState_allElements(true);
            PowerShot_Vignette.hide();
            switch (multiplier)
            {
                case 0:
                    // KEEP THIS HIDE
                    setState_allElements(false);
                    break;

                case 1:
                    progressBarImg.fillAmount = stop_1;
                    progressBarImg.sprite = sprtBar_2x;
                    multiplierImg.sprite = sprt_redBall;
                    leftImg.gameObject.SetActive(false);
                    rightImg.sprite = sprt_2x;
                    // Since our requirement for this multiplier type is Zero, we might not require Vignette animation
                    break;

                case 2:
                    progressBarImg.fillAmount = stop_2;
                    progressBarImg.sprite = sprtBar_2x;
                    multiplierImg.sprite = sprt_redBall;
                    leftImg.gameObject.SetActive(false);
                    rightImg.sprite = sprt_2x;
                    // Since our requirement for this multiplier type is Zero, we might not require Vignette animation
                    break;

                case 3:
                    progressBarImg.fillAmount = stop_3;
                    progressBarImg.sprite = sprtBar_2x;
                    multiplierImg.sprite = sprt_2x;
                    leftImg.gameObject.SetActive(false);
                    rightImg.gameObject.SetActive(false);
                    PowerShot_Vignette.show(Utils.getColorFromHtmlString("#00DCFF00"), 1);
                    break;

                case 4:
                    progressBarImg.fillAmount = stop_4;
                    progressBarImg.sprite = sprtBar_3x;
                    multiplierImg.sprite = sprt_redBall;
                    leftImg.sprite = sprt_2x;
                    rightImg.sprite = sprt_3x;
                    PowerShot_Vignette.show(Utils.getColorFromHtmlString("#00DCFF00"), 1);
                    break;

                case 5:
                    progressBarImg.fillAmount = stop_5;
                    progressBarImg.sprite = sprtBar_3x;
                    multiplierImg.sprite = sprt_3x;
                    leftImg.gameObject.SetActive(false);
                    rightImg.gameObject.SetActive(false);
                    PowerShot_Vignette.show(Utils.getColorFromHtmlString("#FF9F0000"), 2);
                    break;

                case 6:
                    // Display for Power Shot
                    break;
            }

            // The pulse runs faster as the bar fills. Step 4 gives 3 × 0.5 = 1.5.
            multiplierZoomer.speed = timeToShow * progressBarImg.fillAmount;

            //Move Multiplier Image (Red Ball) to the position ended
            setMultiplierImagePositionForStop(progressBarImg.fillAmount);

            //Animate the x2/x3 to hide in the same time
            rightImg.transform.localScale = Vector3.one * 2 * progressBarImg.fillAmount;
            rightImg.setOpacity(progressBarImg.fillAmount);

            // Sprites were just swapped, so the images are resized to the new sprites' pixel
            // sizes.
            multiplierImg.SetNativeSize();
            leftImg.SetNativeSize();
        }
        #endregion
    }
}
