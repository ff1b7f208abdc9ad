/*
 * Shows an integer that Update counts each frame toward the value last given to SetValue, which
 * sets it at once while the object is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorbeVan
{
    /// <summary>
    /// Counts the shown number toward the value set, over about half a second.
    /// </summary>
    public class TextValueLerp : MonoBehaviour
    {
        [SerializeField] private Text valueText;
        private float shownValue;
        private int targetValue;

        public void SetValue(int value)
        {
            targetValue = value;
            if (!gameObject.activeInHierarchy)
            {
                shownValue = value;
                valueText.text = value.ToString();
            }
        }

        void Update()
        {
            // Speed is twice the gap per second, at least 2; a gap of 100 starts at 200 per
            // second.
            shownValue = Mathf.MoveTowards(shownValue, targetValue, Mathf.Max(1f, Mathf.Abs(targetValue - shownValue)) * 2f * Time.deltaTime);
            valueText.text = Mathf.RoundToInt(shownValue).ToString();
        }
    }
}
