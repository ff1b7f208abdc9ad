/*
 * Runs one Match3 round as a singleton. On Start it reads the session config, subscribes to the
 * session's game-end event and starts play at once. A coroutine counts CurrentGameplayTime up once
 * per second unless play is paused, over, not started or held by ShouldPauseTimer, and it ends the
 * game at MaxGameplayTime. Pausing starts a countdown against the session's remaining pause time,
 * and resuming cancels it and runs a short resume countdown before clearing the pause flag. Score,
 * level, obstacle and timer changes are reported to Session as old/new pairs, and each game-over
 * path fills ScoreData before SubmitResultToDALVORIX builds and sends the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Match3
{
    public class GameManager : GenericManager<GameManager>
    {
        #region Action Lib

        /// <summary>
        /// These are static, so listeners can subscribe without holding the instance. Each one is
        /// raised through SafeInvoke.
        /// </summary>
        public static Action OnConfigDownloaded;
        public static Action OnGameStart;
        public static Action<bool> OnGamePaused;
        public static Action<float> OnAddScore;
        public static Action OnDestroyObstacle;
        public static Action<int> OnLevelComplete;
        public static Action<GameOverCondition, string> OnGameOver;
        public static Action OnGameRestarts;
        public static Action<int> OnGameTimeElapsed;
        public static Action<bool> OnAppFocus;
        public static Action<int> OnPauseTimer;
        public static Action<int> OnResumeTimer;

        #endregion

        #region Public Variables

        /// <summary>
        /// Filled in GetSessionConfig during Start. StartGamePlay and result submission read it, so
        /// neither may run before Start.
        /// </summary>
        public Match3SessionInfo SessionConfig;

        [HideInInspector]
        public bool IsGameStarted = false;

        public GameplayState CurrentGameState;

        public bool IsGameOver { get; private set; } = false;

        private bool _gamePaused = false;

        private int _playerScore = 0;
        public int MaxGameplayTime { get; private set; } = 0;

        private int _baseScore;
        private int _levelCompleteScore;
        /// <summary>
        /// Holds the session's remaining pause time at round start. Subtracting the remaining time
        /// at submission gives the pause seconds used, which are taken off the reported duration.
        /// </summary>
        private int _pauseAllowanceAtStart;

        /// <summary>
        /// Counts seconds of unblocked play, advanced only by GameTimer. It is compared with
        /// MaxGameplayTime there and in LevelCompleted.
        /// </summary>
        public int CurrentGameplayTime { get; set; } = 0;

        /// <summary>
        /// Freezes the game clock without entering the pause state, so no pause allowance is used
        /// up.
        /// </summary>
        public bool ShouldPauseTimer { get; set; } = false;

        #endregion

        #region Private Variables

        Coroutine _pauseCountCoroutine;
        Coroutine _gameTimerCoroutine;
        Coroutine _resumeCoroutine;

        /// <summary>
        /// Change it through UpdateObstacleCount so that Session receives the old and new values.
        /// </summary>
        public int TotalObstacleThisLevel = 0;

        #endregion

        #region Getorprops

        public bool IsGamePaused
        {
            get => _gamePaused;
            set => _gamePaused = value;
        }

        public int PlayerScore => _playerScore;

        public GameData.ScoreData ScoreData { get; set; }

        #endregion

        #region Initialize

        protected override void Awake()
        {
            base.Awake();
            Application.targetFrameRate = 45;
            // Created here in Awake because Start's GetSessionConfig writes into it right away.
            ScoreData = new GameData.ScoreData();
            Screen.orientation = ScreenOrientation.Portrait;
        }

        void Start()
        {
            GetSessionConfig();

            // The handler does its Unity-side work through UnityMainThreadDispatcher.
            Session.Instance.GameEnd += SubmitScoreOnDALVORIXGameEnd;

            // No menu here starts the round: it starts once the config is loaded.
            StartGamePlay();
        }

        void GetSessionConfig()
        {
            SessionConfig = Session.Instance.GetSessionInfo<Match3SessionInfo>();
            Debug.Log("Session ID: " + SessionConfig.SessionId);
            // The whole config is stored as indented JSON alongside the score data.
            ScoreData.ObjectGenerationData = JsonConvert.SerializeObject(SessionConfig, Formatting.Indented);
            _baseScore = SessionConfig.BaseMatchScore;
            _levelCompleteScore = SessionConfig.LevelCompletionScore;
            MaxGameplayTime = SessionConfig.MaxGameplayDuration;

            // Raised only after the score and time fields are set, so listeners see the loaded
            // values.
            OnConfigDownloaded.SafeInvoke();
        }

        /// <summary>
        /// Both losing and regaining focus pause a started game. On regaining focus, the running
        /// pause countdown is stopped first, which nulls its handle, so SetPause starts a fresh
        /// countdown from the session's current remaining pause time.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
            OnAppFocus.SafeInvoke(hasFocus);

            if (IsGameStarted)
            {
                if (hasFocus)
                {
                    StopPauseCountdown();
                }
                SetPause(true);
            }
        }
        #endregion

        #region GamePlay Mechanism

        public void StartGamePlay()
        {
            _playerScore = 0;
            IsGamePaused = false;
            IsGameOver = false;
            IsGameStarted = true;

            ScoreData.SessionID = SessionConfig.SessionId;
            ScoreData.StartTime = DateTime.Now;
            // Captured before the timer starts, so any pause taken during the round counts against
            // this baseline.
            _pauseAllowanceAtStart = Session.Instance.remainingPauseTime;

            OnGameStart.SafeInvoke();

            StartGameTimer();
        }

        public void GameRestart()
        {
            // With IsGameStarted false, GameTimer keeps waiting and does not count.
            IsGameStarted = false;
            IsGameOver = false;

            OnGameRestarts.SafeInvoke();
        }

        /// <summary>
        /// Pausing starts the pause countdown at most once, while resuming cancels it and delays
        /// clearing IsGamePaused through a resume countdown.
        /// </summary>
        public void SetPause(bool isPause)
        {
            if (isPause)
            {
                OnGamePaused.SafeInvoke(true);
                IsGamePaused = true;
                StopResumeCountdown();
                // The null check stops repeated pause calls from restarting a countdown that is
                // already running.
                if (_pauseCountCoroutine == null)
                {
                    StartPauseCountDown();
                }
                Session.Instance.PauseSession();

                return;
            }
            else
            {
                StopPauseCountdown();

                // Resume timer
                var resumeCD = 3;
                // No resume countdown is started after game over, because every game-over path has
                // already cleared IsGamePaused.
                if (!IsGameOver)
                {
                    _resumeCoroutine = this.InvokeAfter(() =>
                    {
                        _resumeCoroutine = null;
                        OnGamePaused.SafeInvoke(false);
                        IsGamePaused = false;
                    }, resumeCD, () =>
                    {
                        OnResumeTimer.SafeInvoke(resumeCD);
                        resumeCD--;
                    }, 1f, 0.1f);
                }
                // The session resumes at once, but IsGamePaused stays true until the resume
                // countdown finishes.
                Session.Instance.ResumeSession();
            }
        }

        /// <summary>
        /// The score equals the base score times the number of matched objects. For example, a base
        /// of 10 with 3 matches adds 30.
        /// </summary>
        public void AddScore(List<GameObject> matches)
        {
            if (IsGameOver) return;
            Debug.Log("Score added: " + _baseScore);
            AddScore(_baseScore * matches.Count);
        }

        /// <summary>
        /// This overload has no game-over check, so LevelCompleted's bonus goes through it
        /// directly. OnAddScore receives the new total.
        /// </summary>
        void AddScore(int amount)
        {
            var oldScore = _playerScore;
            _playerScore += amount;
            OnAddScore.SafeInvoke(PlayerScore);
            Session.Instance.UpdateScore(oldScore, _playerScore);
        }

        public void ObstacleDestroyed()
        {
            OnDestroyObstacle.SafeInvoke();
        }

        /// <summary>
        /// Adds by default, or replaces the total when shouldSet is true. For example, with a total
        /// of 5 and an amount of 2, the result is 7 when adding and 2 when setting. It returns the
        /// new total.
        /// </summary>
        public int UpdateObstacleCount(int amount, bool shouldSet = false)
        {
            var old = TotalObstacleThisLevel;
            if (shouldSet)
            {
                TotalObstacleThisLevel = amount;
            }
            else
            {
                TotalObstacleThisLevel += amount;
            }

            Session.Instance.UpdateField("totalObstacle", old, TotalObstacleThisLevel);
            return TotalObstacleThisLevel;
        }

        public void LevelCompleted()
        {
            var old = ScoreData.LevelCompleted;
            ScoreData.LevelCompleted++;
            AddScore(_levelCompleteScore);
            Session.Instance.UpdateField("levelProgress", old, ScoreData.LevelCompleted);
            // The next level is announced only while time remains, so a completion on the last
            // second still scores but raises no OnLevelComplete.
            if (CurrentGameplayTime < MaxGameplayTime)
                OnLevelComplete.SafeInvoke(ScoreData.LevelCompleted);
        }

        /// <summary>
        /// All three game-over methods follow the same order. They clear the pause and notify
        /// listeners, stop the countdowns and set the flags. EndTime and GameScore are set before
        /// submitting because SubmitResultToDALVORIX reads them from ScoreData.
        /// </summary>
        void GameOverOnPauseTimerMaxed()
        {
            IsGamePaused = false;
            OnGamePaused.SafeInvoke(false);
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;

            ScoreData.EndTime = DateTime.Now;
            ScoreData.GameScore = PlayerScore;
            OnGameOver.SafeInvoke(GameOverCondition.PauseTimer, String.Empty);
            SubmitResultToDALVORIX(SessionConfig, Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED);
            Debug.Log("Submitting score on pause timer quota exceeds");
        }

        /// <summary>
        /// Called from GameTimer, which stops and clears its own coroutine handle right after this
        /// returns.
        /// </summary>
        void GameOverOnGameTimerMaxed()
        {
            IsGamePaused = false;
            OnGamePaused.SafeInvoke(false);
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;

            ScoreData.EndTime = DateTime.Now;
            ScoreData.GameScore = PlayerScore;
            OnGameOver.SafeInvoke(GameOverCondition.PlayTimeExceeds, String.Empty);
            SubmitResultToDALVORIX(SessionConfig, Session.DALVORIXGameEndReason.OUT_OF_TIME);
            Debug.Log("Submitting score on game timer quota exceeds");
        }

        public void GameOverOnAllLevelsCompleted()
        {
            IsGamePaused = false;
            OnGamePaused.SafeInvoke(false);
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;

            ScoreData.EndTime = DateTime.Now;
            ScoreData.GameScore = PlayerScore;
            OnGameOver.SafeInvoke(GameOverCondition.AllLevelsCompleted, String.Empty);
            SubmitResultToDALVORIX(SessionConfig, Session.DALVORIXGameEndReason.ALL_LEVELS_COMPLETED);
            Debug.Log("Submitting score on all levels are cleared");
        }

        /// <summary>
        /// Quitting sets the flags and stops the countdowns, but it raises no OnGameOver and
        /// submits no result.
        /// </summary>
        public void GameQuit()
        {
            Session.Instance.Quit();
            StopPauseCountdown();
            IsGameStarted = false;
            IsGameOver = true;
        }

        /// <summary>
        /// With pause time left, the game ends when the countdown completes. With none left, it
        /// ends immediately.
        /// </summary>
        private void StartPauseCountDown()
        {
            if (Session.Instance.remainingPauseTime > 0)
            {
                _pauseCountCoroutine = this.InvokeAfter(GameOverOnPauseTimerMaxed,
                    Session.Instance.remainingPauseTime,
                    () => OnPauseTimer.SafeInvoke(Mathf.Clamp(Session.Instance.remainingPauseTime, 0,
                        Session.Instance.remainingPauseTime)), 1f, 0f);
            }
            else
            {
                GameOverOnPauseTimerMaxed();
            }
        }

        private void StopResumeCountdown()
        {
            if (_resumeCoroutine != null)
            {
                StopCoroutine(_resumeCoroutine);
                _resumeCoroutine = null;
            }
        }

        /// <summary>
        /// Also cancels any resume countdown, so callers get both stopped with one call.
        /// </summary>
        private void StopPauseCountdown()
        {
            StopResumeCountdown();
            if (_pauseCountCoroutine != null)
            {
                StopCoroutine(_pauseCountCoroutine);
                _pauseCountCoroutine = null;
            }
        }

        /// <summary>
        /// Each pass waits until play is unblocked, counts one second, reports it and then sleeps
        /// one second. Because the count comes before the sleep, the first second is counted right
        /// at start. With MaxGameplayTime 120, the 120th increment ends the game.
        /// </summary>
        IEnumerator GameTimer()
        {
            while (true)
            {
                // The old value is captured before the wait so that Session gets the exact old/new
                // pair.
                var oldGameTime = CurrentGameplayTime;
                yield return new WaitWhile(() =>
                    IsGamePaused || IsGameOver || !IsGameStarted || ShouldPauseTimer);
                CurrentGameplayTime++;
                Session.Instance.UpdateField("gameTimer", oldGameTime, CurrentGameplayTime);
                OnGameTimeElapsed.SafeInvoke(CurrentGameplayTime);
                if (CurrentGameplayTime >= MaxGameplayTime)
                {
                    GameOverOnGameTimerMaxed();
                    StopGameTimer();
                    break;
                }

                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Clearing the handle lets StartGameTimer start a new timer later.
        /// </summary>
        void StopGameTimer()
        {
            if (_gameTimerCoroutine != null)
            {
                StopCoroutine(_gameTimerCoroutine);
                _gameTimerCoroutine = null;
            }
        }

        void StartGameTimer()
        {
            if (_gameTimerCoroutine == null)
            {
                _gameTimerCoroutine = StartCoroutine(GameTimer());
            }
        }
        #endregion

        #region HandleDALVORIX

        void SubmitResultToDALVORIX(Match3SessionInfo m3Session, Session.DALVORIXGameEndReason gameEndReason)
        {
            // The duration sent is ScoreData.PlayDuration minus the pause seconds used. For
            // example, with 90000 ms of play, a starting allowance of 30 and 20 left, 10 s are
            // removed and 80000 ms are reported.
            Match3SessionResult result = new Match3SessionResult(
                m3Session.SessionId,
                Convert.ToInt64(ScoreData.StartTime.ToUnixTimeDouble()),
                Convert.ToInt64(ScoreData.EndTime.ToUnixTimeDouble()),
                ScoreData.GameScore,
                gameEndReason,
                Convert.ToInt64(ScoreData.PlayDuration.TotalMilliseconds -
                                TimeSpan.FromSeconds(_pauseAllowanceAtStart - Session.Instance.remainingPauseTime).TotalMilliseconds),
                ScoreData.LevelCompleted,
                m3Session.MaxGameplayDuration,
                m3Session.LevelCollection.ToArray()
            );
            // Submission errors are only logged, so the game-over flow that called this still
            // finishes.
            try
            {
                Session.Instance.SubmitResult(result);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to submit score");
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Handles an end signalled by the session and submits with the session's own reason. For
        /// PAUSE_TIME_LIMIT_EXCEEDED it returns right after submitting. For any other reason, it
        /// queues flag resets, coroutine stops and OnGameOver on the main thread, because those
        /// touch Unity state.
        /// </summary>
        void SubmitScoreOnDALVORIXGameEnd(DALVORIXNotificationEventArgs dalvorixNotification)
        {
            IsGameOver = true;
            ScoreData.EndTime = DateTime.Now;
            ScoreData.GameScore = PlayerScore;
            SubmitResultToDALVORIX(SessionConfig, dalvorixNotification.notification);
            Debug.Log(dalvorixNotification.message);

            if (dalvorixNotification.notification == Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED)
            {
                return;
            }

            UnityMainThreadDispatcher.Instance.Enqueue(() =>
            {
                IsGameStarted = false;
                IsGamePaused = false;
                OnGamePaused.SafeInvoke(false);
                StopPauseCountdown();
                OnGameOver.SafeInvoke(GameOverCondition.None, dalvorixNotification.message);
            });
        }

        #endregion
    }
}
