/*
 * In-game HUD panel. When enabled, it shows the HUD group for the current GameMode and hides the
 * wind speed display. Its setters push score, lives, wind, target count and notifications into
 * child widgets such as TextValueLerp, ImageAlphaLerp, WindSpeedUI, HitTextScript and Animator
 * triggers. Pause moves the canvas to the Pause state. The tutorial panel is shown by snapping it
 * into place and hidden through MovePanelLerp.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace TorbeVan
{
    public class PlayMenuPanel : MenuPanels
    {
        #region PRIVATE_VARIABLES

        [SerializeField] private List<ImageAlphaLerp> livesImg;
        [SerializeField] private TextValueLerp scoreText_1;
        [SerializeField] private TextValueLerp scoreText_2;
        [SerializeField] private TextValueLerp scoreText_3;

        [SerializeField] private GameObject arcadeLives;
        [SerializeField] private GameObject windSpeed;
        [SerializeField] private GameObject timeTrial;
        [SerializeField] private GameObject targetBalls;

        [SerializeField] private Text windSpeedText;
        [SerializeField] private GameObject windSpeedLeft;
        [SerializeField] private GameObject windSpeedRight;

        [SerializeField] private HitTextScript hitText;
        [SerializeField] private Text targetBallsText;
        [SerializeField] private MovePanelLerp tutorialPanel;

        [SerializeField] private Animator vignetteRedAnim;
        [SerializeField] private WindSpeedUI windSpeedUI;
        [SerializeField] private Animator streakAnimatorComp;
        [SerializeField] private Animator inOutFieldAnimatorComp;
        #endregion

        #region PUBLIC_VARIABLES
    public  Color[] colorArr;

        #endregion


#region UNITY_CALLBACKS
        void Start()
        {
        }

        void OnEnable()
        {
            // The HUD can be enabled before GameController exists, and in that case no group is
            // changed.
            if (!GameController.Instance)
            {
                return;
            }
            // Wind speed starts hidden on every enable, and only SetWindSpeed turns it back on.
            windSpeed.gameObject.SetActive(false);
            // Arcade shows lives, TimeTrial the timer, Target the ball count and Practice none of
            // them; a mode not listed here leaves the groups as they were.
            if (GameController.Instance.mode == GameMode.Arcade)
            {
                arcadeLives.SetActive(true);
                timeTrial.SetActive(false);
				targetBalls.SetActive (false);
            }
            else if (GameController.Instance.mode == GameMode.TimeTrial)
            {
                arcadeLives.SetActive(false);
                timeTrial.SetActive(true);
				targetBalls.SetActive (false);
            }
            else if (GameController.Instance.mode == GameMode.Practice)
            {
                arcadeLives.SetActive(false);
                timeTrial.SetActive(false);
                targetBalls.SetActive(false);
            }
            else if (GameController.Instance.mode == GameMode.Target)
            {
                targetBalls.SetActive (true);
                arcadeLives.SetActive(false);
                timeTrial.SetActive(false);
            }
        }
        #endregion

        #region PUBLIC_METHODS


        public void SetGameScore(int score)
        {
            // All three score texts receive the same value.
            scoreText_1.SetValue(score);
            scoreText_2.SetValue(score);
            scoreText_3.SetValue(score);
        }

        public void SetLives(int lives)
        {
            // Icons below the count are activated and faded in, and the rest are faded out. With 3
            // icons and lives 2, icons 0 and 1 go opaque and icon 2 fades to 0. A faded icon stays
            // active, and ImageAlphaLerp ignores icons that are inactive.
            for (int i = 0; i < livesImg.Count; i++)
            {
                if (i < lives)
                {
                    livesImg[i].gameObject.SetActive(true);
                    livesImg[i].SetAlpha(1.0f);
                }
                else
                {
                    livesImg[i].SetAlpha(0);
                }
            }
        }

        public void SetWindSpeed(bool isEnabled, int windSpeedValue)
        {

            if (isEnabled)
            {
                windSpeed.gameObject.SetActive(true);
                windSpeedUI.setSpeed(windSpeedValue);
            }
            else {
                windSpeed.gameObject.SetActive(false);
            }
            
        }

        public void SetTagetBalls(int count)
        {
            // Shows the count against a fixed total of 10, so 7 becomes "7 / 10".
            targetBallsText.text = count + " / 10";
        }

        public void Pause()
        {
            // As on Escape: with no pause time left GameController.Pause does nothing, so the
            // pause screen is not shown either.
            if (DALVORIXController.Instance.GetRemainingPauseTime() <= 0) return;

            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Pause);
            CanvasUIController.Instance.pauseMenu.Pause();
        }

        public void PlayHitTextAnim(int id)
        {
            // The check is activeSelf, so a label object that is itself switched off gets no
            // animation.
            if (hitText.gameObject.activeSelf)
            { hitText.Show(id); }
        }

        public void ShowTutorial() {
            // Snapped to the origin and activated directly; TutorialPanelClick later slides it to
            // y 2436, where MovePanelLerp deactivates it.
            tutorialPanel.GetComponent <RectTransform>().anchoredPosition = Vector3.zero;
            tutorialPanel.gameObject.SetActive(true);
        }

        public void TutorialPanelClick() {
            tutorialPanel.HideMenu(new Vector2(0, 2436));
        }

        public void playRedVignette() {
            vignetteRedAnim.SetTrigger("play");
        }
        public void playStreakAnimation(int streakCount) { }

        public void playLeftSideNotification(string txt , Color col)
        {
            Text txtComp = inOutFieldAnimatorComp.GetComponent<Text>();
            // Text and color are set on the Text component that sits on the same object as the
            // Animator.
            txtComp.text = txt;
            inOutFieldAnimatorComp.SetTrigger("play");
            txtComp.color = col;
        }

    }

        #endregion
}
