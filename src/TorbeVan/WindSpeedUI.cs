/*
 * Shows wind strength as up to three arrows plus a label. The sign of the value flips the whole
 * group to show direction.
 */
using UnityEngine;

namespace TorbeVan
{
    public class WindSpeedUI : MonoBehaviour
    {
        public Transform arrowParent, arrow_1, arrow_2, arrow_3, windText;

        private void Awake()
        {

        }

        void disableAllArrows()
        {
            windText.gameObject.SetActive(false);
            arrow_1.gameObject.SetActive(false);
            arrow_2.gameObject.SetActive(false);
            arrow_3.gameObject.SetActive(false);
        }

        /// <summary>
        /// Wind speed can be 1,2 or 3 than set the arrowlevels
        /// </summary>
        public void setSpeed(int speed)
        {
            // For example, -2 shows the label and two arrows at normal scale, and 3 shows all
            // three arrows with the group scaled by -1. A value of 0 hides everything, and
            // anything beyond ±3 shows three arrows.
            int level = Mathf.Abs(speed);
            arrowParent.localScale = Vector3.one;
            disableAllArrows();
            if (level >= 1)
            {
                windText.gameObject.SetActive(true);
                arrow_1.gameObject.SetActive(true);
            }
            if (level >= 2)
            {
                arrow_2.gameObject.SetActive(true);
            }
            if (level >= 3)
            {
                arrow_3.gameObject.SetActive(true);
            }
            if(speed > 0)
            {
                arrowParent.localScale = -Vector3.one;
            }
        }
    }
}
