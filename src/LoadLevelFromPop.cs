/*
 * Hides the popup through its manager, then loads the game scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevelFromPop : MonoBehaviour
{
    public PopUpMgr popUpMgr;

    public void loadlevel()
    {
        popUpMgr.HidePopUp();
        SceneManager.LoadScene("05 Game Scene");
    }
}
