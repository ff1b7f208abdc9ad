/*
 * Runs the top-level flow of an endless-runner game. It holds the one GameController instance, the
 * current gameState, and the coin, score and distance counters for each run, and it sends every
 * change out through static events. Coin and powerup pickups arrive through listeners added in
 * Awake. Player events arrive through a subscription made once the road controller reports it is
 * initialised. Menu buttons call guiEvent, which switches states, and a tap to start runs the
 * prepareRun coroutine, which resets the counters and then enters playing. Each frame, Update
 * recomputes the score while playing and blends the camera and fog colours toward the active road
 * theme.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using UnityEngine;
using System.Linq;
using Object = System.Object;
using UnityEngine.UI;
using  DG.Tweening;

/// <summary>
/// Other scripts reach this component through GetInstance or GetCurrentGameState, which return
/// whichever instance ran Awake last.
/// </summary>
public class GameController : MonoBehaviour
{
    
	/// <summary>
	/// After the initial value, changeGameState is the only code in this class that assigns
	/// currentGameState, and it announces every switch through OnGameStateChanged.
	/// </summary>
	public enum gameState
	{
		startMenu,
		resumeCountDown,
		pauseMenu,
		playing,
		options,
		missions,
		store,
		missionReport,
		gameOver,
		stats,
		IAP,
		characterStore,
		leaderboard,
		facebookList,
		opening,
        dailyBonus,
        notEnoughCoins,
        askForContinue,
        notEnoughGems,
        title,
        init,
       
	}
	// Attempt to provide a singleton reference to ourself.
	private static GameController _Instance = null;

	// References to players, other needed components.
	[HideInInspector]
	public PlayerController playerController = null;
	/// <summary>
	/// Holds the spawned character. createCharacter destroys the previous object before it
	/// instantiates a new one, so this field refers to at most one live character.
	/// </summary>
	private GameObject _playerObject = null;
	public ChaserController chaserController;
	public GameObject characterPrefab;
	public GameObject floor;


	// Current gameplay state.
	public gameState currentGameState = gameState.startMenu;

	// Other various variables of state.
	private bool _playerInitialised = false;
	/// <summary>
	/// True from the start of prepareRun until just before it shows the tutorial. TapToStart checks
	/// it, so a second tap during the 1.2 second wait does not start a second run.
	/// </summary>
	private bool _isPreparingRun = false;
	/// <summary>
	/// Incremented once per prepareRun and never reset in this class; GetGamesPlayed returns it.
	/// </summary>
	private int _numGamesPlayed = 0;	
	private bool _isShowingAD = false;
    // mission item fields
    public static int PowerupMagnet;
    /// <summary>
    /// These statics and the magnet value above are copies of PlayerData powerup levels.
    /// UpdateSnapshotPowerups refreshes them at the start of each run, so they stay fixed while the
    /// run is underway.
    /// </summary>
    public static int PowerupMagaCoin;
    public static int PowerupInvisibility;
    public static int PowerupBoost;
    public static int PowerupCoinsValue;

	/// <summary>
	/// Backing fields for the per-run counters. Writes through the capitalised properties raise the
	/// matching events. Direct writes, such as those to _currentGems, raise none.
	/// </summary>
	private int _currentDistanceRun;
	private int _currentScore;
	private int _currentCoins;
	private int _currentGems;
	private float _currentStamina;
	private int _coinsToNextStarSegment;
	private int _starSegmentLevel;
	private int _starLevel1Count;
	private int _starLevel2Count;
	private int _starLevel3Count;
	private int _normalCoinsCollected;
	private int _numCoinsUsedInThisRound;
	/// <summary>
	/// Counts whole seconds, one per tick of CalculateGameDuration, and is zeroed in prepareRun.
	/// </summary>
	private int _totalGameTime;
	public int numCoinsUsedLastRound;
	private string _cellMessage;
	/// <summary>
	/// Set to 1 when a CellMessage event arrives. Update lowers it by 0.25 per second, so it
	/// reaches 0 about four seconds later.
	/// </summary>
	private float _cellMessageFade;
	private AudioSource _music;
	private float _missionDisplayTimeOut;
	private int _achievedMissionCount;
	public bool isRestartingGame;
	private bool _isFadingOutMusic;
	private bool _isFadingInMusic;
	/// <summary>
	/// Counts theme changes completed in the current run. It is zeroed in Start and in prepareRun.
	/// </summary>
	private int _numOfThemePerGame;
	/// <summary>
	/// Incremented by each prepareRun and zeroed whenever the application regains focus.
	/// </summary>
	private int _numOfRunPerSession;
	/// <summary>
	/// Zeroed on each TapToStart and returned by getContinueTimes.
	/// </summary>
	private int _continuousTimes;
	public bool alwaysContinue;
	public bool checkStamina;
	private float healthHelm;
	private float healthShield;
	private float healthBoots;
	/// <summary>
	/// Stores the last score passed to Session plus randomAdder, not the raw score. UpdateScore
	/// subtracts randomAdder again before comparing.
	/// </summary>
	private int lastScoreSent;
	internal float startTime;
	private List<gameState> _previousIAPRoutineState = new List<gameState>();

	public static event Action OnInPurchaseDialogFromCharStore;
	
	public static event Action<gameState> OnInPurchaseDialog;

	public static event Action<int> OnGameFinishedDistance;

	/// <summary>
	/// These events are static, so a subscriber stays referenced until it removes its handler. Each
	/// raise is preceded by a null check, because raising an event that has no handlers throws.
	/// </summary>
	public static event Action<gameState, gameState> OnGameStateChanged;

	public static event Action OnPrepareRun;

	public static event Action OnGameStarted;

	public static event Action<int> OnNewHighscore;

	public static event Action<float> OnComboBonusRequirementChanged;

	public static event Action<int> OnCoinsToNextStarSegmentChanged;

	public static event Action<int> OnCoinsChanged;
	public static event Action<int> OnGemsChanged;

	public static event Action<int> OnScoreChanged;

	public static event Action<int> OnAchievedMissionsChanged;

	public static event Action<int> OnDistanceChanged;

	public static event Action<int> OnStarSegmentLevelChanged;

	public static event Action<int> OnNormalCoinsCollectedChanged;

	public static event Action<int> OnNumCoinsUsedInThisRoundChanged;

	public static event Action<float> OnHealthHelmChanged;
	public static event Action<float> OnHealthShieldChanged;
	public static event Action<float> OnHealthBootsChanged;
	public static event Action<bool> OnAhead1000Visible;
	public static event Action<bool> OnAhead2500Visible;
	public static event Action<bool> OnResurrectVisible; 
	public static event Action<float> OnStaminaChanged; 
	// UI Drawing
	private int _lastStarSegmentLevel = -1;

	public int numOfGameToShowTakeOver = 1;
	public int continuePrice = 100;
	/// <summary>
	/// Chosen once in Awake. Unity's integer Random.Range excludes its upper bound, so the value
	/// lies between 100 and 999 and stays fixed for the controller's lifetime.
	/// </summary>
	private int randomAdder;

	/// <summary>
	/// Raises OnCoinsChanged on every write, even when the value is unchanged.
	/// </summary>
	private int _CurrentCoins
    {
        get { return _currentCoins; }
        set
        {
            _currentCoins = value;
            if (OnCoinsChanged != null)
                OnCoinsChanged(_currentCoins);
        }
    }

   /// <summary>
   /// Raises OnScoreChanged only when the value differs. It raises before storing, so a handler
   /// that reads currentScore during the event still sees the old score.
   /// </summary>
   private int _CurrentScore
    {
        get { return _currentScore; }
        set
        {
            if (OnScoreChanged != null)
                if (_currentScore != value)
                {
                    OnScoreChanged(value);
                }
            _currentScore = value;
        }
    }

    /// <summary>
    /// Raises OnDistanceChanged on every write.
    /// </summary>
    private int _CurrentDistanceRun
    {
        get { return _currentDistanceRun; }
        set
        {
            _currentDistanceRun = value;
            if (OnDistanceChanged != null)
                OnDistanceChanged(_currentDistanceRun);
        }
    }

	/// <summary>
	/// Raises OnNormalCoinsCollectedChanged on every write.
	/// </summary>
	private int _NormalCoinsCollected
    {
        get { return _normalCoinsCollected; }
        set
        {
            _normalCoinsCollected = value;
            if (OnNormalCoinsCollectedChanged != null)
                OnNormalCoinsCollectedChanged(_normalCoinsCollected);
        }
    }

    // Input feedback for buttons.
    public bool isUtilButtonPressed { get; set; }

    // Current death message key.
    
	private string _deathMessageKey = "gameover_generic_1";

	/// <summary>
	/// Receives the name of the last theme that finished changing, set by onThemeChangeCompleted.
	/// </summary>
	private string _nextThemeName =  string.Empty;

    public bool playerInitialised
    {
        get { return _playerInitialised; }
    }

    public int currentCoins
    {
        get { return _CurrentCoins; }
    }

    public int currentScore
    {
        get { return _CurrentScore; }
    }

	public long sessionStartTime {
		get;
		set;
	}
	public long gameStartTime {
		get;
		set;
	}
	/// <summary>
	/// Always returns 1, whatever the run's state.
	/// </summary>
	public int currentMultiplier { get { return 1; } }

	/// <summary>
	/// Each of the three health setters raises its own event on every assignment, including repeats
	/// of the same value.
	/// </summary>
	public float HealthHelm {
		get { return healthHelm; }
		set {
			healthHelm=value;
			if (OnHealthHelmChanged != null)
				OnHealthHelmChanged(healthHelm);
		}
	}

	public float HealthShield {
		get { return healthShield; }
		set {
			healthShield=value;
			if (OnHealthShieldChanged != null)
				OnHealthShieldChanged(healthShield);
		}
	}

	public float HealthBoots {
		get { return healthBoots; }
		set {
			healthBoots=value;
			if (OnHealthBootsChanged != null)
				OnHealthBootsChanged(healthBoots);
		}
	}

	/// <summary>
	/// This flag and the four counters below are cleared in prepareRun. resurrect and playerEvent
	/// update some of them during the run.
	/// </summary>
	public bool isAheadUsed { get; set; }

	public int numResurrectUsed { get; set; }

	public int numStumbles { get; set; }

	public int numPowerupsCollected { get; set; }

	public int numPowerupsProduced { get; set; }

	public int AchievedMissionsCount {
		get {
			return _achievedMissionCount;
		}
	}

	private float _ahead1000Visible = 0f;
	private float _ahead2500Visible = 0f;

	/// <summary>
	/// These editor helpers appear in the component's context menu and write directly into saved
	/// data. Delete All Saves clears every PlayerPrefs key of the application.
	/// </summary>
	[ContextMenu("Delete All Saves")]
	void ResetAll ()
	{
		PlayerPrefs.DeleteAll ();
	}

	[ContextMenu("Add Coins")]
	void addCoins ()
	{
		PlayerData.currency += 50000;
	}

	[ContextMenu("Add 10 Gems")]
	void addGems10 ()
	{
		PlayerData.gems += 10;
	}

	[ContextMenu("Add 100 Gems")]
	void addGems100 ()
	{
		PlayerData.gems += 100;
	}

	/// <summary>
	/// Losing focus goes through the UI pause path. Regaining focus zeroes the per-session run
	/// count, so a session here counts from the last focus gain.
	/// </summary>
	void OnApplicationFocus (bool hasFocus)
	{
		if (!hasFocus) {
			UIHandler.Instance.PauseButtonClicked ();
			SetGUIStates ();
		} else
			_numOfRunPerSession = 0;

	}


	/// <summary>
	/// Only the pausing side is handled; nothing happens when pauseStatus is false.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			UIHandler.Instance.PauseButtonClicked ();
			SetGUIStates ();
		}
	}

    /// <summary>
    /// Unity runs every Awake before any Start, so other scripts can call GetInstance from their
    /// Start. The listeners added here are removed in OnDestroy.
    /// </summary>
    void Awake()
	{
		sessionStartTime = DateTime.UtcNow.Ticks;
		randomAdder = UnityEngine.Random.Range(100, 1000);
		_Instance = this;
		addListener ();
		Screen.orientation=ScreenOrientation.Portrait;
	}

	/// <summary>
	/// Detaches from every static event this object joined, so those events do not keep calling a
	/// destroyed controller. Removing a PlayerEvent handler that was never added does nothing in
	/// C#, so this is fine even if initialise never ran.
	/// </summary>
	void OnDestroy ()
	{
		removeListener ();
		PlayerController.PlayerEvent -= playerEvent;
	}

	/// <summary>
	/// Adds an AudioController only when none exists on this object or its children. It then spawns
	/// the character before raising OnGameInit, so OnGameInit handlers find a playerController.
	/// </summary>
	void Start()
	{
		// Initiailise GUI states.
		SetGUIStates();
        _numOfThemePerGame = 0;
		if (GetComponentInChildren<AudioController> () == null) {
			gameObject.AddComponent<AudioController> ();
		}
		createCharacter();
		if (OnGameInit != null)
			OnGameInit();
	}


	/// <summary>
	/// Order each frame: attempt the one-time player setup, fade the cell message, update the
	/// score, then blend the theme colours.
	/// </summary>
	void Update()
	{


		initialise();
		// Update cell message.
		if (_cellMessageFade > 0) _cellMessageFade -= Time.deltaTime * 0.25f;

		UpdateScore();

		updateThemeChange();


	}
    public static event Action OnGameInit;
    

    
	

	
	public int GetGamesPlayed()
	{
		return _numGamesPlayed;
	}

	public void AddCurrentCoins(int i)
	{
		_CurrentCoins +=i;
	}

	public static void UpdateSnapshotPowerups() {
		PowerupMagnet = PlayerData.powerupMagnet;
		PowerupMagaCoin = PlayerData.powerupMegaCoin;
		PowerupBoost = PlayerData.powerupBoost;
		PowerupCoinsValue = PlayerData.powerupCoinValues;
		PowerupInvisibility = PlayerData.powerupInvisibility;
    }

	public void resurrect() {
		if (OnResurrectVisible != null)
			OnResurrectVisible (false);

		playerController.GetComponent<AudioSource>().PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));
		PlayerData.utilsResurrect--;
		numResurrectUsed  ++;
	}

	public void utilButtonPressed(bool isPressed)
	{
		isUtilButtonPressed = isPressed;
	}


	/// <summary>
	/// Lerp with t equal to deltaTime closes about that fraction of the remaining gap each frame.
	/// At 60 fps that is roughly one sixtieth per frame, so the colour eases toward the theme over
	/// a few seconds. It requires roadThemesIndex to be a valid index into roadThemes.
	/// </summary>
	private void updateThemeChange()
	{
		Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor,RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor, Time.deltaTime);
		RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor,RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor, Time.deltaTime);
	}

	/// <summary>
	/// Unhooks and drops the old controller first, then destroys its object, then spawns a new one.
	/// Finally it gives the new PlayerController a back reference to this controller.
	/// </summary>
	private void createCharacter()
	{
		if (playerController != null)
		{
			playerController.UnHook();
			playerController = null;
		}
		if (_playerObject != null)
		{
			Destroy(_playerObject);
		}
		_playerObject = instantiateCharacter();
		playerController = _playerObject.transform.GetComponent(typeof(PlayerController)) as PlayerController;
		playerController.gameController = this;

	
	}

	private GameObject instantiateCharacter()
	{
		return Instantiate(characterPrefab);
	}

	/// <summary>
	/// Polled every Update until the player exists and the road reports initialised. Setting the
	/// flag makes the subscription happen once; without it, playerEvent would be added again every
	/// frame and run several times per event.
	/// </summary>
	private void initialise()
	{
		if ( playerController != null && _playerInitialised == false && RoadController.GetInstance().initialized)
		{
			playerController.reset();

			// Listen for player events.
			PlayerController.PlayerEvent += playerEvent;

			// Call this only once.
			_playerInitialised = true;
		}
	}

	/// <summary>
	/// Works only while playing and while the player is neither dying nor dead. The score is
	/// distance plus coins, and Session receives the old and new values.
	/// </summary>
	private void UpdateScore()
	{
		if (this.currentGameState == GameController.gameState.playing
             && playerController.currentAction != PlayerController.playerAction.dead 
             && playerController.currentAction != PlayerController.playerAction.dying) 
        {
            int currentScore = _CurrentScore;
            int currentDistanceRun = _CurrentDistanceRun;
            int currentCoins = _CurrentCoins;
			
			//Set the distance score to the HUD
			UIHandler.Instance.SetDistanceText(currentDistanceRun.ToString());
			
			//Distance as score
            _CurrentScore = currentDistanceRun + currentCoins;

            // Example with randomAdder 300: last frame's score was 500, so lastScoreSent is 800.
            // If prepareRun has since reset the score to 0, then 0 < 800 - 300. The previous value
            // passed to Session therefore becomes 500 rather than 0.
            if (currentScore < lastScoreSent - randomAdder)
            {
                Debug.Log("Prev score < Last score sent :: Overriding");
                currentScore = lastScoreSent - randomAdder;
            }
            
			Session.Instance.UpdateScore(currentScore,_CurrentScore);
            // Stores the new score plus the offset, for the comparison on the next frame.
            lastScoreSent = _CurrentScore + randomAdder;
        }

    }

	/// <summary>
	/// Each event adds exactly one coin to both the coin total and the normal-coin count. It
	/// refreshes the HUD text and reports the before and after totals to Session.
	/// </summary>
	public void coinEvent(CoinController.CoinValue coinValue, Vector3 worldPos)
	{
        int amountOfCoins = 1;
        

        int PrevCoins = _CurrentCoins;
        _CurrentCoins += amountOfCoins;

        UIHandler.Instance.SetCoinText(_CurrentCoins.ToString());
        _NormalCoinsCollected += amountOfCoins;
		Session.Instance.UpdateField("Coins", PrevCoins, _CurrentCoins);
	}

	/// <summary>
	/// Counts the pickup, lets the player record it, and logs the time since startTime. It then
	/// starts the effect that matches the type.
	/// </summary>
	public void powerupEvent(PowerupsController.PowerupType powerupType, Vector3 worldPos, float value)
	{
		numPowerupsCollected ++;

		playerController.pickPowerup(powerupType);

		Debug.Log("The power up : "+powerupType + " is collected At : "+(Time.time - GetInstance().startTime));

        // Appends to the on-screen text rather than replacing it, so the text grows with every
        // pickup in a run.
        UIHandler.Instance.powerupCollectedText.text += powerupType + "Collect time : " + (Time.time - GetInstance().startTime) + " | ";

        // These checks are independent ifs. Each type matches at most one of them, and other types
        // get only pickPowerup.
        if (powerupType == PowerupsController.PowerupType.X2XBooster) {
			playerController.SetBoostSpeed ();
		}
		if (powerupType == PowerupsController.PowerupType.Invisible)
			playerController.makeInvisible (true);


		if (powerupType == PowerupsController.PowerupType.ShortInvisible)
			playerController.makeInvisible (false);

		if (powerupType == PowerupsController.PowerupType.Rocket)
			playerController.StartRocket ();

		if (powerupType == PowerupsController.PowerupType.Magnet) {
			playerController.startMagnet();
		}
        
	}

	IEnumerator IncreasePlayerSpeedToDouble()
	{
		yield return null;
	}

	/// <summary>
	/// Handles four event types and ignores all others. Distance is copied from the player only on
	/// stateChange events, so it moves in steps at those events.
	/// </summary>
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if (eventType == PlayerController.playerEventType.hardReset) {
			SetGUIStates ();
		}

		if (eventType == PlayerController.playerEventType.CellMessage) {
			// Cache the value, start the message fade out.
			_cellMessage = playerController.currentCell.cellMessage;
			_cellMessageFade = 1.0f;
		}
		if (eventType == PlayerController.playerEventType.stateChange) {
			_CurrentDistanceRun = playerController.distanceTravelled;
		}
		if (eventType == PlayerController.playerEventType.playerStumbled) {
			numStumbles++;
		}
	}

	/// <summary>
	/// Raises the event even when gs equals the current state. Handlers receive the old state
	/// first, then the new one.
	/// </summary>
	public void changeGameState(gameState gs)
	{
		gameState oldGameState = currentGameState;
		currentGameState = gs;
		if (OnGameStateChanged != null) {
			OnGameStateChanged (oldGameState, currentGameState);
		}
	}


	
	/// <summary>
	/// Starts after TapToStart. It first keeps the screen awake, counts the game, and sets the
	/// preparing flag. After a 1.2 second wait it raises OnPrepareRun, snapshots powerups and saves
	/// tutorial progress. Next it resets the player, the chaser and every run counter, then
	/// switches to playing. After another 2 seconds it starts the duration timer and powerup
	/// timings and records startTime.
	/// </summary>
	private IEnumerator prepareRun()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		_numGamesPlayed++;
        _isPreparingRun = true;
		
		yield return new WaitForSeconds(1.2f);
		chaserController.GetComponent<Animation>().CrossFade("run", 0.5f);

		gameStartTime = DateTime.UtcNow.Ticks;
		if (OnPrepareRun != null) {
			OnPrepareRun ();
		}

		UpdateSnapshotPowerups ();

		RoadTutorialController.SaveTutorialsDone();

		// Spawn player character
		playerController.reset();
		chaserController.reset();

		// Play a running animation for player.
		playerController.playRandomAnimation(playerController.clipsRun, -1);

		playerController.SetSupressSwipeVal();

		// Reset GUI variables
		_CurrentCoins = 0;
		_currentGems = 0;
		_CurrentScore = 0;
		_CurrentDistanceRun = 0;
		_NormalCoinsCollected = 0;
		_starLevel1Count = 0;
		_starLevel2Count = 0;
		_starLevel3Count = 0;
		_ahead1000Visible = 0f;
		_ahead2500Visible = 0f;
		_totalGameTime = 0;
		isAheadUsed = false;
		numResurrectUsed = 0;
		numStumbles = 0;
		numPowerupsCollected = 0;
		numPowerupsProduced = 0;
		_isFadingInMusic = false;
		_isFadingOutMusic = false;
        _numOfThemePerGame = 0;
		_numOfRunPerSession++;
        // Entering playing only after the reset means the first UpdateScore sees zeroed counters.
        changeGameState(gameState.playing);
		SetGUIStates ();
        Debug.Log("ispreparerun false");
        _isPreparingRun = false;
		UIHandler.Instance.StartTutorial ();

		// Because of this second wait, startTime ends up about 3.2 seconds after the tap, and
		// powerup pickup times are measured from that point.
		yield return new WaitForSeconds (2f);
		StartCoroutine (CalculateGameDuration ());

		RoadTutorialController.TriggerTutorialIfNotShownYet(0, RoadCell.cellDirection.north);


		RoadController.GetInstance ().SetPowerUpTimings ();

		startTime = Time.time;
		UIHandler.Instance.mStartGameClock ();
		Debug.Log ("Start Runner Start Time : " + startTime);
		Session.Instance.UpdateField("Coins", _CurrentCoins, _CurrentCoins);
	}

	/// <summary>
	/// Adds one per second until it sees gameOver. Every other state, pauseMenu included, keeps it
	/// counting.
	/// </summary>
	private IEnumerator CalculateGameDuration()
	{
		while (currentGameState != gameState.gameOver) {
			yield return new WaitForSeconds (1f);
			_totalGameTime ++;
		}
		Debug.Log ("Total Game Time : " + _totalGameTime);
	}

	/// <summary>
	/// Uses local time formatted by the current culture, so the text differs between devices.
	/// </summary>
	public String GetCurrentTimeStamp()
	{
		return DateTime.Now.ToString();
	}

	
	/// <summary>
	/// Routes each UI button to a state change plus a SetGUIStates call. Some cases call guiEvent
	/// again to reuse other cases.
	/// </summary>
	public void guiEvent(GuiEvents.GuiEventType guiEventType)
	{
		
		switch (guiEventType) {
			case GuiEvents.GuiEventType.Restart:
				// Running MainMenu before GameOver means the rebuilt character is in place and the
				// final state is gameOver, with isRestartingGame set to true.
				guiEvent(GuiEvents.GuiEventType.MainMenu);
				guiEvent (GuiEvents.GuiEventType.GameOver);
            UIHandler.Instance.ResetTimer();

            break;

			case GuiEvents.GuiEventType.TapToStart:
				Debug.Log("tap start");
                // A tap during preparation still resets the continue count and moves to opening,
                // but it starts no new run.
                if (!_isPreparingRun)
				{
					Debug.Log("game start");
					chaserController.GetComponent<Animation>().CrossFade("active_0_Final", 0.1f);
					if (OnGameStarted != null) {
						OnGameStarted ();
					}
					StartCoroutine(prepareRun());
				}
				_continuousTimes = 0;
				isRestartingGame = false;
			    // The state becomes opening right away; prepareRun changes it to playing once its
			    // first wait ends.
			    changeGameState(gameState.opening);
                SetGUIStates();
                
				break;
			
			case GuiEvents.GuiEventType.MainMenu:
				createCharacter();
				playerController.reset();
				chaserController.reset ();
				chaserController.GetComponent<Animation>().Stop();
				chaserController.GetComponent<Animation> ().CrossFade ("standby_0_Final");

				// Run totals are written to PlayerData here only when quitting from the pause menu
				// and the global setting is on.
				if (GlobalSettings.GetInstance().saveStatsAtQuit 	
					&& (currentGameState == gameState.pauseMenu)) {
					updateStats();
				}
				changeGameState(gameState.startMenu);	
				SetGUIStates();

				break;
			
			case GuiEvents.GuiEventType.Pause:
				// Pause requests are ignored while the player is dying or dead.
				if (playerController.currentAction != PlayerController.playerAction.dying && playerController.currentAction != PlayerController.playerAction.dead)
				{
					changeGameState(gameState.pauseMenu);
					SetGUIStates();
				}
				break;

			case GuiEvents.GuiEventType.Resume:
				changeGameState(gameState.playing);
				SetGUIStates();
				break;
			
			case GuiEvents.GuiEventType.Unpause:
			changeGameState(gameState.playing);
				SetGUIStates();
				break;
			
			case GuiEvents.GuiEventType.GameOver:
				isRestartingGame = true;
				changeGameState(gameState.gameOver);
				SetGUIStates();
				
				break;
			
			case GuiEvents.GuiEventType.CharacterStore:
                changeGameState(gameState.characterStore);
				SetGUIStates();

                break;


            case GuiEvents.GuiEventType.LeaderBoard:
                    changeGameState(gameState.leaderboard);
                    SetGUIStates();

                break;

			// Clears the restart flag, rebuilds through the MainMenu case, and then asks the UI to
			// start again.
			case GuiEvents.GuiEventType.BackMenuFromGameOver:
				if (isRestartingGame) {
					isRestartingGame = false;
				}
			guiEvent (GuiEvents.GuiEventType.MainMenu);
			UIHandler.Instance.TapToStart ();
            break;
        }
	}

	/// <summary>
	/// Shows the resurrect control only while a character exists and at least one resurrect is in
	/// stock. Unity treats a destroyed object as false here.
	/// </summary>
	private void SetGUIStates() {
		if (playerController && OnResurrectVisible != null)
			OnResurrectVisible (PlayerData.utilsResurrect > 0);
	}

   

	
	/// <summary>
	/// Adds this run's coins, gems and distance to the lifetime totals and updates the records. For
	/// example, a score of 900 against a saved best of 800 stores 900 and raises
	/// OnNewHighscore(900).
	/// </summary>
	private void updateStats()
	{
		PlayerData.totalGames ++;

		PlayerData.currency += _CurrentCoins;
		PlayerData.totalCoins += _CurrentCoins;
		PlayerData.gems += _currentGems;

		if (_CurrentCoins > PlayerData.mostCoins) PlayerData.mostCoins = _CurrentCoins;

		if (_CurrentScore > PlayerData.highestScore)
		{
			PlayerData.highestScore = _CurrentScore;
			if (OnNewHighscore != null)
				OnNewHighscore(_CurrentScore);
		}
		if (_CurrentDistanceRun > PlayerData.longestRun) PlayerData.longestRun = _CurrentDistanceRun;

		PlayerData.totalDistance += _CurrentDistanceRun;

		PlayerData.lastRun = _CurrentDistanceRun;
	}

    

	private String getDeathReasonDescriptionKey()
	{
        // The upper bound is excluded, so sel is 1 to 4, and every listed case returns one of its
        // four strings.
        int sel = UnityEngine.Random.Range(1, 5);

		switch (playerController.deathReason)
		{
			
			// Unlike the other cases, this one returns sentences of text rather than message keys.
			case PlayerController.playerCollisionResult.hitBomb:
				 if (sel == 1) return  "Bang! and the bird is gone.";
				 if (sel == 2) return  "My legs! I can't feel my legs!";
				 if (sel == 3) return  "Ouch.";
				 if (sel == 4) return  "Jump or lean to avoid bombs!";
				break;
			
			case PlayerController.playerCollisionResult.noDuck:
				if (sel == 1) return "gameover_noDuck_1";
				if (sel == 2) return "gameover_noDuck_2";
				if (sel == 3) return "gameover_noDuck_3";
				if (sel == 4) return "gameover_noDuck_4";
				break;
			
			case PlayerController.playerCollisionResult.noJumpGap:
				if (sel == 1) return "gameover_noJumpGap_1";
				if (sel == 2) return "gameover_noJumpGap_2";
				if (sel == 3) return "gameover_noJumpGap_3";
				if (sel == 4) return "gameover_noJumpGap_4";
				break;
			
			case PlayerController.playerCollisionResult.noJumpGapAlmost:
				if (sel == 1) return "gameover_noJumpGapAlmost_1";
				if (sel == 2) return "gameover_noJumpGapAlmost_2";
				if (sel == 3) return "gameover_noJumpGapAlmost_3";
				if (sel == 4) return "gameover_noJumpGapAlmost_4";
				break;
			
			case PlayerController.playerCollisionResult.noJumpObstacle:
				if (sel == 1) return "gameover_noJumpObstacle_1";
				if (sel == 2) return "gameover_noJumpObstacle_2";
				if (sel == 3) return "gameover_noJumpObstacle_3";
				if (sel == 4) return "gameover_noJumpObstacle_4";
				break;
			
			case PlayerController.playerCollisionResult.noLean:
				if (sel == 1) return "gameover_noLean_1";
				if (sel == 2) return "gameover_noLean_2";
				if (sel == 3) return "gameover_noLean_3";
				if (sel == 4) return "gameover_noLean_4";
				break;
			
			case PlayerController.playerCollisionResult.noTurn:
				if (sel == 1) return "gameover_noTurn_1";
				if (sel == 2) return "gameover_noTurn_2";
				if (sel == 3) return "gameover_noTurn_3";
				if (sel == 4) return "gameover_noTurn_4";
				break;
		}
		// Reached for any death reason not listed above.
		return "gameover_generic_1";
	}

	
	/// <summary>
	/// Must stay paired with removeListener, which detaches the same three handlers in OnDestroy.
	/// </summary>
	private void addListener()
	{
		RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
		CoinController.CoinEvent += coinEvent;
		PowerupsController.PowerupEvent += powerupEvent;
		
	}

    private void removeListener()
	{
		RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
		CoinController.CoinEvent -= coinEvent;
		PowerupsController.PowerupEvent -= powerupEvent;
	}

	/// <summary>
	/// Records the new theme and counts it. It moves this round's coins-used count into
	/// numCoinsUsedLastRound, then starts the new round at zero.
	/// </summary>
	private void onThemeChangeCompleted(RoadTheme rt)
	{ 
		_nextThemeName = rt.themeName;
		_numOfThemePerGame++;
		numCoinsUsedLastRound = _numCoinsUsedInThisRound;
		_numCoinsUsedInThisRound = 0;
	}

	void onFinishGetBonusGift()
	{
		guiEvent(GuiEvents.GuiEventType.MainMenu);
	}

    /// <summary>
    /// Passes the current state so the purchase dialog knows which screen opened it.
    /// </summary>
    void showNotEnoughCoins() {
        if (OnInPurchaseDialog != null)
            OnInPurchaseDialog(currentGameState);
    }
    
    /// <summary>
    /// Throws NullReferenceException if no GameController has run Awake yet.
    /// </summary>
    public static gameState GetCurrentGameState()
    {
        return _Instance.currentGameState;
    }

    public static GameController GetInstance()
    {
        return _Instance;
    }

	/// <summary>
	/// Buckets the score into a label. For example, 4200 fails the checks for under 1000 and under
	/// 3000, then passes under 5000 and returns "3000 - 4999".
	/// </summary>
	private string getScoreRate()
	{
		if (_CurrentScore < 1000) return "0 - 999";
		if (_CurrentScore < 3000) return "1000 - 2999";
		if (_CurrentScore < 5000) return "3000 - 4999";
		if (_CurrentScore < 10000) return "5000 - 9999";
		if (_CurrentScore < 20000) return "10000 - 19999";
		if (_CurrentScore < 35000) return "20000 - 34999";
		if (_CurrentScore < 50000) return "35000 - 49999";
		if (_CurrentScore < 75000) return "50000 - 74999";
		if (_CurrentScore < 100000) return "75000 - 99999";
		if (_CurrentScore < 150000) return "100000 - 149999";
		if (_CurrentScore < 200000) return "150000 - 199999";
		if (_CurrentScore < 300000) return "200000 - 299999";
		if (_CurrentScore < 500000) return "300000 - 499999";
		if (_CurrentScore < 650000) return "500000 - 649999";
		if (_CurrentScore < 800000) return "650000 - 799999";
		if (_CurrentScore < 1000000) return "800000 - 999999";
		if (_CurrentScore < 1200000) return "1000000 - 1199999";
		if (_CurrentScore < 1500000) return "1200000 - 1499999";
		if (_CurrentScore < 2000000) return "1500000 - 1999999";
		if (_CurrentScore < 3000000) return "2000000 - 2999999";
		if (_CurrentScore < 5000000) return "3000000 - 4999999";
		if (_CurrentScore < 7500000) return "5000000 - 7499999";
		if (_CurrentScore < 10000000) return "7500000 - 9999999";
		if (_CurrentScore < 15000000) return "10000000 - 14999999";
		if (_CurrentScore < 20000000) return "15000000 - 19999999";
		if (_CurrentScore < 30000000) return "20000000 - 29999999";
		if (_CurrentScore < 50000000) return "30000000 - 49999999";
		if (_CurrentScore < 75000000) return "50000000 - 74999999";
		if (_CurrentScore < 100000000) return "75000000 - 999999999";
		if (_CurrentScore < 250000000) return "100000000 - 249999999";
		if (_CurrentScore < 500000000) return "250000000 - 499999999";
		return "500000000+";
	}

	/// <summary>
	/// Zero coins get their own label, so "0 - 49" covers 1 to 49. For example, 120 coins returns
	/// "100 - 149".
	/// </summary>
	private string getCoinRate()
	{
		if (_CurrentCoins == 0) return "0";
		if (_CurrentCoins < 50) return "0 - 49";
		if (_CurrentCoins < 100) return "50 - 99";
		if (_CurrentCoins < 150) return "100 - 149";
		if (_CurrentCoins < 200) return "150 - 199";
		if (_CurrentCoins < 300) return "200 - 299";
		if (_CurrentCoins < 500) return "300 - 499";
		if (_CurrentCoins < 750) return "500 - 749";
		if (_CurrentCoins < 1000) return "750 - 999";
		if (_CurrentCoins < 1500) return "1000 - 1499";
		if (_CurrentCoins < 2000) return "1500 - 1999";
		if (_CurrentCoins < 2500) return "2000 - 2499";
		if (_CurrentCoins < 3000) return "2500 - 2999";
		if (_CurrentCoins < 3500) return "3000 - 3499";
		if (_CurrentCoins < 4000) return "3500 - 3999";
		if (_CurrentCoins < 4500) return "4000 - 4499";
		if (_CurrentCoins < 5000) return "4500 - 4999";
		if (_CurrentCoins < 5500) return "5000 - 5499";
		if (_CurrentCoins < 6000) return "5500 - 5999";
		if (_CurrentCoins < 6500) return "6000 - 6499";
		if (_CurrentCoins < 7000) return "6500 - 6999";
		if (_CurrentCoins < 7500) return "7000 - 7499";
		if (_CurrentCoins < 8000) return "7500 - 7999";
		if (_CurrentCoins < 8500) return "8000 - 8499";
		if (_CurrentCoins < 9000) return "8500 - 8999";
		if (_CurrentCoins < 9500) return "9000 - 9499";
		if (_CurrentCoins < 10000) return "9500 - 9999";
		return "10000+";
	}

	/// <summary>
	/// Buckets the distance into a label. For example, 2600 first passes the under-2750 check and
	/// returns "2500 - 2749".
	/// </summary>
	private string getDistanceRate()
	{
		if (_CurrentDistanceRun < 100) return "0 - 99";
		if (_CurrentDistanceRun < 200) return "100 - 199";
		if (_CurrentDistanceRun < 350) return "200 - 349";
		if (_CurrentDistanceRun < 500) return "350 - 499";
		if (_CurrentDistanceRun < 750) return "500 - 749";
		if (_CurrentDistanceRun < 1000) return "750 - 999";
		if (_CurrentDistanceRun < 1250) return "1000 - 1249";
		if (_CurrentDistanceRun < 1500) return "1250 - 1499";
		if (_CurrentDistanceRun < 1750) return "1500 - 1749";
		if (_CurrentDistanceRun < 2000) return "1750 - 1999";
		if (_CurrentDistanceRun < 2250) return "2000 - 2249";
		if (_CurrentDistanceRun < 2500) return "2250 - 2499";
		if (_CurrentDistanceRun < 2750) return "2500 - 2749";
		if (_CurrentDistanceRun < 3000) return "2750 - 2999";
		if (_CurrentDistanceRun < 3500) return "3000 - 3499";
		if (_CurrentDistanceRun < 4000) return "3500 - 3999";
		if (_CurrentDistanceRun < 4500) return "4000 - 4499";
		if (_CurrentDistanceRun < 5000) return "4500 - 4999";
		if (_CurrentDistanceRun < 5500) return "5000 - 5499";
		if (_CurrentDistanceRun < 6000) return "5500 - 5999";
		if (_CurrentDistanceRun < 6500) return "6000 - 6499";
		if (_CurrentDistanceRun < 7000) return "6500 - 6999";
		if (_CurrentDistanceRun < 7500) return "7000 - 7499";
		if (_CurrentDistanceRun < 8000) return "7500 - 7999";
		if (_CurrentDistanceRun < 8500) return "8000 - 8499";
		if (_CurrentDistanceRun < 9000) return "8500 - 8999";
		if (_CurrentDistanceRun < 9500) return "9000 - 9499";
		if (_CurrentDistanceRun < 10000) return "9500 - 9999";
		if (_CurrentDistanceRun < 11000) return "10000 - 10999";
		if (_CurrentDistanceRun < 12000) return "11000 - 11999";
		if (_CurrentDistanceRun < 13000) return "12000 - 12999";
		if (_CurrentDistanceRun < 14000) return "13000 - 13999";
		if (_CurrentDistanceRun < 15000) return "14000 - 14999";
		if (_CurrentDistanceRun < 16000) return "15000 - 15999";
		if (_CurrentDistanceRun < 17000) return "16000 - 16999";
		if (_CurrentDistanceRun < 18000) return "17000 - 17999";
		if (_CurrentDistanceRun < 19000) return "18000 - 18999";
		if (_CurrentDistanceRun < 20000) return "19000 - 19999";
		if (_CurrentDistanceRun < 22000) return "20000 - 21999";
		if (_CurrentDistanceRun < 24000) return "22000 - 23999";
		if (_CurrentDistanceRun < 26000) return "24000 - 25999";
		if (_CurrentDistanceRun < 28000) return "26000 - 27999";
		if (_CurrentDistanceRun < 30000) return "28000 - 29999";
		if (_CurrentDistanceRun < 35000) return "30000 - 34999";
		if (_CurrentDistanceRun < 40000) return "35000 - 39999";
		if (_CurrentDistanceRun < 45000) return "40000 - 44999";
		if (_CurrentDistanceRun < 50000) return "45000 - 49999";
		if (_CurrentDistanceRun < 55000) return "50000 - 54999";
		if (_CurrentDistanceRun < 60000) return "55000 - 59999";
		if (_CurrentDistanceRun < 65000) return "60000 - 64999";
		if (_CurrentDistanceRun < 70000) return "65000 - 69999";
		if (_CurrentDistanceRun < 75000) return "70000 - 74999";
		if (_CurrentDistanceRun < 80000) return "75000 - 79999";
		if (_CurrentDistanceRun < 85000) return "80000 - 84999";
		if (_CurrentDistanceRun < 90000) return "85000 - 89999";
		if (_CurrentDistanceRun < 95000) return "90000 - 94999";
		if (_CurrentDistanceRun < 100000) return "95000 - 99999";
		if (_CurrentDistanceRun < 110000) return "100000 - 109999";
		if (_CurrentDistanceRun < 120000) return "110000 - 119999";
		if (_CurrentDistanceRun < 130000) return "120000 - 129999";
		if (_CurrentDistanceRun < 140000) return "130000 - 139999";
		if (_CurrentDistanceRun < 150000) return "140000 - 149999";
		if (_CurrentDistanceRun < 175000) return "150000 - 174999";
		if (_CurrentDistanceRun < 200000) return "175000 - 199999";
		if (_CurrentDistanceRun < 300000) return "200000 - 299999";
		if (_CurrentDistanceRun < 400000) return "300000 - 399999";
		if (_CurrentDistanceRun < 500000) return "400000 - 499999";
		if (_CurrentDistanceRun < 750000) return "500000 - 749999";
		if (_CurrentDistanceRun < 1000000) return "750000 - 999999";
		return "1000000+";
	}


	public int getContinueTimes(){
		return _continuousTimes;
	}

   /// <summary>
   /// Hashes the UTF-8 bytes of input and writes each of the 16 bytes as two lowercase hex digits,
   /// giving a 32-character string.
   /// </summary>
   public static String GetMd5Hash(string input)
    {
        MD5 md5 = MD5.Create();
        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));

        var sb = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Compares ordinally and ignores case, so an uppercase hex hash still matches.
    /// </summary>
    public static bool VerifyMd5Hash(string input, string hash)
    {
        string hashOfInput = GetMd5Hash(input);

        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        if (0 == comparer.Compare(hashOfInput, hash))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
