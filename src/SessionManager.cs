/*
 * Owns the timing and result of one game session. Initialize waits half a second, loads the
 * session info from the session service, sets a wall-clock deadline MaxGameplayDuration seconds
 * away, and starts a coroutine that ends the session once that deadline passes. Pausing freezes
 * the countdown; resuming pushes the deadline back by the paused time and adds that time to a
 * total, which GetRemainingPauseTime subtracts from the allowed pause. Every ending path reaches
 * InformSessionEnd except QuitGame, which raises the end event and quits without submitting. Other
 * components use the four session events and read time, score and the SessionData record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Profiling;

using System.Xml.Serialization;

/// <summary>
/// Holds one session's info and result counters; SessionManager creates a fresh instance in
/// InitializeInternal and fills it in as play goes on.
/// </summary>
public class SessionData
{

    /// <summary>
    /// Both timestamps hold DateTime.Now.Ticks, which is local time counted in 100-nanosecond
    /// units.
    /// </summary>
    public long actualStartTime;    // Actual system time when session started
    public long actualEndTime;      // Actual system time when session ended
    public int score;           // Session score submitted as the score for this session
    public int levelsCompleted;     // Complete level count - number of times successfully cleared the play area by removing all removable parts
    public int leftoverTime;            // Leftover players' time at the time of

    /// <summary>
    /// Starts as MaxGameplayDuration and is reduced by the seconds left when EndSession or
    /// ForceEndSession ends play early; a timeout keeps the full value.
    /// </summary>
    public int gameplayDuration;    // Actual duration of the gameplay excluding paused duration
    public MatchThreeLevelConfig[] levelConfigs;
    public MatchThreeSessionInfo _sessionInfo;
    public BBSessionResult bBSessionResult;

    public int TotalBubblesBusted;
    public int NumberOfPowerupsProduced;
    public int NumberOfPowerupsCollected;
    public Session.DALVORIXGameEndReason gameEndReason;
}

/// <summary>
/// Reached through the static Get assigned in Awake, so if several instances exist the last one to
/// wake is the one used.
/// </summary>
public class SessionManager : MonoBehaviour
{

    public delegate void SessionEventDelegate();
    public event SessionEventDelegate SessionEndedEvent;
    public event SessionEventDelegate SessionStartedEvent;
    public event SessionEventDelegate SessionPausedEvent;
    public event SessionEventDelegate SessionResumedEvent;
    private System.Action<bool> lastActionDeledate;
    private SessionData sessionData;


    private const string URL = "http://google.com";

    public static SessionManager Get;
    bool applicationPauseResumed = true;


    /// <summary>
    /// The wall-clock moment the session runs out; it starts as start time plus MaxGameplayDuration
    /// and moves later by the length of each pause.
    /// </summary>
    System.DateTime expectedEndTime;

    /// <summary>
    /// Whole seconds paused across all completed pauses, with each pause rounded before it is
    /// added.
    /// </summary>
    int totalSecSessionPasued = 0;
    System.DateTime lastPauseTime;
    System.DateTime lastResumeTime;
    bool pauseSession = false;
    /// <summary>
    /// Set by the first pause and never cleared; until it is set, GetRemainingPauseTime returns the
    /// full allowance.
    /// </summary>
    bool pauseHappenOnes = false;

    Coroutine thread;
    /// <summary>
    /// True while ThreadFunction runs; EndSession and ForceEndSession check it so they act only
    /// while the countdown is live.
    /// </summary>
    bool threadAlive;

    public SessionDemo currentSession;
    private int previousEETS;

    int randomAdder;

	void Awake() {
		Get = this;
        // A random offset from 100 to 999, used only in the Timer bookkeeping inside
        // GetTotalSecondRemaining.
        randomAdder = UnityEngine.Random.Range(100,1000);
        totalSecSessionPasued = 0;
        pauseSession = false;
        pauseHappenOnes = false;
	}

	void Start() {
        // Stores a failure placeholder under SessionResult, which stands until
        // SendSessionDataToServer overwrites it.
        PerpareSessionEndResult();


	}

    void OverrideSessionData()
    {
        // A stored MaxSessionTime above zero replaces the session length, while zero, a negative
        // value or a missing key keeps the server value. This runs before the deadline is
        // computed, so the override changes the deadline too.
        if (!PlayerPrefs.HasKey("MaxSessionTime")) {return;} 
            

        int MaxSessionTime = PlayerPrefs.GetInt("MaxSessionTime");

        if (MaxSessionTime > 0) {
            sessionData._sessionInfo.MaxGameplayDuration = MaxSessionTime;
        }
    }

    void PerpareSessionEndResult()
    {
        PlayerPrefs.SetString("SessionResult", "Fail to submit the data to server");
        PlayerPrefs.Save();
    }


    void FetchingDateFromServer()
    {
        sessionData._sessionInfo = Session.Instance.GetSessionInfo<MatchThreeSessionInfo>();

        OverrideSessionData();

    }

    void UpdateSessionParameterBegin()
    {
        sessionData.actualStartTime = System.DateTime.Now.Ticks;
        sessionData.gameplayDuration = sessionData._sessionInfo.MaxGameplayDuration;
        sessionData.score = 0;
    }

    void CalculatedSessionPasueTime()    
    {
        //keep track of total pausing time session
        double currentPasueTime = System.DateTime.Now.Subtract(lastPauseTime).TotalSeconds;
        // The total keeps rounded seconds, so a 12.6 second pause adds 13, while the deadline
        // below is moved by the exact span.
        int totalPasueTimeInSec = Mathf.RoundToInt((float)currentPasueTime);

        totalSecSessionPasued += totalPasueTimeInSec;
        print("totalSecSessionPasued ======" + totalSecSessionPasued);

        int expectedTime_sec, expectedTime_milisec;

        // A 12.345 second pause splits into 12 s and 345 ms, so expectedEndTime moves about 12.345
        // s later and the countdown resumes from roughly where it stood at the pause.
        ConvertTotalSec(currentPasueTime, out expectedTime_sec, out expectedTime_milisec);
        expectedEndTime = expectedEndTime.Add(new TimeSpan(0, 0, 0, expectedTime_sec, expectedTime_milisec));

        Debug.Log("pasue interval: " + expectedTime_sec + " ||" + expectedTime_milisec);
    }

    int ReturntotalPausedTime()
    {
        // Total paused seconds including the pause in progress, truncated to whole seconds.
        return (int)(totalSecSessionPasued + System.DateTime.Now.Subtract(lastPauseTime).TotalSeconds);
    }

    void ConvertTotalSec(double totalSecond, out int sec, out int milisec)
    {
        sec = (int)totalSecond;
        // The milliseconds are the fractional part times 1000, truncated, so 2.75 gives 2 and 750.
        milisec = (int)(totalSecond * 1000 - sec * 1000);
    }

    IEnumerator ThreadFunction()
    {
        bool isRunning = true;

        threadAlive = true;
        while (isRunning)
        {
            // The deadline is checked every frame, but not while paused or backgrounded; by the
            // time checking resumes, ResumeSession has already moved the deadline, so a pause
            // cannot end the session.
            if (applicationPauseResumed && !pauseSession) {
                if (System.DateTime.Now.Subtract(expectedEndTime).TotalSeconds > 0)
                    isRunning = false;
            }
            yield return null;
        }

        // Cleared before InformSessionEnd so that method does not try to stop this coroutine from
        // inside itself.
        threadAlive = false;
        InformSessionEnd(Session.DALVORIXGameEndReason.OUT_OF_TIME, "Your time is up.");
    }

    void UpdateSessionParameterEnd()
    {
        sessionData.actualEndTime = System.DateTime.Now.Ticks;
    }

    void InformSessionEnd(
        Session.DALVORIXGameEndReason gameEndReason,
        string msg)
    {
        sessionData.gameEndReason = gameEndReason;
        UpdateSessionParameterEnd();
        // The result is submitted and the end screen is shown before listeners hear
        // SessionEndedEvent, and GameOver is set last.
        SendSessionDataToServer(sessionData._sessionInfo, msg);

        if (SessionEndedEvent != null) {            
            SessionEndedEvent();
        }

        //needed for auto exit from Thread thats is stle suspended running
        if (threadAlive) {
            StopCoroutine(thread);
            threadAlive = false;
        }

		LevelManager.gameState = GameState.GameOver;
    }

    void SendSessionDataToServer(MatchThreeSessionInfo si, string endMessage = "")
    {
        
        BBSessionResult bBSessionResult = new BBSessionResult(si.SessionId, sessionData.actualStartTime, sessionData.actualEndTime, sessionData.score, sessionData.gameEndReason, sessionData.TotalBubblesBusted, sessionData.NumberOfPowerupsProduced, sessionData.NumberOfPowerupsCollected, sessionData.gameplayDuration, si.PowerUpTableEntries, si.MaxGameplayDuration);
        Debug.Log(
            "ID:" + si.SessionId + 
            " ActualStartTime:" + sessionData.actualStartTime + 
            " ActualEndTime:" + sessionData.actualEndTime + 
            " Score:" + sessionData.score + 
            " TotalBubblesBusted:" + sessionData.TotalBubblesBusted + 
            " NumberOfPowerupsProduced:" + sessionData.NumberOfPowerupsProduced + 
            " NumberOfPowerupsCollected: " + sessionData.NumberOfPowerupsCollected +
            " gamePlayduration:" + sessionData.gameplayDuration +
            "MaxGameplayDuration: " + si.MaxGameplayDuration);

        // A failed submission is only logged. The finally block still shows the end screen and
        // writes SessionResult and FinalScore whether or not SubmitResult threw.
        try
        {
            Session.Instance.SubmitResult(bBSessionResult);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Failed to submit score");
            Debug.LogError(e);
            Debug.LogError("<color=red>Send Data To Server failed " + e + "</color>");
        }
        finally
        {
            // Falls back to searching the scene when no SessionDemo has been assigned.
            if (currentSession == null) {//should not happend
                currentSession = FindObjectOfType<SessionDemo>();
            }

            currentSession.LoadEndScreen(endMessage);
            PlayerPrefs.SetString("SessionResult", 
                " ID: " + si.SessionId + 
                "\n ActualStartTime: " + sessionData.actualStartTime + 
                "\n ActualEndTime: " + sessionData.actualEndTime + 
                "\n Score: " + sessionData.score +
                "\n TotalBubblesBusted:" + sessionData.TotalBubblesBusted + 
                "\n NumberOfPowerupsProduced:" + sessionData.NumberOfPowerupsProduced + 
                "\n NumberOfPowerupsCollected: " + sessionData.NumberOfPowerupsCollected +
                "\n gamePlayduration:" + sessionData.gameplayDuration
            );
            PlayerPrefs.SetInt("FinalScore", sessionData.score);
            PlayerPrefs.Save();
        }
    }
    private void InitializeInternal() {
        sessionData = new SessionData();
        FetchingDateFromServer();

        // TimeSpan(0, 0, s) means hours, minutes and seconds, so a MaxGameplayDuration of 180 puts
        // the deadline three minutes from now.
        expectedEndTime = System.DateTime.Now.Add(new System.TimeSpan(0, 0, sessionData._sessionInfo.MaxGameplayDuration));

        applicationPauseResumed = true;

        threadAlive = false;
        thread = StartCoroutine(ThreadFunction());
        
        UpdateSessionParameterBegin();
        
        // Listeners run only after sessionData holds the session info and start values;
        // PowerUpManager reads its power-up table from it in this handler.
        if (SessionStartedEvent != null) {
            SessionStartedEvent();
        }
    }
    public void Initialize() {
        // Invoke looks the method up by its name string, so this string has to match
        // InitializeInternal's name.
        Invoke("InitializeInternal", 0.5f);
    }

    // Interface for controller
    public void PasueSession() {
        Debug.Log("????**** = " + pauseSession);
        // Repeated calls while paused are ignored, so lastPauseTime keeps the moment the pause
        // began; the flags are set only after SessionPausedEvent has run.
        if (!pauseSession) {
            {
                Debug.Log("<color=blue>Paused</color>");
                lastPauseTime = System.DateTime.Now;

                
                Session.Instance.PauseSession();

                if (SessionPausedEvent != null) {
                    SessionPausedEvent();
                }
                pauseHappenOnes = true;
                pauseSession = true;
            }
        }
    }

    public void ResumeSession() {
        // The deadline is pushed back before listeners run; a resume without a prior pause only
        // logs a warning.
        if (pauseSession) {
            {
                Session.Instance.ResumeSession();

                CalculatedSessionPasueTime();
               
                Debug.Log("<color=yellow>Resumed</color>");
                if (SessionResumedEvent != null) {
                    SessionResumedEvent();
                }
                pauseSession = false;
            }
        } else {
                Debug.LogWarning("Session is not paused before");
        }
    }

    public void SetScore(int score) {
        if (sessionData != null) {
            sessionData.score = score;
        }
        else {
            Debug.LogError("SessionData is null");
        }
    }

    public int GetScore()
    {
        return sessionData.score;
    }



    public int GetTotalSecondRemaining() {
        // While running, the result is the whole seconds to the deadline, truncated, so 89.9 s
        // left reads 89.
        if (!pauseSession) {
            int res = (int)expectedEndTime.Subtract(System.DateTime.Now).TotalSeconds;
            // Reports the new value together with the previous one. previousEETS stores res plus
            // randomAdder and the offset is removed when it is passed back, so after res 90 the
            // next call passes 90 as the prior value. On the first call previousEETS is 0, so the
            // prior value passed is minus randomAdder.
            Session.Instance.UpdateField("Timer", previousEETS - randomAdder,res);
            previousEETS = res + randomAdder;
            return Mathf.Clamp(res, 0, int.MaxValue);
        }
        else {        
            // While paused the deadline has not moved yet, so adding the time spent paused keeps
            // the value fixed: with 100 s left at the pause and 30 s into it, this is 70 plus 30,
            // still 100.
            int res = (int)(expectedEndTime.Subtract(System.DateTime.Now).TotalSeconds + 
                System.DateTime.Now.Subtract(lastPauseTime).TotalSeconds);
            return Mathf.Clamp(res, 0, int.MaxValue);
        }
    }

    public int GetSessionTimer() {
        // Elapsed session seconds: with MaxGameplayDuration 180 and 150 remaining this is 30;
        // PowerUpManager compares it with spawn times.
        return (sessionData._sessionInfo.MaxGameplayDuration - GetTotalSecondRemaining());
    }

    public int GetRemainingPauseTime() {
        Debug.Log(Session.Instance.remainingPauseTime);
        int timeLeft = sessionData._sessionInfo.MaxPauseDuration;
        // After the first pause, the completed total and any pause in progress are subtracted from
        // the allowance: 60 allowed, 20 already used and 15 into the current pause leaves 25,
        // never below 0.
        if (pauseHappenOnes) {
            if (pauseSession) {
                timeLeft =
                    sessionData._sessionInfo.MaxPauseDuration -
                    totalSecSessionPasued -
                    (int)System.DateTime.Now.Subtract(lastPauseTime).TotalSeconds;
            }
            else {
                timeLeft =
                    sessionData._sessionInfo.MaxPauseDuration -
                    totalSecSessionPasued;
            }
            timeLeft = Mathf.Clamp(timeLeft, 0, int.MaxValue);

        } 

      
        return Mathf.Clamp(timeLeft, 0, int.MaxValue);
    }

    public void EndSession(Session.DALVORIXGameEndReason gameEndReason)
    {
        // Acts only while the countdown runs, so a session already ended by timeout or by another
        // path is not ended twice.
        if (threadAlive) {
            StopCoroutine(thread);
            threadAlive = false;
            sessionData.leftoverTime = (int)expectedEndTime.Subtract(System.DateTime.Now).TotalSeconds;
            // Trims unused time from the reported duration: 180 allowed with 40 seconds left
            // records 140.
            sessionData.gameplayDuration -= sessionData.leftoverTime;
            InformSessionEnd(gameEndReason, string.Empty);
        }
        else {
            Debug.LogWarning("<color=red>Session is dead</color>");
            threadAlive = false;
        }
    }

    public void QuitGame()
    {
        // Quitting stops the countdown and raises SessionEndedEvent but skips InformSessionEnd, so
        // no result is submitted and no end screen is shown from here.
        StopCoroutine(thread);

        if (SessionEndedEvent != null) {
            SessionEndedEvent();
        }

        //needed for auto exit from Thread thats is stle suspended running
        if (threadAlive) {
            StopCoroutine(thread);
            threadAlive = false;
        }

        Session.Instance.Quit();
    }

    public IEnumerator ForceEndSession(DALVORIXNotificationEventArgs args)
    {
        // Waits one frame, then follows the same steps as EndSession, using the reason and message
        // from the notification.
        yield return null;
        if (threadAlive) {
            StopCoroutine(thread);
            threadAlive = false;
            sessionData.leftoverTime = (int)expectedEndTime.Subtract(System.DateTime.Now).TotalSeconds;
            sessionData.gameplayDuration -= sessionData.leftoverTime;
            InformSessionEnd(args.notification, args.message);
        }
        else {
            Debug.LogWarning("<color=red>Session is dead</color>");
        }
    }

    public SessionData GetSessionData()
    {
        return sessionData;
    }

    public void SetTotalBubblesBusted(int totalBubblesBusted)
    {
        // Adds to the running total rather than replacing it; the two methods below do the same.
        sessionData.TotalBubblesBusted += totalBubblesBusted;
    }

    public void SetNumberOfPowerupsProduced(int numberOfPowerupsProduced)
    {
        sessionData.NumberOfPowerupsProduced += numberOfPowerupsProduced;
    }

    public void SetNumberOfPowerupsCollected(int numberOfPowerupsCollected)
    {
        sessionData.NumberOfPowerupsCollected += numberOfPowerupsCollected;
    }


    void OnApplicationPause(bool pause) {
        Debug.Log("<color=green> OnAppliocationPause : </color> " + pause);
        // Going to the background pauses once and clears applicationPauseResumed, so the countdown
        // stops checking the deadline until focus returns.
        if (thread != null && threadAlive == true) {
            if (applicationPauseResumed == true && pause == true) {
                PasueSession();
                applicationPauseResumed = false;
            }
        }
    }

    void OnApplicationFocus(bool focus) {
        Debug.Log("<color=green> OnApplicationFocus : </color> " + focus);
        if (thread != null && threadAlive == true) {
            // On regaining focus the session resumes, which moves the deadline. It is paused again
            // straight away when the service reports pause time left, so the player returns to the
            // pause popup.
            if (applicationPauseResumed == false && focus == true && LevelManager.gameState != GameState.GameOver) {
                ResumeSession();
                if (Session.Instance.remainingPauseTime > 0)
                    PasueSession();

                applicationPauseResumed = true;
            }

            // Losing focus pauses the same way as going to the background; neither branch acts
            // once the game state is GameOver.
            if (applicationPauseResumed == true && focus == false && LevelManager.gameState != GameState.GameOver) {
                PasueSession();
                applicationPauseResumed = false;
            }
        }
    }

    void Update() {
        // Escape, which Unity also reports for the Android back button, pauses the session;
        // further presses are ignored by PasueSession while already paused.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            PasueSession();
        }
    }
}
