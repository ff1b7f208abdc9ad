/*
 * Shows on the end screen the result string stored under SessionResult in PlayerPrefs, or a fixed
 * notice when no result has been saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndManagar : MonoBehaviour
{
    public Text displayResult;
    // Start is called before the first frame update
    void Start()
    {
        string resultText;
        if (!PlayerPrefs.HasKey("SessionResult"))
        {
            resultText = "Final score is not assigned";
        }
        else
        {
            resultText = PlayerPrefs.GetString("SessionResult");
        }

        displayResult.text = resultText;
    }


}
