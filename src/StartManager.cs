/*
 * Drives the start menu. Its buttons load the gameplay or tutorial scene through SceneManager,
 * playing the shared button sound first, and the game button also stores the typed session length.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartManager : MonoBehaviour
{
    public GameObject StartButtonGameObj;
    public InputField sessionTimeInputField;
    // Start is called before the first frame update

    void Start()
    {
        // Only in the first build scene, the start button stays disabled while the FirstTime key
        // is absent.
        if ((SceneManager.GetActiveScene().buildIndex == 0) && (!PlayerPrefs.HasKey("FirstTime")))
        {
            StartButtonGameObj.GetComponent<Button>().interactable = false;
        }
    }

    public void LoadGameScene()
    {
        StoreNewSessionMaxTime();
        AudioManagar.instance.PlayButtonSound();
        SceneManager.LoadScene("GamePlay");

    }

    public void LoadToturialScene()
    {
        AudioManagar.instance.PlayButtonSound();
        SceneManager.LoadScene("TutorialScene");
    }

    /// <summary>
    /// Text such as 90 stores 90, while empty or non-numeric text stores -1.
    /// </summary>
    public void StoreNewSessionMaxTime()
    {
        int sessionTime;
        if (int.TryParse(sessionTimeInputField.text, out sessionTime))
        {
            PlayerPrefs.SetInt("MaxSessionTime", sessionTime);
        }
        else
        {
            PlayerPrefs.SetInt("MaxSessionTime", -1);
        }
    }


}
