/*
 * Scales the UI canvas to the screen width against a 1080-pixel base (a 1440-pixel width gives
 * 1.333) and stretches each background child to the canvas size.
 */
using UnityEngine;
using UnityEngine.UI;

public class TSMultiResolutionFix : MonoBehaviour
{
    public CanvasScaler scaler;
    public Transform bgUI;

    void Start() {
        float ratio = (float)Screen.width / 1080;
        scaler.scaleFactor = ratio;
        for(int i=0;i< bgUI.childCount; i++) {
            RectTransform rect = bgUI.GetChild(i).GetComponent<RectTransform>();
            rect.sizeDelta = scaler.GetComponent<RectTransform>().sizeDelta;
        }
    }
}
