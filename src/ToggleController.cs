using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;



public class ToggleController : MonoBehaviour, IPointerClickHandler {
    /* 
     * Method that is called when we click on the object that has the component
     * */
    public void OnPointerClick(PointerEventData data) {
    }


    public void SetMusic(bool b) {

    }

    /// <summary>
    /// Stored as 1 for on and 0 for off under "Sounds"; readers must use the same key.
    /// </summary>
    public void SetSounds(bool b) {
        if (b) {
            PlayerPrefs.SetInt("Sounds", 1);
        } else {
            PlayerPrefs.SetInt("Sounds", 0);
        }
    }
}
