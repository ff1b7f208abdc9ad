/*
 * Runs one flipping run from the menu or a restart to its end and submission to the session
 * platform. LevelManager and the pick-ups call in here: plotting methods instantiate obstacles,
 * coins and power-ups, while distance and stars both add to the player's totalDistanceTravelled,
 * whose whole part is the score. A run ends when the player is hit or when the platform raises its
 * game-end event. isGameOver stops further scoring and pick-ups, and isResultSubmitted makes sure
 * the result is filled and sent only once, whichever end comes first.
 */
using UnityEngine;

namespace DradaRen
{
    /// <summary>
    /// The game's hub: starts the run from the menu, plots what LevelManager asks for, counts
    /// distance and stars into the score, and ends the run on a hit or on the platform's end,
    /// submitting the result once.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        public bool isGamePaused, isGameStarted;

        public Player player;
        public HUD hudLayer;
        public GameObject menuLayer, pauseLayer;
        public GameOverLayer gameOverLayer;

        /// <summary>
        /// Score added for each star, on top of the distance.
        /// </summary>
        public int starCollectedBonus = 50;
        /// <summary>
        /// Counted per star picked and sent as StarsCollected in the result.
        /// </summary>
        public int mpl_numberOfStarsCollected;

        public Transform prefab_PlayerDeathBlast, prefab_Blast, prefab_Coin;
        /// <summary>
        /// Pick-up prefabs in PowerUpType order.
        /// </summary>
        public Transform[] prefab_PowerUps;
        public float powerUpDuration = 5f;

        /// <summary>
        /// y of the floor's surface; the ceiling's is its mirror about y = 0.
        /// </summary>
        public float platformSurface_Y = -3.5f;

        private MPLController mplController;
        /// <summary>
        /// isGameOver is set as soon as the run stops; isResultSubmitted is set only when the
        /// result goes out, after the death animation on a hit.
        /// </summary>
        private bool isGameOver, isResultSubmitted;
        private int currentScore, shieldsUsed, speedUpsUsed;
        /// <summary>
        /// Scaled Time.time at StartGame, so paused stretches (timeScale 0) do not count towards
        /// GameplayDuration.
        /// </summary>
        private float gameStartTime;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            mplController = MPLController.Instance;
            // Lets the platform end the run at any moment, even from the menu before StartGame.
            mplController.GameEndBy_MPL_Event += gameEndByMPL;

            pauseLayer.SetActive(false);
            gameOverLayer.gameObject.SetActive(false);

            // Home shows the menu; restart goes straight into a new run.
            if (Globals.shouldShowMenuLayer)
            {
                GlobalClass.currentGameState = GAME_STATE.MENU;
                menuLayer.SetActive(true);
                hudLayer.gameObject.SetActive(false);
            }
            else
            {
                StartGame();
            }
        }

        private void OnDestroy()
        {
            // The controller stays subscribed to the session; a reloaded scene brings its own.
            mplController.GameEndBy_MPL_Event -= gameEndByMPL;
            mplController.Unregister_GameEnd();
        }

        public void StartGame()
        {
            // Cleared so that a later scene reload goes straight into a run unless something sets
            // it again.
            Globals.shouldShowMenuLayer = false;
            GlobalClass.currentGameState = GAME_STATE.INGAME;
            menuLayer.SetActive(false);
            hudLayer.gameObject.SetActive(true);

            player.setControlMode();
            player.setRunAnimationForCharacter(GlobalClass.getCurrentCharacter());
            hudLayer.setScore(0);

            gameStartTime = Time.time;
            isGameStarted = true;
        }

        public void setPauseScreenState(bool state)
        {
            // Ignores a request that changes nothing, or that comes after game over or before the
            // run has started.
            if (state == isGamePaused || isGameOver || !isGameStarted)
                return;
            // No pause once the platform's pause allowance is used up.
            if (state && mplController.GetRemainingPauseTime() <= 0)
                return;

            isGamePaused = state;
            pauseLayer.SetActive(state);
            player.Pause = state;
            // The movers run on scaled time: a pause freezes the whole run until resume.
            Time.timeScale = state ? 0 : 1;
            if (state)
                mplController.PauseSession();
            else
                mplController.ResumeSession();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Going to the background pauses the run; the pause screen's resume button goes on.
            if (pauseStatus)
                setPauseScreenState(true);
        }

        #region score

        public void incrementTotalDistanceTravelledBy(float distance)
        {
            // Movement before the run starts or after it ends adds nothing to the score.
            if (!isGameStarted || isGameOver)
                return;

            player.totalDistanceTravelled += distance;
            updateScore();
        }

        public void coinPicked()
        {
            if (isGameOver)
                return;

            mpl_numberOfStarsCollected++;
            // A star is scored as extra distance: at 120.7 travelled, a star makes it 170.7 and
            // the score 170.
            player.totalDistanceTravelled += starCollectedBonus;
            AudioGlobal.Instance.playStarCollectionSound();
            player.playCoinCollectionFx();
            hudLayer.playScoreCollectedText(player.transform.position, starCollectedBonus);
            updateScore();
        }

        private void updateScore()
        {
            int score = (int)player.totalDistanceTravelled;
            // Only whole-unit changes are shown and sent, so the platform is not called on every
            // frame with the same score.
            if (score == currentScore)
                return;

            hudLayer.setScore(score);
            mplController.UpdateScore(currentScore, score);
            currentScore = score;
        }

        #endregion score

        public void powerUpPicked(PowerUpType powerUpType)
        {
            if (isGameOver)
                return;

            switch (powerUpType)
            {
                case PowerUpType.SHIELD:
                    // Shields and both kinds of speed-up are tallied for the result;
                    // invincibility, slowdown and magnet are not counted.
                    shieldsUsed++;
                    player.activateShield(powerUpDuration);
                    break;
                case PowerUpType.SPEED_BOOST:
                    speedUpsUsed++;
                    player.startSpeedBoost(powerUpDuration);
                    break;
                case PowerUpType.INVINCIBILITY:
                    player.startInvincibility(powerUpDuration);
                    break;
                case PowerUpType.SPEED_UP:
                    speedUpsUsed++;
                    player.startSpeedUp(powerUpDuration);
                    break;
                case PowerUpType.SLOWDOWN:
                    player.startSlowdown(powerUpDuration);
                    break;
                case PowerUpType.MAGNET:
                    player.startMagnet(powerUpDuration);
                    break;
            }
        }

        #region end of the run

        public void playerGotHit()
        {
            if (isGameOver)
                return;

            // Set before the fall sequence, so hits, stars and power-ups during the animation are
            // ignored; the result is sent later from playersDeathAnimationCompleted.
            isGameOver = true;
            player.playerFallSequence();
        }

        public void playersDeathAnimationCompleted()
        {
            showGameOver();
            submitResult(Session.DALVORIXGameEndReason.OUT_OF_LIVES);
        }

        private void gameEndByMPL(string message, Session.DALVORIXGameEndReason reasonEnumValue)
        {
            // After a submission the platform's notice changes nothing; before one, it ends the
            // run even if the death animation is still playing.
            if (isResultSubmitted)
                return;

            // Freezes a player who is still running and visible, so it stops where the run ended.
            if (!isGameOver && player.gameObject.activeSelf)
                player.Pause = true;
            isGameOver = true;
            pauseLayer.SetActive(false);
            // Undoes any pause freeze so the game-over layer is not left stuck at timeScale 0.
            Time.timeScale = 1;
            showGameOver();
            gameOverLayer.setMPLReasonAndMessage(message, reasonEnumValue);
            submitResult(reasonEnumValue);
        }

        private void showGameOver()
        {
            if (!gameOverLayer.gameObject.activeSelf)
                gameOverLayer.gameObject.SetActive(true);
        }

        private void submitResult(Session.DALVORIXGameEndReason reason)
        {
            if (isResultSubmitted)
                return;
            // Set before the result is filled, so a second end, such as a platform notice after
            // the fall, cannot submit again.
            isResultSubmitted = true;

            FlipsterSessionResult result = mplController.sessionResultData;
            // Uses the raw distance, star bonuses included, truncated as in updateScore.
            result.Score = (int)player.totalDistanceTravelled;
            result.EndTime = mplController.getCurrentTimeStampInSeconds();
            // A run ended from the menu reports 0; otherwise whole seconds of unpaused play, e.g.
            // started at 12.4 and ended at 75.9 gives 63.
            result.GameplayDuration = isGameStarted ? (int)(Time.time - gameStartTime) : 0;
            result.StarsCollected = mpl_numberOfStarsCollected;
            result.ShieldsUsed = shieldsUsed;
            result.SpeedUpsUsed = speedUpsUsed;
            result.SetGameEndReason(reason);
            mplController.SubmitScore();
        }

        #endregion end of the run

        #region plotting

        public float get_Y_toTheSurfaceOfThePlatform()
        {
            return platformSurface_Y;
        }

        public bool getRandomBoolValue()
        {
            // The int overload excludes its upper bound, so this gives 0 or 1 and returns true
            // half the time.
            return Random.Range(0, 2) == 0;
        }

        /// <summary>
        /// Obstacles are made for the floor; one above y = 0 is turned upside down onto the ceiling.
        /// </summary>
        public void plotObstacle(Transform parent, Transform prefab, Vector3 pos)
        {
            Transform obstacle = Instantiate(prefab, pos, Quaternion.identity, parent);
            // A position above y = 0 is on the ceiling, so the floor-made obstacle is mirrored by
            // negating its y scale.
            if (pos.y > 0)
                obstacle.localScale = new Vector3(obstacle.localScale.x, -obstacle.localScale.y, obstacle.localScale.z);
        }

        public void plotPowerUp(Transform parent, Vector3 pos, PowerUpType powerUpType)
        {
            // The enum value is used as the index, so prefab_PowerUps must follow PowerUpType
            // order; MAGNET (5) needs six entries.
            Transform powerUp = Instantiate(prefab_PowerUps[(int)powerUpType], pos, Quaternion.identity, parent);
            // The placed pick-up is given its type so it reports the right power-up when the
            // player touches it.
            powerUp.GetComponent<PowerUp>().powerUpType = powerUpType;
        }

        public void plotCoin(Transform parent, Vector3 pos)
        {
            Instantiate(prefab_Coin, pos, Quaternion.identity, parent);
        }

        /// <summary>
        /// The flip effect, turned to the surface the player leaves (scaleY negative on the ceiling).
        /// </summary>
        public void createBlast(Vector3 pos, float scaleY)
        {
            Transform blast = Instantiate(prefab_Blast, pos, Quaternion.identity);
            // Only the sign of scaleY is used: a prefab y scale of 2 with scaleY -1 becomes -2,
            // pointing the effect away from the ceiling.
            blast.localScale = new Vector3(blast.localScale.x, Mathf.Sign(scaleY) * Mathf.Abs(blast.localScale.y), blast.localScale.z);
        }

        #endregion plotting
    }
}
