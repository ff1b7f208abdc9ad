/*
 * Animates a swipe hint by showing one arrow object at a time. It advances every timeGap seconds
 * and holds the last arrow 0.5 s before wrapping to the first.
 */
using UnityEngine;

namespace TorbeVan
{
    public class FlickTheBall : MonoBehaviour
    {
        public GameObject[] arrows;
        public float timeGap = 0.2f;
        float timeAccumulator;
        int currentArrowID;

        void Start()
        {
            timeAccumulator = timeGap;
        }

        void Update()
        {
            timeAccumulator -= Time.deltaTime;
            if (timeAccumulator <= 0)
            {
                timeAccumulator = timeGap;
                currentArrowID++;
                hideAllArrows();
                // The increment comes before the modulo, so the first arrow shown is index 1. With
                // 4 arrows the order is 1, 2, 3 (held 0.5 s), 0, 1 and so on.
                int index = currentArrowID % arrows.Length;
                if (index == arrows.Length - 1) // Increment extra gap for outro frame
                {
                    timeAccumulator = 0.5f;
                }
                arrows[index].SetActive(true);
            }
        }

        void hideAllArrows()
        {
            foreach(GameObject arrow in arrows)
            {
                arrow.SetActive(false);
            }
        }
    }
}
