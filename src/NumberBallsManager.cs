/*
 * Shows a balls-left count in the Text on the same object, blanking it in moves-limit games.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberBallsManager : MonoBehaviour
{
    private Text ballsText;

    void Awake()
    {
        ballsText = GetComponent<Text>();
    }

    private void Start()
    {
        if (LevelManager.GameType.Equals(LevelManager.GameTypes.Moves_Limit))
        {
            ballsText.text = string.Empty;
        }
    }

    public void setBallsLeft(int ballsLeft)
    {
        // Negative counts are clamped for display, so -3 shows as 0.
        if (ballsLeft < 0)
        {
            ballsText.text = 0.ToString();
        }
        else
        {
            ballsText.text = ballsLeft.ToString();
        }
    }
}
