/*
 * Counts down a three-minute round once EnableTimer is called, shows the time left each second,
 * and ends the game as out of time at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour
{
    public static TimerScript Instance;

    const int totalTime = 180;
    int currentTime;
    public Text timerText;

    private void Awake() {
        Instance = this;
    }

    public void EnableTimer() {
        currentTime = totalTime;
        timerText = GetComponent<Text>();
        // Each call starts another coroutine over the same currentTime.
        StartCoroutine(timer());
    }

    IEnumerator timer() {
        while (currentTime > 0) {
            timerText.text = GetTimerText(currentTime);
            yield return new WaitForSeconds(1);
            currentTime--;
        }
        TSUIManager.Instance.GameOver(Session.DALVORIXGameEndReason.OUT_OF_TIME, "OUT OF TIME");
    }

    string GetTimerText(int time) {
        // Formats as minutes and zero-padded seconds: 125 gives 2:05.
        int min = time / 60;
        int sec = time % 60;
        return min + ":" + sec.ToString("D2");
    }
}
