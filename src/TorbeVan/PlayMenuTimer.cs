/*
 * Each frame writes GameController.timeTrialTime as minutes and seconds, so 125.4 seconds gives
 * mins 2 and secs 5 and shows as 02:05.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorbeVan
{
    public class PlayMenuTimer : MonoBehaviour
    {
        #region Private Variables
        [SerializeField] private Text timerText;
        #endregion

        #region UnityMethods
        void Update()
        {
            float time = GameController.Instance.timeTrialTime;
            int mins = (int)Mathf.Floor(time / 60);
            int secs = Mathf.RoundToInt(time % 60);
            timerText.text = mins.ToString("00") + ":" + secs.ToString("00");
        }
        #endregion
    }
}
