/*
 * Runs one round of the fruit-cutting game and reports it to the session behind Session.Instance.
 * Start reads the session config, subscribes to the session's GameEnd event and starts play. Cuts
 * arrive through AddScore, which builds timed combos, and misses arrive through MissedFruit, which
 * ends the round at MaxLifes. Pausing runs a countdown against the session's remaining pause time
 * and ends the round when that time is used up; unpausing runs a short resume countdown. The
 * fruit, bomb, pause-timer and session game-end paths each stamp ScoreData and submit a result,
 * while other components follow along through the static events.
 */
using DG.Tweening;
using FruitSalad.Gameplay.Spawnables;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : GenericManager<GameManager>
{
    [Range(2, 20)]
    public float BombStartTimeDelay;
    public float SpawnDelay;    // Spawn Delay for the Objects
    public int TotalObjectsInScreen;    // Number of Total object spawns in the Screen
    public float VelocityIncreaseRate;
    [Space]
    [Range(50, 100)]
    public float bladeSwiftness;
    [Tooltip("Min Speed Required to Cut")]
    public float MinimumBladeSpeed;
    [HideInInspector]
    public bool IsGameOver = false;
    [HideInInspector]
    public bool IsGameStarted = false;
    /// <summary>
    /// MissedFruit ends the round when the miss count reaches this value, so with 3 the third miss
    /// ends it.
    /// </summary>
    public int MaxLifes = 3;

    /// <summary>
    /// These events are static, so subscriptions outlive any single GameManager instance unless
    /// listeners remove them.
    /// </summary>
    public static Action OnConfigDownloaded;
    public static Action OnGameStart;
    public static Action<bool> OnGamePaused;
    public static Action<float> OnAddScore;
    public static Action<int, Vector2, SpawnableTags> OnMissedFruit;
    public static Action OnBombReachedGround;
    public static Action<GameOverCondition, Transform, string> OnGameOver;
    public static Action OnGameRestarts;
    public static Action<Vector3, int, int> OnComboEnd;
    public static Action<int> OnPauseTimer;
    public static Action<int> OnResumeTimer;

    public FNSessionInfo SessionConfig;

    private bool _gamePaused;
    public bool IsGamePaused
    {
        get { return _gamePaused; }
        set { _gamePaused = value; }
    }
    private int _fruitMissed;
    public int FruitMissCount
    {
        get { return _fruitMissed; }
    }
    private int _playerScore;
    public int PlayerScore
    {
        get { return _playerScore; }
    }
    private int _scoreBonus;
    /// <summary>
    /// Session pause time left when the round started. The submission step subtracts the time still
    /// left from it to get the pause time used.
    /// </summary>
    private int _pauseAllowanceAtStart;
    [SerializeField]
    private int _baseScore;
    public GameData.ScoreData ScoreData { get; set; }

    /// <summary>
    /// Combo state. Because this is a struct held in the _combo field, members must be changed
    /// through _combo directly; changing a copy in a local would leave the stored state untouched.
    /// </summary>
    [Serializable]
    struct ComboDetails
    {
        public float DurationInSeconds;
        public TextColor[] TextColors;
        [HideInInspector]
        public int Count;
        [HideInInspector]
        public bool IsStarted;
        [HideInInspector]
        public Vector2 DisplayMinPosition;
        [HideInInspector]
        public Vector2 DisplayMaxPosition;
        /// <summary>
        /// Non-null while the combo window is open. ComboDurationCoroutine sets it back to null,
        /// and AddScore opens a new window only when it is null.
        /// </summary>
        public IEnumerator DurationCoroutine;
    }
    [SerializeField]
    private ComboDetails _combo;

    [Serializable]
    public struct TextColor
    {
        public Color Primary;
        public Color Highlight;
    }

    protected override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = 45;
        // Created here, before Start, because GetSessionConfig writes into it.
        ScoreData = new GameData.ScoreData();
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// Subscribes to the platform's game-end notification, reports an initial miss count of
    /// zero and starts the round.
    /// </summary>
    private void Start()
    {
        GetSessionConfig();
        Session.Instance.GameEnd += SubmitScoreOnMPLGameEnd;
        Session.Instance.UpdateField("Fruit Miss Count", _fruitMissed, _fruitMissed);
        // No menu here starts the round: it starts once the config is loaded.
        StartGamePlay();
    }
    private void GetSessionConfig()
    {
        // Must run before StartGamePlay, which copies SessionConfig.SessionId into ScoreData. The
        // whole config is kept as indented JSON for the score record.
        SessionConfig = Session.Instance.GetSessionInfo<FNSessionInfo>();
        Debug.Log("Session ID: " + SessionConfig.SessionId);
        ScoreData.ObjectGenerationData = JsonConvert.SerializeObject(SessionConfig, Formatting.Indented);
        OnConfigDownloaded.SafeInvoke();
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Both losing and regaining focus pause the round. On regaining focus, the running pause
        // countdown is stopped first, so SetPause starts a fresh one timed from the session's
        // current remaining pause time.
        if (IsGameOver || !IsGameStarted)
            return;

        if (hasFocus)
        {
            StopPauseCountdown();
        }
        SetPause(true);
    }

    public void StartGamePlay()
    {
        _fruitMissed = 0;
        _playerScore = 0;
        IsGameOver = false;
        IsGameStarted = true;
        ScoreData.SessionID = SessionConfig.SessionId;
        // StartTime becomes the start time in the submitted result.
        ScoreData.StartTime = DateTime.Now;
        _pauseAllowanceAtStart = Session.Instance.remainingPauseTime;
        OnGameStart.SafeInvoke();
    }

    /// <summary>
    /// Only clears the flags and notifies listeners; score and miss count are reset by
    /// StartGamePlay.
    /// </summary>
    public void GameRestart()
    {
        IsGameStarted = false;
        IsGameOver = false;
        OnGameRestarts.SafeInvoke();
    }

    // Set Pause
    public void SetPause(bool isPause)
    {
        // Pausing cancels a pending resume and starts the pause countdown only if none is running,
        // so repeated pause calls keep the existing timer. Unpausing stops the pause countdown and
        // starts the resume countdown. The session resumes at once, while IsGamePaused stays true
        // until the resume countdown ends.
        if (isPause)
        {
            StopResumeCountdown();
            if (_pauseRoutine == null)
                StartPauseCountdown();
            Session.Instance.PauseSession();
        }
        else
        {
            StopPauseCountdown();
            if (_resumeRoutine == null)
                StartResumeCountdown();
            Session.Instance.ResumeSession();
        }
    }

    /// <summary>
    /// Each cut inside the open window counts toward the combo. The window is timed from the
    /// combo's first cut; later cuts do not extend it, because a new ComboDurationCoroutine starts
    /// only when none is running.
    /// </summary>
    public void AddScore(Vector2 fruitPosition)
    {
        if (IsGameOver)
            return;

        if (_combo.IsStarted)
        {
            _combo.Count++;
            _scoreBonus = GetComboScore(_combo.Count);
            UpdateComboDisplayPosition(fruitPosition);
            // Stopping by name only affects coroutines started by name, so both calls use the
            // string. Each further cut restarts the 0.2 second delay, so the popup appears only
            // after the combo's last cut.
            StopCoroutine("ShowComboCoroutine");
            StartCoroutine("ShowComboCoroutine");
        }
        else
        {
            // First cut of a new combo: the bounds collapse onto this fruit and the cut earns the
            // base score.
            _combo.Count = 1;
            _scoreBonus = _baseScore;
            _combo.DisplayMinPosition = _combo.DisplayMaxPosition = fruitPosition;
        }

        if (_combo.DurationCoroutine == null)
        {
            _combo.IsStarted = true;
            _combo.DurationCoroutine = ComboDurationCoroutine();
            StartCoroutine(_combo.DurationCoroutine);
        }

        int previousScore = _playerScore;
        _playerScore += _scoreBonus;
        OnAddScore.SafeInvoke(PlayerScore);
        Session.Instance.UpdateScore(previousScore, _playerScore);
    }

    /// <summary>
    /// The miss count goes to listeners and to the session under the same "Fruit Miss Count" key
    /// that Start and the submission step use, with its old and new values.
    /// </summary>
    public void MissedFruit(Vector2 position, SpawnableTags spawnableTag)
    {
        if (IsGameOver)
            return;

        AudioManager.Play(FC_SFX.FruitMissed);
        int previousValue = _fruitMissed;
        _fruitMissed++;
        OnMissedFruit.SafeInvoke(FruitMissCount, position, spawnableTag);
        Session.Instance.UpdateField("Fruit Miss Count", previousValue, _fruitMissed);

        if (FruitMissCount >= MaxLifes)
        {
            GameOverViaFruitMiss();
        }
    }

    /// <summary>
    /// Only notifies listeners; no miss is counted and the round does not end here.
    /// </summary>
    public void BombReachedGround()
    {
        OnBombReachedGround.SafeInvoke();
    }

    /// <summary>
    /// EndTime and GameScore are set before submitting because the result is built from them.
    /// </summary>
    private void GameOverViaFruitMiss()
    {
        IsGameStarted = false;
        IsGameOver = true;
        ScoreData.GameScore = PlayerScore;
        ScoreData.EndTime = DateTime.Now;
        OnGameOver.SafeInvoke(GameOverCondition.Fruit, null, string.Empty);
        SubmitResultToMPL(Session.DALVORIXGameEndReason.OUT_OF_LIVES, SessionConfig);
    }

    /// <summary>
    /// Also reported as OUT_OF_LIVES, like a fruit-miss ending; the bomb's transform goes to
    /// OnGameOver listeners.
    /// </summary>
    public void GameOverViaBomb(Transform bomb)
    {
        IsGameStarted = false;
        IsGameOver = true;
        ScoreData.GameScore = PlayerScore;
        ScoreData.EndTime = DateTime.Now;
        OnGameOver.SafeInvoke(GameOverCondition.Bomb, bomb, string.Empty);
        SubmitResultToMPL(Session.DALVORIXGameEndReason.OUT_OF_LIVES, SessionConfig);
    }

    /// <summary>
    /// Reached when the pause countdown expires, or straight from StartPauseCountdown when no pause
    /// time is left. Listeners hear that the pause ended before the game over is announced.
    /// </summary>
    private void GameOverOnPauseTimerMaxed()
    {
        IsGamePaused = false;
        OnGamePaused.SafeInvoke(false);
        StopPauseCountdown();
        IsGameStarted = false;
        IsGameOver = true;
        ScoreData.EndTime = DateTime.Now;
        ScoreData.GameScore = PlayerScore;
        OnGameOver.SafeInvoke(GameOverCondition.PauseTimer, null, string.Empty);
        SubmitResultToMPL(Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED, SessionConfig);
        Debug.Log("Submitting score on pause timer quota exceeds");
    }
    /// <summary>
    /// Leaves the session and stops the pause countdown without submitting a result.
    /// </summary>
    public void GameQuit()
    {
        Session.Instance.Quit();
        StopPauseCountdown();
        IsGameStarted = false;
        IsGameOver = true;
    }

    /// <summary>
    /// Null means no countdown of that kind is running; SetPause relies on this so it never starts
    /// a second one.
    /// </summary>
    Coroutine _pauseRoutine;
    Coroutine _resumeRoutine;

    private void StartPauseCountdown()
    {
        OnGamePaused.SafeInvoke(true);
        IsGamePaused = true;

        if (Session.Instance.remainingPauseTime > 0)
        {
            // The remaining pause time is InvokeAfter's delay, with the game-over method as its
            // action. The tick callback plays the clock sound and reports the remaining time. The
            // clamp keeps that value at zero or above: 5 stays 5, and -1 becomes 0.
            _pauseRoutine = this.InvokeAfter(GameOverOnPauseTimerMaxed, Session.Instance.remainingPauseTime, () =>
            {
                AudioManager.Play(FC_SFX.ClockTick1);
                OnPauseTimer.SafeInvoke(Mathf.Clamp(Session.Instance.remainingPauseTime, 0, Session.Instance.remainingPauseTime));
            }, 1, 0.1f);
        }
        else
        {
            GameOverOnPauseTimerMaxed();
        }
    }

    private void StopPauseCountdown()
    {
        if (_pauseRoutine != null)
        {
            StopCoroutine(_pauseRoutine);
            _pauseRoutine = null;
        }
    }
    private void StartResumeCountdown()
    {
        // The delay argument is read once, as 2, when InvokeAfter is called. Decrementing the
        // captured local later changes only what ticks report: the first tick reports 3 and the
        // next 2.
        var resumeCD = 2;
        _resumeRoutine = this.InvokeAfter(() =>
        {
            OnGamePaused.SafeInvoke(false);
            IsGamePaused = false;
        }, resumeCD, () =>
        {
            OnResumeTimer.SafeInvoke(resumeCD + 1);
            resumeCD--;
        }, 1, 0.1f);
    }
    private void StopResumeCountdown()
    {
        if (_resumeRoutine != null)
        {
            StopCoroutine(_resumeRoutine);
            _resumeRoutine = null;
        }
    }

    private void UpdateComboDisplayPosition(Vector2 position)
    {
        // The else-if only raises the maximum when the minimum did not change. Both bounds start at
        // the combo's first fruit, so a point can pass only one of them.
        if (position.x < _combo.DisplayMinPosition.x)
            _combo.DisplayMinPosition.x = position.x;
        else if (position.x > _combo.DisplayMaxPosition.x)
            _combo.DisplayMaxPosition.x = position.x;

        if (position.y < _combo.DisplayMinPosition.y)
            _combo.DisplayMinPosition.y = position.y;
        else if (position.y > _combo.DisplayMaxPosition.y)
            _combo.DisplayMaxPosition.y = position.y;
    }

    /// <summary>
    /// Bonus for the combo's latest cut, computed from _combo.Count, which equals comboCount at the
    /// only call site. With _baseScore 10, the second cut earns 20 + 5 = 25, the third 30 + 10 = 40
    /// and the fourth 40 + 20 = 60. The division is integer, so a base of 5 gives 10 + 2 = 12 for
    /// the second cut.
    /// </summary>
    private int GetComboScore(int comboCount)
    {
        return comboCount == 2 ? _baseScore * _combo.Count + _baseScore / 2 : _baseScore * _combo.Count + _baseScore * (_combo.Count - 2);
    }

    /// <summary>
    /// Closes the combo window; the next AddScore then starts a new combo at count 1.
    /// </summary>
    private IEnumerator ComboDurationCoroutine()
    {
        yield return new WaitForSeconds(_combo.DurationInSeconds);
        _combo.IsStarted = false;
        _combo.DurationCoroutine = null;
    }

    /// <summary>
    /// The popup shows the latest cut's bonus, not the combo's total.
    /// </summary>
    private IEnumerator ShowComboCoroutine()
    {
        yield return new WaitForSeconds(0.2f);
        // A single fruit gets no popup. The bounds are reset by the next combo's first fruit.
        if (_combo.Count > 1)
            OnComboEnd.SafeInvoke(CalculateComboDisplayPosition(), _combo.Count, _scoreBonus);
    }

    /// <summary>
    /// Centre of the combo's bounding box, projected by the main camera to screen coordinates.
    /// Bounds from (-2, 1) to (4, 3) give the world point (1, 2, 0) before projection.
    /// </summary>
    private Vector3 CalculateComboDisplayPosition()
    {
        Vector3 position = Vector3.zero;
        position.x = (_combo.DisplayMinPosition.x + _combo.DisplayMaxPosition.x) / 2;
        position.y = (_combo.DisplayMinPosition.y + _combo.DisplayMaxPosition.y) / 2;
        return Camera.main.WorldToScreenPoint(position);
    }

    public TextColor[] GetComboTextColors()
    {
        return _combo.TextColors;
    }

    private void SubmitResultToMPL(Session.DALVORIXGameEndReason gameEndReason, FNSessionInfo fnSession)
    {
        // The miss count is sent again, with equal old and new values, before the result is built.
        Session.Instance.UpdateField("Fruit Miss Count", _fruitMissed, _fruitMissed);

        // The duration is play time minus the pause time used this round. With a PlayDuration of
        // 90 s, 30 s of allowance at start and 18 s left, 12 s is taken off: 90000 - 12000 = 78000
        // ms.
        FNSessionResult result = new FNSessionResult(
            fnSession.SessionId,
            Convert.ToInt64(ScoreData.StartTime.ToUnixTimeDouble()),
            Convert.ToInt64(ScoreData.EndTime.ToUnixTimeDouble()),
            ScoreData.GameScore,
            gameEndReason,
            Convert.ToInt64(ScoreData.PlayDuration.TotalMilliseconds - TimeSpan.FromSeconds(_pauseAllowanceAtStart - Session.Instance.remainingPauseTime).TotalMilliseconds),
            fnSession.BombDropTableEntries,
            fnSession.ElementsTableEntries,
            fnSession.ElementsCombinationsTableEntries
            );
        // A failed submission is logged and not rethrown, so the game-over path that called this
        // still completes.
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
    /// Handles the session's GameEnd event, submitting with the session's own end reason. For
    /// PAUSE_TIME_LIMIT_EXCEEDED it stops after submitting. For any other reason, the pause reset
    /// and the OnGameOver call with the session's message are queued on UnityMainThreadDispatcher
    /// instead of running inline.
    /// </summary>
    private void SubmitScoreOnMPLGameEnd(DALVORIXNotificationEventArgs mplNotification)
    {
        IsGameStarted = false;
        IsGameOver = true;
        ScoreData.EndTime = DateTime.Now;
        ScoreData.GameScore = PlayerScore;
        SubmitResultToMPL(mplNotification.notification, SessionConfig);
        Debug.Log(mplNotification.message);

        if (mplNotification.notification == Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED)
            return;

        UnityMainThreadDispatcher.Instance.Enqueue(() =>
        {
            IsGamePaused = false;
            OnGamePaused.SafeInvoke(false);
            StopPauseCountdown();
            OnGameOver.SafeInvoke(GameOverCondition.None, null, mplNotification.message);
        });
    }

    private void Update()
    {
        // GetKeyDown fires once per press, and SetPause keeps a running pause countdown, so
        // pressing again while paused does not reset the timer.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetPause(true);
        }
    }
}
