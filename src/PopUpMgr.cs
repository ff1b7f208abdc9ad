using UnityEngine;

/// <summary>
/// The pop-up panel: hiding it deactivates its object.
/// </summary>
public class PopUpMgr : MonoBehaviour
{
    public void HidePopUp()
    {
        gameObject.SetActive(false);
    }
}
