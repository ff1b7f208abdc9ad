/*
 * Slides a RectTransform toward anchored (0,0) to show it, or toward a position given by the
 * caller to hide it, and deactivates it when a hide finishes. It works like MenuPanels but keeps
 * its current position when showing and has no hook. PlayMenuPanel uses it for the tutorial panel.
 */
using UnityEngine;
using System.Collections;
namespace TorbeVan
{
    public class MovePanelLerp : MonoBehaviour
    {
        #region PRIVATE_VARIABLES

        private RectTransform rt;
        private Vector2 anchoredPos;
        private Vector2 targetAnchoredPos;
        private bool isHide;
        #endregion

        #region UNITY_CALLBACKS
        void Awake()
        {
            rt = GetComponent<RectTransform>();
        }
        #endregion

        #region PUBLIC_METHODS
        public void ShowMenu()
        {
            // Restarting by name cancels any slide still in progress, so the latest show or hide
            // wins.
            StopCoroutine("MoveAnim");
            gameObject.SetActive(true);
            targetAnchoredPos = new Vector2(0, 0);
            isHide = false;
            StartCoroutine("MoveAnim");
        }

        public void HideMenu(Vector2 targetPos)
        {
            StopCoroutine("MoveAnim");
            targetAnchoredPos = targetPos;
            isHide = true;
            StartCoroutine("MoveAnim");
        }
        #endregion

        #region PRIVATE_METHODS
        IEnumerator MoveAnim()
        {
            float t = 0;

            // Eases from the current position each frame and reaches the target after about one
            // second of accumulated time.
            while (t <= 1f)
            {
                t += Time.deltaTime;
                rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, targetAnchoredPos, t);
                yield return null;
            }
            if (isHide)
            {
                gameObject.SetActive(false);
            }
        }
        #endregion

        #region COROUTINES

        #endregion

    }
}
