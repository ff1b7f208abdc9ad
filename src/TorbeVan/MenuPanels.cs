/*
 * Base class for full-screen menu panels that slide vertically between anchored y 0 and y 2436.
 * ShowMenu and HideMenu set a target and restart the MoveAnim coroutine. MoveAnim first calls the
 * virtual moveAnimInitiated hook that subclasses override, then eases toward the target and
 * deactivates the panel after a hide.
 */
using UnityEngine;
using System.Collections;
namespace TorbeVan
{
    public class MenuPanels : MonoBehaviour, ICanvasUIListener
    {
        #region PRIVATE_VARIABLES

        private RectTransform rt;
        private Vector2 anchoredPos;
        private Vector2 targetAnchoredPos;
        #endregion
        public bool isHide;
        #region UNITY_CALLBACKS

        #endregion

        #region PUBLIC_METHODS
        public void ShowMenu()
        {
            if (!rt)
            {
                rt = GetComponent<RectTransform>();
            }
            StopCoroutine("MoveAnim");
            // Snaps to the hidden position, then toggles the object off and on so that OnDisable
            // and OnEnable run again even if the panel was already active.
            rt.anchoredPosition = new Vector2(0, 2436);
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            targetAnchoredPos = new Vector2(0, 0);
            isHide = false;
            StartCoroutine("MoveAnim");
        }

        /// <summary>
        /// rt is cached only in ShowMenu, so ShowMenu must have run at least once before HideMenu.
        /// </summary>
        public void HideMenu()
        {
            StopCoroutine("MoveAnim");
            targetAnchoredPos = new Vector2(0, 2436);
            isHide = true;
            StartCoroutine("MoveAnim");
        }
        #endregion

        #region PRIVATE_METHODS
        IEnumerator MoveAnim()
        {
            moveAnimInitiated(isHide);

            float t = 0;

            // t accumulates seconds and each frame lerps from the current position, so motion
            // starts fast and ends on the target once t passes 1, after about a second. At 60 fps
            // the first frame covers about 1.7% of the 2436-unit distance, roughly 40 units.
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

        public virtual void moveAnimInitiated(bool isHiding)
        {

        }

        public void BackClicked()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.MainMenu);
        }
		#endregion

		#region ButtonCallbacks
		public void ShowLeaderBoards () {
			print ("Devon === ShowLeaderBoards");
			// Uses Unity's Social API to open the platform leaderboard UI.
			Social.ShowLeaderboardUI();
		}

		public void ShowAchievements () {
			print ("Devon === ShowAchievements");
			Social.ShowAchievementsUI ();
		}

		public void ShowShop () {
			CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Shop);
		}
		#endregion
	}
}
