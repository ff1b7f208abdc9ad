/*
 * Runs the in-game UI for a session. It listens to SessionManager's start, end, pause and resume
 * events, to the power-up events and to the session service's game-end event, and then starts the
 * session. Each frame while the session runs, it redraws the countdown and the remaining pause
 * time, scales the timer at one minute left, and turns it red with a sound at twenty seconds. The
 * pause and game-over popups are shown by moving them to the origin and hidden by moving them up.
 * Wall-clock stamps of start, pause and resume are used only to log the session's run time when it
 * ends.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SessionDemo : MonoBehaviour
{
    [Header("UI component Ref")]
    public Text timeRemaining;
    public Text timerText;
    public Text pauseTimeRemaining;
    public Text scoreText;
    public Text finalScore;

    public Text gameOverMsg;

    [Header("PopUpTransfrom")]
    public RectTransform pausePopupRecTrans;
    public RectTransform gameOverPopUpRecTrans;

    bool sessionRunging;
    public System.DateTime startTime, pauseTime, resumeTime;
    public System.TimeSpan timeSpan;

    bool animatingTimer;
    /// <summary>
    /// All subscriptions happen before Initialize, which raises SessionStartedEvent half a second
    /// later; PowerUpManager.Manager must already have been set by its Awake.
    /// </summary>
    void Start()
    {
        sessionRunging = false;
        SessionManager.Get.SessionStartedEvent += SessionStartedCallBack;
        SessionManager.Get.SessionEndedEvent += SessionCompletedCallBack;

        SessionManager.Get.SessionPausedEvent += PauseCallBack;
        SessionManager.Get.SessionResumedEvent += ResumeCallBack;

        //Power up active event
        PowerUpManager.Manager.PowerActiveEvent += PowerSetActiveCallBack;
        PowerUpManager.Manager.PowerDeactiveEvent += PowerSetDeactiveCallBack;

        Session.Instance.GameEnd += EndSessionofMainThread;

        SessionManager.Get.Initialize();
    }

    public void PasueGame()
    {
        Debug.Log("Pause Game");
        AudioManagar.instance.PlayButtonSound();
        SessionManager.Get.PasueSession();
        // Only the latest pause stamp is kept, and SessionCompletedCallBack pairs it with the
        // latest resume stamp.
        pauseTime = System.DateTime.Now;
    }

    public void ResumeGame()
    {
        AudioManagar.instance.PlayButtonSound();
        SessionManager.Get.ResumeSession();
        resumeTime = System.DateTime.Now;
    }

    public void QuitGame()
    {
        Debug.Log("End Session");
        sessionRunging = false;
        SessionManager.Get.QuitGame();
    }

    /// <summary>
    /// The game-end notification may arrive outside Unity's main loop, so ForceEndSession is
    /// enqueued as a coroutine on the main-thread dispatcher instead of being run here.
    /// </summary>
    public void EndSessionofMainThread(DALVORIXNotificationEventArgs args)
    {
        Debug.Log("End Session " + args.message);
        sessionRunging = false;
 
        UnityMainThreadDispatcher.Instance.Enqueue(SessionManager.Get.ForceEndSession(args));

    }
    void InternetDisconnectedCallBack()
    {
        print("InternetDisconnected");
    }
    void SessionStartedCallBack()
    {
        startTime = System.DateTime.Now;
        sessionRunging = true;
        LevelManager.gameState = GameState.Start;
		
        print("<color=green>SessionStarted</color>");
    }
    void SessionCompletedCallBack()
    {
        print("<color=red>SessionCompleted</color>");


		// When no pause happened, both stamps keep DateTime's default value and the result is 0; a
		// pause resumed 30 seconds later gives 30.
		double pausedSeconds = resumeTime.Subtract(pauseTime).TotalSeconds;
        print("Session PasueTime:" + pausedSeconds);

		LevelManager.gameState = GameState.GameFinish;
        sessionRunging = false;

        print("Session seesion runtime:" + (System.DateTime.Now.Subtract(startTime).TotalSeconds - pausedSeconds));
    }

    void PauseCallBack()
    {
        LevelManager.gameState = GameState.Pause;
        // Stops only the coroutines owned by this component; the input scripts are then told to
        // pause separately.
        StopAllCoroutines();
        Debug.Log("GameState : " + LevelManager.gameState);

        InGameScriptRefrences.strikerManager.inputScript.OnPause();
        InGameScriptRefrences.strikerManager.inputScript.dragBg.OnPause();

        OpenPausePopUp();
    }

    void ResumeCallBack()
    {
        Debug.Log("ResumeCallBack");
        // The game goes back to the play state after 0.5 s, unless the match ended or the game
        // paused again during that delay.
        StartCoroutine(ChangeToPlayStateAfterSomeTime());
        InGameScriptRefrences.strikerManager.inputScript.OnResume();

        ClosePausePopUp();
    }

    void PowerSetActiveCallBack(PowerupTypes powerType)
    {
        print("<color=green> Active : " + powerType.ToString() + "</color> || Time :" + SessionManager.Get.GetSessionTimer());
    }

    void PowerSetDeactiveCallBack(PowerupTypes powerType)
    {
        print("<color=red> Deactive : " + powerType.ToString() + "</color> || Time :" + SessionManager.Get.GetSessionTimer());
    }

    void OpenPausePopUp()
    {
        // Only the y coordinate is tested, so a popup already at y 0 counts as open and is left
        // where it is.
        if (pausePopupRecTrans.localPosition.y != 0) {
            pausePopupRecTrans.localPosition = Vector3.zero;
        }

    }

    void ShowGameOver(string endMessage)
    {



        finalScore.text = SessionManager.Get.GetScore().ToString();

        // Disabling the tween stops the one-minute scale animation started by AnimateTimer before
        // the game-over popup appears.
        timeRemaining.gameObject.GetComponent<TweenScale>().enabled = false;

        gameOverMsg.text = endMessage;

        if (gameOverPopUpRecTrans.localPosition.y != 0) {
            gameOverPopUpRecTrans.localPosition = Vector3.zero;
        }
        Debug.Log("ShowGameOver");

        AudioManagar.instance.MuteAudio(true);

    }

    void ClosePausePopUp()
    {


        if (pausePopupRecTrans.localPosition.y == 0) {
            // The popup is hidden by moving it 1500 units up rather than by deactivating it, and
            // OpenPausePopUp brings it back to the origin.
            pausePopupRecTrans.localPosition = Vector3.up * 1500f;
        }
    }

    IEnumerator ChangeToPlayStateAfterSomeTime()
    {
        yield return new WaitForSeconds(0.5f);

        if (LevelManager.gameState != GameState.GameOver) {
            LevelManager.gameState = GameState.Start;
            Debug.Log(" LevelManager.gameState : " + LevelManager.gameState);
        }

    }

    public void LoadEndScreen(string message)
    {
        ShowGameOver(message);
    }

    public void LoadEndScene()
    {
        // The scene is loaded by name, so EndScene must be in the build's scene list.
        SceneManager.LoadScene("EndScene");
    }

    void Update()
    {
        if (sessionRunging) {

            // 60 sec remainig, start timer zoom away
            if (SessionManager.Get.GetTotalSecondRemaining() <= 60 && !animatingTimer) {
                animatingTimer = true;
                AnimateTimer();
            }

            //20 sec realining, change color and play sound
            if (SessionManager.Get.GetTotalSecondRemaining() <= 20 && timeRemaining.color != Color.red) {
                Debug.Log("Change Color");
                AudioManagar.instance.PlayTimerAlertSound();
                timeRemaining.color = Color.red;
            }

            timeRemaining.text = FormatTimeString(SessionManager.Get.GetTotalSecondRemaining());
            // The pause counter is read from the session service, not from
            // SessionManager.GetRemainingPauseTime.
            pauseTimeRemaining.text = FormatTimeString(Session.Instance.remainingPauseTime);
        }
    }

    void StartTimerSound()
    {
        AudioManagar.instance.PlayTimerAlertSound();
    }

    /// <summary>
    /// Clamps negatives to zero, then splits the value into whole minutes and the remainder: 125
    /// gives "2:05" and 600 gives "10:00". Minutes are not padded, and a fractional input keeps its
    /// decimals, so 65.5 gives "1:05.5".
    /// </summary>
    string FormatTimeString(float timeInterval)
    {
        if (timeInterval < 0)
            timeInterval = 0;

        string minString = "00";
        string secString = "00";

        minString = ((int)timeInterval / 60).ToString();
        secString = (timeInterval % 60) >= 10 ? (timeInterval % 60).ToString() : "0" + (timeInterval % 60);

        return minString + ":" + secString;
    }

    void AnimateTimer()
    {
        timeRemaining.gameObject.GetComponent<TweenScale>().PlayForward();
    }

}
