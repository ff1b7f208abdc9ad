/*
 * Game-over screen that runs on the MenuPanels slide animation. Each time it is enabled it asks
 * GameController to pause and fills in the final score and end reason. On request it formats the
 * session result data into a list of name : value lines. Its buttons switch the CanvasUIController
 * state to restart play, go home or open game modes, or they reload a scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace TorbeVan
{
    public class GameOverPanel : MenuPanels
    {
        #region PRIVATE_VARIABLES
        [SerializeField] private Text score;
        [SerializeField] private Text statsTxt;
        [SerializeField] private Text gameEndReason;

        #endregion

        #region PUBLIC_VARIABLES
        public GameObject flickTheBallText;
        public bool isGameoverPanelActive;
        #endregion

        #region UNITY_CALLBACKS

        #endregion

        #region PUBLIC_METHODS
        void pauseGame() {
            GameController.Instance.PauseOnRestart();
        }

        public override void moveAnimInitiated(bool isHiding)
        {
            if (isHiding)
            {
                // Hiding drops any pauseGame call still queued with Invoke, and the flag follows
                // whether the panel is sliding in or out.
                CancelInvoke("pauseGame");
                isGameoverPanelActive = false;
            }
            else {
                isGameoverPanelActive = true;
            }
        }

        public void OnEnable()
        {

            // This runs on every enable, including the off-and-on toggle in MenuPanels.ShowMenu,
            // so the score and reason are refreshed each time the panel appears.
            int scoreData = GameController.Instance.gameScore;

            pauseGame();
            score.text = scoreData.ToString();
            gameEndReason.text = GameController.Instance.gameEndReason + "";
        }
        #endregion

        #region PRIVATE_METHODS
        public void Restart()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.Playing);
            GameController.Instance.StartGameWithParam(false);
        }

        public void Home()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.MainMenu);
        }

        public void GameModes()
        {
            CanvasUIController.Instance.SetNewState(CanvasUIController.CanvasState.GameModes);
        }

        public void Share()
        {
        }
        /// <summary>
        /// Treats the string as one flat object wrapped in braces, so {"score":12,"lives":0}
        /// becomes "\nscore : 12\n\nlives : 0\n\n". Every comma-separated piece must contain a
        /// colon, or the [1] index throws.
        /// </summary>
        public void displayStats() {
            var tStats = "\n";
            var SessionData = DALVORIXController.Instance.sessionResultData.ToString();
            SessionData = SessionData.Substring(1, SessionData.Length - 2);// Remove open/closed curly braces
            SessionData = SessionData.Replace("\"", string.Empty);// Remove all double quotes
            var sessionDataArray = SessionData.Split(',');// SessionData formated into a string array
            
            foreach (var singleData in sessionDataArray)
            {
                var singleDataArr = singleData.Split(':');
                tStats += singleDataArr[0] + " : " + singleDataArr[1] + "\n\n"; ;
            }
            statsTxt.text = tStats;
        }

		public void callback_relaunchGame() {
				// Loads the scene named AssetBundleTestScene in the default single mode, which
				// replaces the current scene.
				SceneManager.LoadScene("AssetBundleTestScene")	;
		}
        #endregion

        #region COROUTINES

        #endregion

    }
}
