/*
 * Adjusts the camera's field of view with LeanTween tweens. It zooms to the start value when play
 * begins, widens to 60 on game over, and refits to the puzzle's current height through
 * ResetCamera.
 */
using UnityEngine;

public class TSCameraScript : MonoBehaviour
{
    float yPos;
    float size;

    void Start() {
        yPos = 26;
        size = 36;
    }

    public void ResetCamera() {
        // For currentHeight 3, targetHeight is 4, the second child is raised to y 8, and the field
        // of view is tweened toward 4*2+36 = 44. yPos and size stay 0 until Start runs.
        float targetHeight = TSPuzzleManager.Instance.currentHeight + 1;
        float targetYPos = (targetHeight * 0.5f) + yPos;
        float targetSize = (targetHeight * 2) + size;

        transform.GetChild(1).position = new Vector3(transform.GetChild(1).position.x, targetHeight * 2, transform.GetChild(1).position.z);

        if (targetYPos != transform.position.y && targetSize != GetComponent<Camera>().fieldOfView) {
            LeanTween.value(GetComponent<Camera>().fieldOfView, targetSize, 0.5f).setOnUpdate((float val) => {
                GetComponent<Camera>().fieldOfView = val;
            });
        }
    }
    public void GameStartTween() {
        LeanTween.value(GetComponent<Camera>().fieldOfView, size, 3f).setOnUpdate((float val) => {
            GetComponent<Camera>().fieldOfView = val;
        }).setEaseOutQuint();
    }

    public void GameOverTween() {
        LeanTween.value(GetComponent<Camera>().fieldOfView, 60, 3f).setOnUpdate((float val) => {
            GetComponent<Camera>().fieldOfView = val;
        }).setEaseOutQuint();
    }

}
