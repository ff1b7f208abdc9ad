/*
 * Drives the in-game UI of a runner: a start countdown, a pause screen with a session-driven
 * timer, a 3-2-1 resume count, a connection-loss countdown, power-up progress bars, game-over
 * results and a scripted first-run tutorial. Most timing runs in coroutines that are started and
 * stopped by string name, and StopCoroutine by name only reaches coroutines started that way. The
 * pause screen, the tutorial prompts and the resume count freeze and unfreeze game time through
 * Time.timeScale, which is why some waits use real time and others scaled time. State changes go
 * out to GameController as gui events, and pause bookkeeping goes through Session.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
public class UIHandler : MonoBehaviour {
	#region Singleton
	/// <summary>
	/// Awake sets this only for the first instance; later instances leave it pointing at the first.
	/// </summary>
	private static UIHandler instance = null;
	public static UIHandler Instance
	{
		get { return instance; }
	}
	#endregion
    #region UI_GameObjectss
    
	[SerializeField] private GameObject pausePanel;
	[SerializeField] private GameObject connectionLostPanel;
	[SerializeField] private GameObject timeOutPanel;
	[SerializeField] private GameObject tunnelEntryText;
    [SerializeField] Text pauseTimerText;
    [SerializeField] Text connectionLostTimerText;
	[SerializeField] Text distanceText;
	[SerializeField] Text coinsText;
	[SerializeField] Text tutorialText;
    [SerializeField] Text coinTextInGameOver;
    [SerializeField] Text DistanceTextInGameOver;
    [SerializeField] Text scoreText;
	[SerializeField] Text outPutText;
	[SerializeField] Text powerUpCollectedText;
	[SerializeField] GameObject staticTutorialPanel;
	[SerializeField] GameObject gameOverPanel;
	[SerializeField] GameObject powerUpPanel1;
	[SerializeField] GameObject powerUpPanel2;
    [SerializeField] GameObject inGameTutorialPanel;
	[SerializeField] Image icon1;
	[SerializeField] Image icon2;
	[SerializeField] Image fill1;
	[SerializeField] Image fill2;
	[SerializeField] Image tutorialimage;
	[SerializeField] Sprite heart;
    [SerializeField] Sprite rocket;
    [SerializeField] Sprite x2xBooster;
    [SerializeField] Sprite magnet;
    [SerializeField] Transform countDownPanel;
    [SerializeField] Button retryButton;
    [SerializeField] Button pauseButton;
	[SerializeField] Text clockTimeText;
	[SerializeField] Text messageText;
	[SerializeField] Image countDownImage;
	[SerializeField] Sprite[] countDownSprites;
	[SerializeField] TweenScale[] countDownImages;
    public Text powerupCollectedText;
	#endregion
	#region PublicVars
	//Tutorial bools
	public static bool canSpawnJumpTile, canSpawnDuckTile;
	/// <summary>
	/// BeginTutorial sets each flag just before its prompt and clears it once the matching input
	/// arrives.
	/// </summary>
	public static bool isWaitingForSwipeUp, isWaitingForSwipeDown, isWaitingForTiltLeft, isWaitingForTiltRight;
	public bool tutorialEnabled;
	public bool IsThereConnection, isTimeOut;
    /// <summary>
    /// StartPauseTimer writes timer each frame from the session's remaining pause time; ResetTimer
    /// copies it into WaitTimeMax.
    /// </summary>
    int WaitTimeMax=60, timer;
	/// <summary>
	/// Goes up once per frame while the pause panel is open, so it counts frames, not seconds. Only
	/// ResetTimer clears it, and only on game over.
	/// </summary>
	internal int pausedDuration;
	/// <summary>
	/// Lets PauseButtonClicked know whether a resume count is in progress and must be cancelled.
	/// </summary>
	private bool isResumeCounterIsRunning = false;
	private bool isPauseMode = false;
	public bool isStartCountDownIsRunning;
	/// <summary>
	/// Set once the TapToStart event has gone out, so a resume during the countdown knows whether
	/// to send the game back to opening.
	/// </summary>
	private bool isStartEventSent = false;
	#endregion
    [SerializeField] Sprite[] tutorialSprites;
	private void Awake()
	{
		//Check if instance already exists
		if (instance == null)

			//if not, set instance to this
			instance = this;
	}

	// Use this for initialization
	void Start () {
		// With tutorialEnabled off in the inspector, nothing starts here and StartGame must be
		// called. With it on, the countdown still starts after 1 second, even when an earlier run
		// already saved the tutorial as played.
		if (!tutorialEnabled)
			return;
        if(PlayerPrefs.GetInt ("isTuotorialPlayed",0)!=0)
			tutorialEnabled = false;
        isStartCountDownIsRunning = true;
        Invoke("TapToStart", 1f);
	}

    /// <summary>
    /// Shows the static tutorial panel and taps automatically after 5 seconds unless TapToStart is
    /// called sooner.
    /// </summary>
    public void StartGame()
    {
		staticTutorialPanel.SetActive (true);
		isStartCountDownIsRunning = true;
		Invoke("TapToStart", 5f);
    }

    // Update is called once per frame
    void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButtonClicked();
        }
    }

	public void TapToStart()
	{
        // Cancelling the pending Invoke and restarting the coroutine makes sure a manual tap and
        // the timed tap never run two countdowns at once.
        CancelInvoke("TapToStart");
        staticTutorialPanel.SetActive(false);
        StopCoroutine("GameStartCountDown");
        StartCoroutine("GameStartCountDown");
    }

	IEnumerator GameStartCountDown()
	{
        countDownPanel.gameObject.SetActive(true);
        isStartCountDownIsRunning = true;
        isStartEventSent = false;
        // The count shows images at indices 3, 2, 1 and then 0, so countDownImages needs at least
        // four entries.
        int count = 3;
        GetComponent<AudioSource>().clip = AudioContainer.getAudioClip("Countdown");
        GetComponent<AudioSource>().Play();
        while (count > 0)
        {
            countDownImages[count].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            count--;
        }
        countDownImages[0].gameObject.SetActive(true);
        // The start event goes out only after the count reaches zero. The last second only keeps
        // the final image visible.
        GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.TapToStart);
        isStartEventSent = true;
        // These are scaled waits, so pausing during the countdown (time scale 0) freezes it where
        // it is.
        yield return new WaitForSeconds(1f);
        isStartCountDownIsRunning = false;
        foreach(TweenScale image in countDownImages)
        {
            image.gameObject.SetActive(false);
        }
        countDownPanel.gameObject.SetActive(false);
    }

    public void mStartGameClock()
    {
        StartCoroutine("StartGameClock");
    }

	/// <summary>
	/// Counts whole seconds using scaled waits, so the clock stops while paused. The loop shows
	/// 00:01 at once, replacing 00:00. At sec 59 the next tick gives sec 60, which rolls over to
	/// 01:00. Past 99 minutes, the minutes show as three digits.
	/// </summary>
	IEnumerator StartGameClock()
	{
		clockTimeText.text = "00:00";
		int sec = 0;
		int min = 0;
		string time = string.Empty;
		// If the game is neither playing nor in the pause menu when this starts, the text stays
		// 00:00.
		while (GameController.GetInstance().currentGameState == GameController.gameState.playing || GameController.GetInstance().currentGameState == GameController.gameState.pauseMenu)
		{
			sec++;
			if (sec > 59)
			{
				sec = 0;
				min++;
			}
			if (min < 10)
				time = "0" + min + ":";
			else
				time = min + ":";

			if (sec < 10)
				time = time + "0" + sec;
			else
				time += sec;

			clockTimeText.text = time;
			yield return new WaitForSeconds(1f);
		}
	}


	public void TapToRetry()
	{
	}

	public void SetMessageText(string val)
	{
		messageText.text = val;
	}
	
    public void PauseButtonClicked()
    {
        // Prevents a second pause, which would restart the session pause and the timer.
        if (pausePanel.activeSelf == true)
        {
            return;
        }
        // Outside the start countdown, pausing is ignored while the tutorial is on. This guard
        // also covers the Escape key, which does not go through the disabled pause button.
        if (isStartCountDownIsRunning == false && tutorialEnabled == true)
            return;

		// Only the countdown's audio is paused, and only while it plays. ResumeButtonClicked
		// restarts it.
		if (isStartCountDownIsRunning) {
			GetComponent<AudioSource>().Pause ();
		}
		isPauseMode = true;
		// Pausing in the middle of a resume count cancels it, so it cannot set the time scale back
		// to 1 or send Resume while the pause panel is showing.
		if (isResumeCounterIsRunning) {
			isResumeCounterIsRunning = false;
			countDownPanel.gameObject.SetActive (false);
			StopCoroutine ("ResumeCounter");
		}

		// The session is paused before the gui event and the pause screen, so StartPauseTimer
		// reads an up-to-date remaining time.
		Session.Instance.PauseSession ();
		Debug.Log ("Remaining time " + Session.Instance.remainingPauseTime);
        GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.Pause);
        EnablePauseScreen();
    }

    public void ResumeButtonClicked()
    {
		isPauseMode = false;

		Session.Instance.ResumeSession ();
		// During the start countdown the audio and time scale come back at once, with no 3-2-1
		// resume count. Once the start event is sent the game goes back to its opening, and the
		// run's preparation sets playing after its resets.
		if (isStartCountDownIsRunning) {
			pausePanel.SetActive (false);
			GetComponent<AudioSource> ().Play ();
			Time.timeScale = 1;
			if (isStartEventSent)
				GameController.GetInstance().changeGameState(GameController.gameState.opening);
		} else {
			// Time stays frozen here; ResumeCounter restores it after its count.
			StartCoroutine ("ResumeCounter");

		}
    }

	/// <summary>
	/// Clears and rewinds every count image, then stops the pause timer through ResetTimer before
	/// hiding the pause panel. The waits use real time because the time scale is still 0 here.
	/// </summary>
	IEnumerator ResumeCounter()
	{
		countDownPanel.gameObject.SetActive (true);
		foreach (TweenScale image in countDownImages) {
			image.gameObject.SetActive (false);	
			image.ResetToBeginning ();
		}
		ResetTimer ();
		pausePanel.SetActive (false);
		int count = 3;
		isResumeCounterIsRunning = true;
		// Shows indices 3, 2 and 1 only. The loop also stops early if a new pause sets
		// isPauseMode.
		while (count > 0 && isPauseMode == false) {
			countDownImages [count].gameObject.SetActive (true);
			countDownImages [count].enabled = true;
			yield return new WaitForSecondsRealtime (1f);
			count--;
		}
		isResumeCounterIsRunning = false;
		countDownPanel.gameObject.SetActive (false);
		// Time is restored before the Resume event is sent.
		Time.timeScale = 1;
		GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.Resume);
	}
    
    public void EnablePauseScreen()
    {
        pausePanel.SetActive(true);
        // Restarting rather than adding keeps a single timer coroutine updating the text.
        StopCoroutine("StartPauseTimer");
        StartCoroutine("StartPauseTimer");
    }
    public void DisablePauseScreenIfOpened()
    {
        // Sets the time scale to 1 even when the panel was not open.
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    /// <summary>
    /// Freezes time, then refreshes once per frame from Session instead of counting down by itself.
    /// With 8 seconds remaining, timer is 7 and the text reads 00:07; a value of 100 or more would
    /// read 00:100. The loop ends when the remaining time reaches 0 (timer -1) or the panel is
    /// hidden.
    /// </summary>
    IEnumerator StartPauseTimer()
    {
        timer = Session.Instance.remainingPauseTime - 1;
		Time.timeScale = 0;
        while (timer >= 0 && pausePanel.activeSelf)
        {
            string time;
            if (timer < 10)
                time = "00:0" + timer;
            else
                time = "00:" + timer;

            pauseTimerText.text = time;
			pausedDuration++;
            timer = Session.Instance.remainingPauseTime - 1;
			yield return null;
        }
    }

    public void ConnectionLostPopUp()
    {
        connectionLostPanel.SetActive(true);
        StartCoroutine("StartConnectionLostTimer");
    }
    IEnumerator StartConnectionLostTimer()
    {
        // Counts 60 real-time seconds, so it keeps running while the game is frozen.
        int timer = 60;
        while (timer > 0 && IsThereConnection == false)
        {
            connectionLostTimerText.text = timer.ToString();
            yield return new WaitForSecondsRealtime(1f);
            timer--;
        }
        // If the connection returns with 45 seconds left, the loop exits with timer at 45, the
        // timeout is skipped and the panel is hidden. Only a full run down to 0 sets isTimeOut.
        if (timer <= 0)
        {
            isTimeOut = true;
            ShowTimeOutPopUp();
        }
        if (IsThereConnection == true)
        {
            connectionLostPanel.SetActive(false);
        }

    }

    IEnumerator TestConnection()
    {
        // The retry button stays disabled until both checks finish. A second host is tried only
        // when the first request reports an error, and the connection counts as up if either one
        // has no error.
        WWW testPing = new WWW("http://www.google.com");
        retryButton.interactable = false;
        yield return testPing;
        IsThereConnection = string.IsNullOrEmpty(testPing.error);
        testPing.Dispose();
        if (IsThereConnection == false)
        {
            testPing = new WWW("http://www.baidu.com");
            yield return testPing;
            IsThereConnection = string.IsNullOrEmpty(testPing.error);
            testPing.Dispose();
        }
        // This runs even when the check succeeds. Then StartConnectionLostTimer skips its loop and
        // hides the panel before its first yield, so the panel never stays up.
        if (!connectionLostPanel.activeSelf)
            ConnectionLostPopUp();
        retryButton.interactable = true;
    }
    public void ShowTimeOutPopUp()
    {
        connectionLostPanel.SetActive(false);
        timeOutPanel.SetActive(true);
    }

    public void CheckInternetConnection()
    {
        StartCoroutine("TestConnection");
    }


    public void SubmitResult(RunnerSessionResult result)
    {
        // The coins field is updated before the submission, so it is sent even if SubmitResult
        // throws.
        Session.Instance.UpdateField("Coins", GameController.GetInstance().currentCoins, GameController.GetInstance().currentCoins);
        try
        {
			Session.Instance.SubmitResult (result);
			outPutText.text = result.ToString ();
		}
		catch( System.Exception e ){
			Debug.LogError("Failed to submit score");
			Debug.Log(e.StackTrace);
		}
        // The game-over panel opens whether or not submission succeeded.
        gameOverPanel.SetActive(true);
    }
   
    /// <summary>
    /// Polls every frame until there is a connection or the lost-connection countdown has timed
    /// out, then submits. Here the game-over panel opens only if submission does not throw.
    /// isTimeOut is cleared at the end for the next wait.
    /// </summary>
    IEnumerator ResultSubmitAndCheck(RunnerSessionResult result)
    {
        while (IsThereConnection == false && isTimeOut == false)
        {
            yield return null;
        }
        try
        {
			Session.Instance.SubmitResult (result);
			outPutText.text = result.ToString ();
			gameOverPanel.SetActive (true);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Failed to submit score");
            Debug.Log(e.StackTrace);
        }
        isTimeOut = false;

    }
    /// <summary>
    /// Stops the pause timer and keeps its last value. On game over, both counters are reset to
    /// their starting values instead.
    /// </summary>
    public void ResetTimer()
    {
        StopCoroutine("StartPauseTimer");
        WaitTimeMax = timer;
        if (GameController.GetInstance().currentGameState == GameController.gameState.gameOver)
        {
            WaitTimeMax = 60;
            pausedDuration = 0;
        }
    }

	public void CallWhenGameOver(int coins,int distance,int score,int powerUpCollected)
	{
		DisableTutorialPanel ();
		// The power-up panels are hidden here because StopAllCoroutines below ends the filler
		// coroutines before they can hide the panels themselves.
		powerUpPanel1.SetActive (false);
		powerUpPanel2.SetActive (false);
		coinTextInGameOver.text = "Coins Collected : " + coins.ToString ();
		DistanceTextInGameOver.text = "Distance Run : " + distance.ToString ();
		scoreText.text = score.ToString ();
		powerUpCollectedText.text = "PowerUpCollected : " + powerUpCollected.ToString ();
		// This stops every coroutine on this component: the clock, timers, fillers and tutorial.
		StopAllCoroutines ();
	}
    public void RestartGame()
    {
        gameOverPanel.SetActive(false);
        // Re-enables the pause button, which the tutorial may have left disabled.
        pauseButton.interactable = true;
        GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.BackMenuFromGameOver);
    }
    public void SetCoinText(string val)
    {
        coinsText.text = val;
    }
    public void SetDistanceText(string val)
    {
        distanceText.text = val;
    }
    public void PowerUpCollectHandle(PowerupsController.PowerupType powerupType)
    {
        // Slot 1 is used when free, otherwise slot 2. If both are showing, another coroutine also
        // starts driving slot 2's icon and fill.
        if (powerUpPanel1.activeSelf == false)
            StartCoroutine(UpdateFiller1(powerupType));
        else
            StartCoroutine(UpdateFiller2(powerupType));
	}

	
	/// <summary>
	/// While the player flag for the collected power-up stays true, sets the fill each frame to the
	/// static duration over the store maximum. The float cast forces floating-point division, so
	/// 150 against 300 gives 0.5. An unmatched type skips the switch and hides the panel at once.
	/// </summary>
	IEnumerator UpdateFiller1(PowerupsController.PowerupType powerupType)
	{
		powerUpPanel1.SetActive (true);
		Image activatedImage=icon1;
        switch(powerupType)
        {
            case PowerupsController.PowerupType.Rocket:
					activatedImage.sprite = rocket;
                    while (GameController.GetInstance().playerController.isBoosting == true)
                    {
                        fill1.fillAmount = (float)PlayerController.rocketDuration / StorePowerup.GetBoostDistance();
                        yield return null;
                    }
                    break;
                case PowerupsController.PowerupType.X2XBooster:
				activatedImage.sprite = x2xBooster;
                    while (GameController.GetInstance().playerController.is2xBoosting == true)
                    {
                        fill1.fillAmount = (float)PlayerController.x2xBoostDuration / StorePowerup.GetBoostDistanceFor2X();
                        yield return null;
                    }
                    break;
                 case PowerupsController.PowerupType.Magnet:
				activatedImage.sprite = magnet;
                    while (GameController.GetInstance().playerController.magnetActive == true)
                    {
                        fill1.fillAmount = (float)PlayerController.magnetDuration / StorePowerup.GetMagnetDuration();
                        yield return null;
                    }
                    break;
                 case PowerupsController.PowerupType.Invisible:
					activatedImage.sprite = heart;
                    while (GameController.GetInstance().playerController.isInvisible == true)
                    {
                        fill1.fillAmount = (float)PlayerController.heartDuration / StorePowerup.GetInvisibilityDistance();
                        yield return null;
                    }
                    break;
            }
            // The panel is hidden and the fill emptied when the power-up ends, so the slot is free
            // for the next one.
            powerUpPanel1.SetActive(false);
			fill1.fillAmount=0;
	}
	
	/// <summary>
	/// Same as UpdateFiller1, but for the second slot's panel, icon and fill.
	/// </summary>
	IEnumerator UpdateFiller2(PowerupsController.PowerupType powerupType)
	{
		powerUpPanel2.SetActive (true);
		Image activatedImage=icon2;
        switch(powerupType)
        {
            case PowerupsController.PowerupType.Rocket:
				activatedImage.sprite = rocket;
                    while (GameController.GetInstance().playerController.isBoosting == true)
                    {
                        fill2.fillAmount = (float)PlayerController.rocketDuration / StorePowerup.GetBoostDistance();
                        yield return null;
                    }
                    break;
                case PowerupsController.PowerupType.X2XBooster:
				activatedImage.sprite = x2xBooster;
                    while (GameController.GetInstance().playerController.is2xBoosting == true)
                    {
                        fill2.fillAmount = (float)PlayerController.x2xBoostDuration / StorePowerup.GetBoostDistanceFor2X();
                        yield return null;
                    }
                    break;
                 case PowerupsController.PowerupType.Magnet:
				activatedImage.sprite = magnet;
                    while (GameController.GetInstance().playerController.magnetActive == true)
                    {
                        fill2.fillAmount=(float)PlayerController.magnetDuration / StorePowerup.GetMagnetDuration();
                        yield return null;
                    }
                    break;
                 case PowerupsController.PowerupType.Invisible:
				activatedImage.sprite = heart;
                    while (GameController.GetInstance().playerController.isInvisible == true)
                    {
                        fill2.fillAmount = (float)PlayerController.heartDuration / StorePowerup.GetInvisibilityDistance();
                        yield return null;
                    }
                    break;
            }
            powerUpPanel2.SetActive(false);
			fill2.fillAmount=0;
	}

	IEnumerator QuitGameAfterSomeTime()
	{
		// A real-time wait, so it runs out even while the time scale is 0.
		yield return new WaitForSecondsRealtime (2f);
		QuitAndCloseTheGame ();
	}
	public void QuitAndCloseTheGame()
    {
    }

    public void QuitGame()
    {
        Session.Instance.Quit();
    }

    public void SetTutorial(string text,tutorialtype type)
    {
        inGameTutorialPanel.SetActive(true);
		// Every prompt freezes the game until DisableTutorialPanel restores the time scale.
		Time.timeScale = 0;
        tutorialText.text = text;
        // The enum value is used as an index, so tutorialSprites must follow the order of
        // tutorialtype.
        tutorialimage.sprite = tutorialSprites[(int)type];
    }

    public void StartTutorial()
    {
        if (tutorialEnabled)
            StartCoroutine("BeginTutorial");
    }
    /// <summary>
    /// Runs the first-run tutorial as a chain of prompts. Scaled waits space the prompts out in
    /// game time, and each 2-second real-time wait keeps a prompt up for at least that long before
    /// input is checked. The panel's button is disabled until the final tap-to-continue prompt.
    /// </summary>
    IEnumerator BeginTutorial()
    {
		// Disabling the button blocks tap pauses for the whole tutorial.
		pauseButton.interactable = false;

		yield return new WaitForSeconds(4);
		inGameTutorialPanel.GetComponent<Button>().interactable = false;
		isWaitingForTiltLeft = true;
        SetTutorial("Tilt your device Left to move the player Left", tutorialtype.swipeleft);
        yield return new WaitForSecondsRealtime(2f);
        while (!PlayerController.isTiltedLeft)
        {
            yield return null;
        }
        DisableTutorialPanel();
        yield return new WaitForSeconds(3f);
        
		isWaitingForTiltLeft = false;
		isWaitingForTiltRight = true;
		SetTutorial("Tilt your device Right to move the player Right", tutorialtype.swiperight);
		yield return new WaitForSecondsRealtime(2f);
		while (!PlayerController.isTiltedRight)
		{
			yield return null;
		}
		DisableTutorialPanel();

		// Duck tiles are allowed before the 6.4-second scaled wait, so they can appear while it
		// runs.
		canSpawnDuckTile = true;
        yield return new WaitForSeconds(6.4f);
        isWaitingForTiltRight = false;
        isWaitingForSwipeDown = true;
        SetTutorial("Swipe down to slide", tutorialtype.slidedown);
        yield return new WaitForSecondsRealtime(2f);
        while (!PlayerController.isSwipedDown)
        {
            yield return null;
        }
        // The swipe flags are cleared after use so the next prompt waits for a new swipe. Without
        // this, the second swipe-up prompt at the powerup step would pass at once on the earlier
        // jump.
        PlayerController.isSwipedDown = false;
        isWaitingForSwipeDown = false;
        DisableTutorialPanel();

        canSpawnJumpTile = true;
        yield return new WaitForSeconds(6.4f);
        isWaitingForSwipeUp = true;
        SetTutorial("Swipe up to Jump", tutorialtype.jump);
        yield return new WaitForSecondsRealtime(2f);
        while (!PlayerController.isSwipedUp)
        {
            yield return null;
        }
        PlayerController.isSwipedUp = false;
        isWaitingForSwipeUp = false;
        DisableTutorialPanel();
        yield return new WaitForSeconds(5.9f);

        isWaitingForSwipeUp = true;
        SetTutorial("Jump through the powerup to collect it", tutorialtype.powerup);
        yield return new WaitForSecondsRealtime(2f);
        while (!PlayerController.isSwipedUp)
        {
            yield return null;
        }
        PlayerController.isSwipedUp = false;
        isWaitingForSwipeUp = false;
        DisableTutorialPanel();
        inGameTutorialPanel.GetComponent<Button>().interactable = true;

		// The run's start time is set only after the last required action, so the tutorial steps
		// before it are not counted.
		GameController.GetInstance().startTime = Time.time;
		Debug.Log ("Start Runner Start Time : " + GameController.GetInstance().startTime);

		yield return new WaitForSeconds(3f);
		SetTutorial("Look at timer around the icon to know its availability \n Tap to Continue", tutorialtype.powerupfill);
		// The saved flag makes Start turn the tutorial off on later launches.
		PlayerPrefs.SetInt("isTuotorialPlayed", 1);
		pauseButton.interactable = true;

        tutorialEnabled = false;
    }
    public void DisableTutorialPanel()
	{
        // Only restores the time scale when a prompt was open, so it does not unpause a game
        // frozen by the pause screen.
        if (inGameTutorialPanel.activeSelf==true)
        {
            inGameTutorialPanel.SetActive(false);
			Time.timeScale = 1;
        }
    }
}
