/*
 * Runs the game's buttons and loading screen. A loader starts in Start, and when the game manager
 * reports the config as downloaded, or the menu Play button is pressed, a delayed call stops the
 * loader and opens the in-game panel. Each button handler plays a click and forwards to
 * FS_GameManager.
 */
using Support.UIHelperScripts;
using UnityEngine;

namespace FruitSalad.Managers
{
    public class FS_UIManager : MonoBehaviour
    {
        public Tortevex_UIPanel InGameUI;

        private void OnEnable()
        {
            // Subscribed only while enabled, so a config download ends the loading screen.
            FS_GameManager.OnConfigDownloaded += StartGameplay;
        }

        private void OnDisable()
        {
            FS_GameManager.OnConfigDownloaded -= StartGameplay;
        }

        private void Start()
        {
            Tortevex_UILoader.Instance.StartLoader();
        }

        public void PauseGame(bool isPause)
        {
            FS_AudioManager.Instance.Play(FS_SFX.Click1);
            FS_GameManager.Instance.SetPause(isPause);
        }

        public void RestartGame()
        {
            FS_AudioManager.Instance.Play(FS_SFX.Click1);
            FS_GameManager.Instance.GameRestart();
        }

        public void MainMenuPlay()
        {
            FS_AudioManager.Instance.Play(FS_SFX.Click1);

            StartGameplay();
        }

        public void CheckPause()
        {
            // Toggles the pause by requesting the opposite of the current pause state.
            PauseGame(!FS_GameManager.Instance.IsGamePaused);
        }

        public void QuitGame()
        {
            FS_GameManager.Instance.GameQuit();
        }

        private void StartGameplay()
        {
            this.InvokeAfter(() =>
            {
                Tortevex_UILoader.Instance.StopLoader(true);
                InGameUI.ActivatePanel();
            }, 1f, null, 1f, 0.1f);
        }
    }
}
