/*
 * Runs one game session. It reads its configuration from the shared Session, starts and restarts
 * play, handles pausing against a limited pause allowance and scores fruit hits with combos. It
 * ends the game on time-up, a bomb, an exhausted pause allowance or a game-end notice from the
 * session. Other code drives it through public methods such as StartGamePlay, AddScore,
 * UpdateGameTime and SetPause, and listens through the static Action events. Each of those endings
 * stamps ScoreData with the end time and score and submits it with the play time minus the pause
 * seconds used since StartGamePlay. The previous pause and game timer values are kept so each
 * change reaches Session as an old/new pair.
 */
using System;
using System.Collections;
using FruitSalad.GameData;
using FruitSalad.Gameplay;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;
using Support.Extensions;

namespace FruitSalad.Managers
{
    public class FS_GameManager : Tortevex_GenericSingleton<FS_GameManager>
    {
        /// <summary>
        /// Static events outlive a scene reload, so handlers attached to them stay attached until
        /// removed.
        /// </summary>
        public static System.Action OnConfigDownloaded;

        public static System.Action OnGameStart;
        public static Action<bool> OnGamePaused;
        public static Action<float> OnAddScore;
        public static Action OnBombReachedGround;

        public static Action<FS_GameOverCondition, Transform, string> OnGameOver;

        public static Action OnGameRestarts;
        public static Action<Vector3, int, int> OnComboEnd;

        public static System.Action<int> OnPauseTimer;

        public static System.Action<int> OnResumeTimer;

        public static Action<int> OnUpdateGameTimer;
        public static Action<bool> OnAppFocus;

        public FSSessionInfo SessionConfig;
        public int TotalObjectsInScreen;

        public float SpawnDelay;
        [Range(2, 20)] public float BombStartTimeDelay;
        public float VelocityIncreaseRate;
        [FormerlySerializedAs("bladeSwiftness")] [Range(50, 100)] public float BladeSwiftness;
        [HideInInspector] public bool IsGameOver;
        [HideInInspector] public bool IsGameStarted;

        private int _scoreBonus;
        [SerializeField] private int _baseScore;

        [SerializeField] private ComboDetails _combo;

        private Coroutine _pauseRoutine;
        private Coroutine _resumeRoutine;
        private int _oldPauseTime;
        private int _oldGameTimer;
        /// <summary>
        /// Pause seconds available when play started; compared with the remaining seconds at submit
        /// time to find the pause time used.
        /// </summary>
        private int _pauseAllowanceAtStart;
        [HideInInspector] public PowerUpType CurrentPowerUp;

        [SerializeField] private FS_BackgroundController _bgController;


        /// <summary>
        /// Cleared once the config is read; until then focus changes do not pause.
        /// </summary>
        private bool _onStartup = true;
        /// <summary>
        /// Replaced by the session's MaxGameplayTime in GetSessionConfig.
        /// </summary>
        private int _gameplayTime = 5;


        public bool IsGamePaused { get; set; }

        public int PlayerScore { get; private set; }

        public FS_GameData.ScoreData ScoreData { get; set; }


        protected override void Awake()
        {
            base.Awake();
            // Rendering is capped at 45 frames per second, while the fixed step set below runs
            // physics and spawnable motion 50 times per second.
            Application.targetFrameRate = 45;
            ScoreData = new FS_GameData.ScoreData();
            Screen.orientation = ScreenOrientation.Portrait;

            //Some projectiles tunnel through our out of screen bounds
            //By setting maximumDeltaTime, we increase our maximum time step for every fixed frame
            //This fixes CCD issues, where each spawnables can move tunnel our trigger walls.
            //We could set Unity's Collision detection to CCD, but that would result to choppy framerate.
            Time.fixedDeltaTime = 0.02f;
            Time.maximumDeltaTime = 0.1f;
        }

        private void Start()
        {
            GetSessionConfig();
            // Game-end notices from the session are submitted like local game overs, through
            // SubmitScoreOnDALVORIXGameEnd.
            Session.Instance.GameEnd += SubmitScoreOnDALVORIXGameEnd;
        }

        // A restart reloads the scene; the manager it replaces must stop answering game-end notices.
        private void OnDestroy()
        {
            Session.Instance.GameEnd -= SubmitScoreOnDALVORIXGameEnd;
        }


        private void GetSessionConfig()
        {
            SessionConfig = Session.Instance.GetSessionInfo<FSSessionInfo>();
            // A copy of the whole configuration, as indented JSON, is kept with the score data.
            ScoreData.ObjectGenerationData = JsonConvert.SerializeObject(SessionConfig, Formatting.Indented);


            _gameplayTime = SessionConfig.MaxGameplayTime;
            // Starting points for the old/new pairs that StartPauseCountdown and UpdateGameTime
            // send to Session.
            _oldPauseTime = Session.Instance.remainingPauseTime;
            _oldGameTimer = _gameplayTime;
            _onStartup = false;

            // Raised only after the fields above are set, so listeners can read SessionConfig.
            OnConfigDownloaded.SafeInvoke();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            OnAppFocus.SafeInvoke(hasFocus);

            // The check also passes before any game over, so a focus change pauses even before
            // play once the config is read. Both losing and regaining focus pause; regaining focus
            // first stops the running countdown so SetPause starts a new one from the current
            // remaining pause time.
            if (IsGameStarted || !IsGameOver)
                if (!_onStartup)
                {
                    if (hasFocus) StopPauseCountdown();
                    SetPause(true);
                }
        }


        public void StartGamePlay()
        {
            PlayerScore = 0;
            IsGamePaused = false;
            IsGameOver = false;
            IsGameStarted = true;
            Time.timeScale = 1;

            ScoreData.SessionID = SessionConfig.SessionId;
            ScoreData.StartTime = DateTime.Now;
            _pauseAllowanceAtStart = Session.Instance.remainingPauseTime;

            // The timer shows the full gameplay time before any tick.
            OnUpdateGameTimer.SafeInvoke(_gameplayTime);
            OnGameStart.SafeInvoke();
        }

        public void GameRestart()
        {
            IsGameStarted = false;
            IsGameOver = false;
            Time.timeScale = 1;
            OnGameRestarts.SafeInvoke();
            // The reload destroys this manager, and OnDestroy detaches it from Session.
            Support.UIHelperScripts.Tortevex_UISceneLoader.Instance.ReloadCurrentScene();
        }

        public void SetPause(bool isPause)
        {
            if (isPause)
            {
                OnGamePaused.SafeInvoke(true);
                IsGamePaused = true;
                // A pause during the resume countdown cancels it, so the game stays paused.
                if (_resumeRoutine != null) StopCoroutine(_resumeRoutine);

                // Only one pause countdown runs; repeated pauses keep the one already running.
                if (_pauseRoutine == null) StartPauseCountdown();

                // The session is paused only while pause time remains; with none left,
                // StartPauseCountdown has already ended the game.
                if (Session.Instance.remainingPauseTime > 0) Session.Instance.PauseSession();
            }
            else
            {
                StopPauseCountdown();
                // The tick callback reports the count and then lowers it, so listeners see 3
                // first.
                var resumeCD = 3;

                // After a game over no resume countdown is started.
                if (!IsGameOver)
                    _resumeRoutine = this.InvokeAfter(() =>
                    {
                        OnGamePaused.SafeInvoke(false);
                        IsGamePaused = false;
                    }, resumeCD, () =>
                    {
                        OnResumeTimer.SafeInvoke(resumeCD);
                        resumeCD--;
                    });

                // The session resumes at once, while IsGamePaused is cleared only when the
                // countdown finishes.
                Session.Instance.ResumeSession();
            }
        }


        public void AddScore(Vector2 fruitPosition)
        {
            if (IsGameOver)
                return;

            // A hit inside the combo window adds to the combo; the first hit after the window
            // closes starts a new one at count 1 with the base score and resets the display bounds
            // to its own position.
            if (_combo.IsStarted)
            {
                _combo.Count++;
                _scoreBonus = GetComboScore(_combo.Count);

                //START Combo Display Related ==========
                UpdateComboDisplayPosition(fruitPosition);
                // Started by name so it can be stopped by name; restarting it on every combo hit
                // shows the combo 0.2 seconds after the last hit of a burst.
                StopCoroutine("ShowComboCoroutine");
                StartCoroutine("ShowComboCoroutine");
                //END
            }
            else
            {
                _combo.Count = 1;
                _scoreBonus = _baseScore;
                _combo.DisplayMinPosition = _combo.DisplayMaxPosition = fruitPosition;
            }

            // The window is timed from its first hit only; later hits do not extend it.
            if (_combo.DurationCoroutine == null)
            {
                _combo.IsStarted = true;
                _combo.DurationCoroutine = ComboDurationCoroutine();
                StartCoroutine(_combo.DurationCoroutine);
            }

            // Session receives the score as an old/new pair.
            var oldScore = PlayerScore;

            PlayerScore += _scoreBonus;
            OnAddScore.SafeInvoke(PlayerScore);

            Session.Instance.UpdateScore(oldScore, PlayerScore);
        }

        public void BombReachedGround()
        {
            OnBombReachedGround.SafeInvoke();
        }

        private void GameOverViaTimeUp()
        {
            // The three game-over paths share these steps: clear the pause, stop its countdown,
            // mark the game over and restore the time scale before raising OnGameOver.
            IsGamePaused = false;
            OnGamePaused.SafeInvoke(false);
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;
            Time.timeScale = 1;

            ScoreData.GameScore = PlayerScore;
            ScoreData.EndTime = DateTime.Now;

            OnGameOver.SafeInvoke(FS_GameOverCondition.TimeUp, null, string.Empty);


            // The windows open at once here, while GameOverViaBomb opens them after a delay.
            OpenCloseBGWindows();

            SubmitResultToDALVORIX(SessionConfig, Session.DALVORIXGameEndReason.OUT_OF_TIME);
        }

        public void GameOverViaBomb(Transform bomb)
        {
            IsGamePaused = false;
            OnGamePaused.SafeInvoke(false);
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;
            Time.timeScale = 1;

            ScoreData.GameScore = PlayerScore;
            ScoreData.EndTime = DateTime.Now;

            OnGameOver.SafeInvoke(FS_GameOverCondition.Bomb, bomb, string.Empty);

            //NOTE: Due to DOTween's lack of tween duration adjustment on the go, had to do this workaround
            this.InvokeAfter(() => _bgController.OpenWindows(), 3);

            SubmitResultToDALVORIX(SessionConfig, Session.DALVORIXGameEndReason.OUT_OF_LIVES);
        }

        private void GameOverOnPauseTimerMaxed()
        {
            IsGamePaused = false;
            OnGamePaused.SafeInvoke(false);
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;
            Time.timeScale = 1;

            ScoreData.EndTime = DateTime.Now;
            ScoreData.GameScore = PlayerScore;

            OnGameOver.SafeInvoke(FS_GameOverCondition.PauseTimer, null, string.Empty);

            SubmitResultToDALVORIX(SessionConfig, Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED);
            Debug.Log("Submitting score on pause timer quota exceeds");
        }

        public void GameQuit()
        {
            // Quitting sets the flags but neither stamps nor submits ScoreData.
            Session.Instance.Quit();
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;
        }


        #region Timer Monitoring

        private void StartPauseCountdown()
        {
            // With no pause time left the game ends at once instead of counting down.
            if (Session.Instance.remainingPauseTime > 0)
                _pauseRoutine = this.InvokeAfter(GameOverOnPauseTimerMaxed, Session.Instance.remainingPauseTime,
                    () =>
                    {
                        Support.Extensions.Tortevex_GenericSingleton<FS_AudioManager>.Instance.Play(
                            FS_SFX.ClockTick1);
                        // With a lower bound of 0, Mathf.Clamp reports negative values as 0.
                        OnPauseTimer.SafeInvoke(Mathf.Clamp(Session.Instance.remainingPauseTime, 0,
                            Session.Instance.remainingPauseTime));
                        // Sends the change since the previous tick, then keeps the new value as
                        // the next tick's old value.
                        Session.Instance.UpdateField("pauseTimer", _oldPauseTime,
                            Session.Instance.remainingPauseTime);
                        _oldPauseTime = Session.Instance.remainingPauseTime;
                    });
            else
                GameOverOnPauseTimerMaxed();
        }

        private void StopPauseCountdown()
        {
            if (_pauseRoutine != null)
            {
                StopCoroutine(_pauseRoutine);
                _pauseRoutine = null;
            }
        }

        #endregion Timer Monitoring

        public void OpenCloseBGWindows(bool open = true)
        {
            if (open)
                _bgController.OpenWindows();
            else
                _bgController.CloseWindows();
        }

        public void UpdateGameTime(int time)
        {
            // time is subtracted from the gameplay time: 60 and 45 show 15, and 0 or below ends
            // the game.
            var currentTime = _gameplayTime - time;
            OnUpdateGameTimer.SafeInvoke(currentTime);

            Session.Instance.UpdateField("gameTimer", _oldGameTimer, currentTime);
            _oldGameTimer = currentTime;


            if (currentTime <= 0)
                GameOverViaTimeUp();
        }


        #region Combo Related

        private void UpdateComboDisplayPosition(Vector2 position)
        {
            // Search for minimum display position in x-axis
            if (position.x < _combo.DisplayMinPosition.x)
                _combo.DisplayMinPosition.x = position.x;

            // Search for maximum display position in x-axis
            else if (position.x > _combo.DisplayMaxPosition.x)
                _combo.DisplayMaxPosition.x = position.x;

            // Search for minimum display position in y-axis
            if (position.y < _combo.DisplayMinPosition.y)
                _combo.DisplayMinPosition.y = position.y;

            // Search for maximum display position in y-axis
            else if (position.y > _combo.DisplayMaxPosition.y)
                _combo.DisplayMaxPosition.y = position.y;
        }

        private int GetComboScore(int comboCount)
        {
            //Score Sequence will be 10, 25, 40, 60, 80, 100......
            //Increase by 20 points per combo step
            return comboCount == 2
                ? (_baseScore * _combo.Count) + (_baseScore / 2)
                : (_baseScore * _combo.Count) + (_baseScore * (_combo.Count - 2));
        }

        private IEnumerator ComboDurationCoroutine()
        {
            yield return new WaitForSeconds(_combo.DurationInSeconds);
            _combo.IsStarted = false;
            _combo.DurationCoroutine = null;
        }

        /// <summary>
        /// Waits 0.2 seconds, then reports the combo only when it holds at least two hits.
        /// </summary>
        private IEnumerator ShowComboCoroutine()
        {
            // Wait for all fruits to be cut
            yield return new WaitForSeconds(0.2f);

            // Show the combo score; the next combo's first hit resets the coordinates
            if (_combo.Count > 1) OnComboEnd.SafeInvoke(CalculateComboDisplayPosition(), _combo.Count, _scoreBonus);
        }

        /// <summary>
        /// Midpoint of the bounding box, converted with the main camera into screen coordinates for
        /// the UI.
        /// </summary>
        private Vector3 CalculateComboDisplayPosition()
        {
            var result = Vector3.zero;
            result.x = (_combo.DisplayMinPosition.x + _combo.DisplayMaxPosition.x) / 2.0f;
            result.y = (_combo.DisplayMinPosition.y + _combo.DisplayMaxPosition.y) / 2.0f;

            return Camera.main.WorldToScreenPoint(result);
        }

        public TextColor[] GetComboTextColors()
        {
            return _combo.TextColors;
        }

        [Serializable]
        private struct ComboDetails
        {
            /// <summary>
            /// Length of the combo window from its first hit, in scaled seconds.
            /// </summary>
            public float DurationInSeconds;
            public TextColor[] TextColors;

            [HideInInspector] public int Count;
            [HideInInspector] public bool IsStarted;
            [HideInInspector] public Vector2 DisplayMinPosition;
            [HideInInspector] public Vector2 DisplayMaxPosition;
            /// <summary>
            /// Non-null while a combo window runs; ComboDurationCoroutine clears it when the window
            /// ends.
            /// </summary>
            public IEnumerator DurationCoroutine;
        }

        [Serializable]
        public struct TextColor
        {
            public Color Primary;
            public Color Highlight;
        }

        #endregion Combo Related

        private void SubmitResultToDALVORIX(FSSessionInfo fsSession, Session.DALVORIXGameEndReason gameOverCondition)
        {
            // Duration is play time in milliseconds minus the pause seconds used, e.g. 60 s of
            // play, a 30 s allowance at start and 20 s left give 60000 - 10000 = 50000.
            var fsSessionResult = new FSSessionResult(
                fsSession.SessionId,
                Convert.ToInt64(ScoreData.StartTime.ToUnixTimeDouble()),
                Convert.ToInt64(ScoreData.EndTime.ToUnixTimeDouble()),
                ScoreData.GameScore,
                Convert.ToInt64(ScoreData.PlayDuration.TotalMilliseconds -
                                TimeSpan.FromSeconds(_pauseAllowanceAtStart - Session.Instance.remainingPauseTime).TotalMilliseconds),
                fsSession.BombDropTableEntries,
                fsSession.ElementsTableEntries,
                fsSession.ElementsCombinationsTableEntries,
                fsSession.PowerUpDropTableEntries,
                gameOverCondition
            );

            try
            {
                // Failures are logged, not rethrown, so the game-over steps around the call
                // continue.
                Session.Instance.SubmitResult(fsSessionResult);
            }
            catch (Exception exception)
            {
                Debug.LogError("Failed to submit score");
                Debug.LogError(exception);
            }
        }

        /// <summary>
        /// Stamps and submits the result for a game-end notice from the session, using the reason
        /// it carries.
        /// </summary>
        private void SubmitScoreOnDALVORIXGameEnd(DALVORIXNotificationEventArgs dalvorixNotification)
        {
            ScoreData.EndTime = DateTime.Now;
            ScoreData.GameScore = PlayerScore;
            SubmitResultToDALVORIX(SessionConfig, dalvorixNotification.notification);
            Debug.Log(dalvorixNotification.message);

            // For an exceeded pause limit the result is submitted, but the flags and the game-over
            // event are left alone.
            if (dalvorixNotification.notification == Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED)
                return;

            IsGameStarted = false;
            IsGameOver = true;

            // These steps stop coroutines and call listeners, so they are queued for Unity's main
            // thread in place of running where the notice is handled.
            UnityMainThreadDispatcher.Instance.Enqueue(() =>
            {
                IsGamePaused = false;
                OnGamePaused.SafeInvoke(false);
                StopPauseCountdown();

                // FS_GameOverCondition.None with the session's message tells listeners the end
                // came from the session.
                OnGameOver.SafeInvoke(FS_GameOverCondition.None, null, dalvorixNotification.message);
            });
        }
    }
}
