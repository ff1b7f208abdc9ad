/*
 * Drives the main-menu buttons and the settings panel. Start restores the music setting from
 * PlayerPrefs and syncs the audio toggle, whose X overlay shows only when audio is off. The other
 * callbacks play the button sound and then start the game, open the shop scene, or show and hide
 * settings. Every guarded callback first checks isAdDisplayed, which returns false here.
 */
using DradaRen;
using UnityEngine;
using UnityEngine.UI;

namespace DradaRen
{
    public class MenuLayer : MonoBehaviour
    {
        //btn audio
        public GameObject audioToggleX;
        public Toggle audioToggleBtn;
        public Transform settingsPanel;
        public static MenuLayer instance;

        public GameObject removeAdsBtn, restorePurchaseBtn;
        public RectTransform shopButton;

        private void Start()
        {
            // Set in Start, so MenuLayer.instance is null for any script that reads it before this
            // runs.
            instance = this;

            // saved_Music defaults to 1, so a fresh install starts with music playing.
            int savedMusic = PlayerPrefs.GetInt("saved_Music", 1);
            if (savedMusic == 1)
            {
                AudioGlobal.Instance.playMusic();
                audioToggleBtn.isOn = true;
            }
            else
            {
                audioToggleBtn.isOn = false;
            }

            audioToggleX.SetActive(!audioToggleBtn.isOn);

            setRemoveAdsBtnState();
        }

        private bool isAdDisplayed()
        {
            return false;
        }

        public void startGame()
        {
            if (isAdDisplayed())
                return;

            AudioGlobal.Instance.playBtnSound();
            GameManager.instance.StartGame();
        }

        /// <summary>
        /// Called by the toggle; keeps the X overlay in step and starts or pauses the music.
        /// </summary>
        public void onValueChanged()
        {
            if (isAdDisplayed())
                return;

            audioToggleX.SetActive(!audioToggleBtn.isOn);
            if (audioToggleBtn.isOn)
            {
                AudioGlobal.Instance.playBtnSound();
                AudioGlobal.Instance.playMusic();
            }
            else
            {
                AudioGlobal.Instance.pauseMusic();
            }
        }

        public void rateGame()
        { }

        public void removeAd()
        {
            if (isAdDisplayed())
                return;

            AudioGlobal.Instance.playBtnSound();
        }

        public void setRemoveAdsBtnState()
        { }

        public void shopBtnCallback()
        {
            if (isAdDisplayed())
                return;

            AudioGlobal.Instance.playBtnSound();
            SceneLoader.LoadScene_Shop();
        }

        #region settings callback

        public void settingsBtnCallback()
        {
            if (isAdDisplayed())
                return;

            AudioGlobal.Instance.playBtnSound();
            settingsPanel.gameObject.SetActive(true);
        }

        public void hideSettingsLayer()
        {
            settingsPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Flips saved_LeftFlip between 0 and 1; the default is 1, so the first swap stores 0.
        /// Player reads the value in setControlMode when it starts, so the change takes effect on
        /// the next level.
        /// </summary>
        public void swapControls()
        {
            AudioGlobal.Instance.playBtnSound();
            settingsPanel.gameObject.SetActive(false);
            int leftFlip = PlayerPrefs.GetInt("saved_LeftFlip", 1);
            if (leftFlip == 0)
                leftFlip = 1;
            else
                leftFlip = 0;

            PlayerPrefs.SetInt("saved_LeftFlip", leftFlip);

            //will refresh on start of a level...for easily acheiving this feature, its safe to assume & follow this
        }

        public void restorePurchase()
        {
            AudioGlobal.Instance.playBtnSound();
            settingsPanel.gameObject.SetActive(false);
        }

        #endregion settings callback
    }
}
