/*
 * Pause screen buttons. Pause and Back call into GameController to pause and resume, Quit ends the
 * session, and the other buttons switch the CanvasUIController state. setPauseTime lets other code
 * show the remaining pause time as text.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TorbeVan
{
    public class PausePanel : MenuPanels
    {
        #region PRIVATE_VARIABLES

        [SerializeField] private Animator shopAnim;
        [SerializeField] private GameObject exclaimation;
        [SerializeField] private Text pauseRemainingTime;
        #endregion

        #region PUBLIC_VARIABLES
        #endregion

        #region UNITY_CALLBACKS
        #endregion

        #region PUBLIC_METHODS
        private void OnEnable()
        {

        }

        public void Pause()
        {
            GameController.Instance.Pause();
        }

        public void Back()
        {
            // The game is resumed before the canvas returns to the Playing state.
            GameController.Instance.UnPause();
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Playing);

        }

        public void Quit()
        {
            // The mode is ended with the reason USER_QUIT and the game-over calls are made before
            // Session.Instance.Quit runs.
            GameController.Instance.EndMode("Game ended by player.", Session.DALVORIXGameEndReason.USER_QUIT, false);
            GameController.Instance.DALVORIXCallsOnGameOver(false);
            Session.Instance.Quit();
        }

        public void GameMode()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.GameModes);

        }

        public void Shop()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Shop);
        }
        public void setPauseTime(string remainingTime)
        {
            pauseRemainingTime.text = remainingTime;
        }
        #endregion



        #region PRIVATE_METHODS

        #endregion

        #region COROUTINES

        #endregion


    }
}
