/*
 * Main menu panel. When enabled, it starts the menu commentary, the cinematic camera and the
 * GameController menu hook, each only if that singleton exists. When it slides out, it turns the
 * cinematic camera off. Its buttons either select game mode 0 and start play, open other canvas
 * states, or quit.
 */
using UnityEngine;
namespace TorbeVan
{
    public class MainMenuPanel : MenuPanels
    {
        #region PRIVATE_VARIABLES

        #endregion

        #region UNITY_CALLBACKS
        [SerializeField]
        void OnEnable()
        {
            if (GameController.Instance)
            {
                GameController.Instance.audioController.PlayStartComm();
            }
            if (CinematicCamera.Instance)
            {
                CinematicCamera.Instance.activate();
            }
            if (GameController.Instance)
            {
                GameController.Instance.showMenuScreenCalled();
            }
        }

        public override void moveAnimInitiated(bool isHiding)
        {
            if (isHiding)
            {
                // Called from MenuPanels.MoveAnim when the hide slide begins; unlike OnEnable,
                // this assumes CinematicCamera.Instance exists.
                CinematicCamera.Instance.deactivate();
            }
        }

        void OnDisable()
        {

        }
        #endregion

        #region PUBLIC_METHODS
        public void PlayClicked()
        {
            // Mode 0 is stored and saved, then read back from PlayerPrefs for SetGameMode, so the
            // saved id and the active mode match.
            PlayerPrefs.SetInt("GameModeId", 0);
            PlayerPrefs.Save();
            GameController.Instance.SetGameMode(PlayerPrefs.GetInt("GameModeId"));
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Playing);
            // The Playing state is entered first, and BeforeGameStartTimer is shown after it.
            BeforeGameStartTimer.Instance.show();        }

        public void ShowGameModes()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.GameModes);
        }

        public void ShowSettings()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Settings);
        }

        public void QuitConfirmYes()
        {
            Application.Quit();
        }
        #endregion

        #region PRIVATE_METHODS

        #endregion

        #region COROUTINES

        #endregion

    }
}
