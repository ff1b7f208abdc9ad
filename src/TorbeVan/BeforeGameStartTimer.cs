using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorbeVan
{
    public class BeforeGameStartTimer : MonoBehaviour
    {
        public static BeforeGameStartTimer Instance;

        [SerializeField]
        private Text timerText;
        public bool isTimerRunning;

        private int totalSeconds = 3;

        public BeforeGameStartTimer()
        {
            Instance = this;
        }

        private void Start()
        {

        }

        /// <summary>Function to start the before game start timer.</summary>
        public void show()
        {
            gameObject.SetActive(true);
            // The object is activated first because a coroutine cannot start on an inactive
            // GameObject.
            StartCoroutine("StartTimer");
        }

        /// <summary>Function to hide the before game start timer.</summary>
        public void hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>Coroutine to count the timer and start the game after the specified time interval.</summary>
        IEnumerator StartTimer()
        {
            isTimerRunning = true;

            int counter = totalSeconds;
            while (counter > 0)
            {
                timerText.text = counter.ToString();

                // While paused the number holds and is rechecked once a second; unpaused, 3, 2 and
                // 1 each show for one second.
                if (!GameController.Instance.isPause)
                {
                    counter--;
                }

                yield return new WaitForSeconds(1);
            }

            // Deactivating stops this coroutine only at its next yield, so the lines below still
            // run.
            hide();
            GameController.Instance.StartGame();

            isTimerRunning = false;
        }
    }
}
